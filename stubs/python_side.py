# A stand-in for the Python program that reads the EEG, not that program: it prints each event code
# that Unity sends to port 8001 and sends each typed line ("left", "right", "up", "down") to port 8000.
import socket
import sys
import threading

rx = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
rx.bind(("127.0.0.1", 8001))
tx = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)


def listen():
    while True:
        data, _ = rx.recvfrom(1024)
        print(data.decode("utf-8"), flush=True)


threading.Thread(target=listen, daemon=True).start()
for line in sys.stdin:
    tx.sendto(line.strip().encode("utf-8"), ("127.0.0.1", 8000))
