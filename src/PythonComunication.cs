using System.Diagnostics;
using UnityEngine;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System;
using System.Text;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

public class PythonComunication : MonoBehaviour
{   
    /// <summary>
    /// A single instance that persists across scenes; it is reached through instance.
    /// </summary>
    public static PythonComunication instance;
    [SerializeField]
    string IP = "127.0.0.1"; // local host
    [SerializeField]
    int rxPort = 8000; // port to receive data from Python on
    [SerializeField]
    int txPort = 8001; // port to send data to Python on


    [HideInInspector]
    public bool isTxStarted = false;

    UdpClient client;
    IPEndPoint remoteEndPoint;
    Thread receiveThread; // Receiving Thread

    // Scripts
    public GameManager gameManager;

    // Texto del controlador
    public string textInput;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // This function sends messages from Unity to Python
    public void SendData(string message)
    {   
        Debug.Log("Mensaje a mandar desde SendDatas: " + message);
        try
        {   
            // Convierte la cadena en una matriz de bytes antes de enviarla
            Byte[] sendBytes = Encoding.UTF8.GetBytes(message);
            // A send failure is printed and dropped, so logging never stops the experiment.
            client.Send(sendBytes, sendBytes.Length, remoteEndPoint);
        }
        catch (Exception err)
        {
            print(err.ToString());
        }
        
        
        
    }

    void Awake()
    {   Debug.Log("se ejecutó Awake de PythonCommunication");
        // Lógica del patrón Singleton
        if (instance == null)
        {   
            instance = this;
            DontDestroyOnLoad(gameObject); // mantiene la instancia en el Scene 0 - Init agregado en Build
        }
        else if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        // create endPoint where to send data to  - equivalent to IPEndPoint(IPAddress(127.0.0.1), 8001)
        remoteEndPoint = new IPEndPoint(IPAddress.Parse(IP), txPort);

        // set up client with port to receive data on
        client = new UdpClient(rxPort);

        // Create the thread for receiving UDP messages from Python
        receiveThread = new Thread(new ThreadStart(ReceiveData)); // calls the ReceiveData function
        receiveThread.IsBackground = true; // runs the Thread in the background
        receiveThread.Start(); // starts the thread
        
        print ("UDP Comms Initialised");
    }

    /// <summary>
    /// Runs on a background thread; Receive blocks until a datagram arrives, and each datagram is
    /// read as one direction string.
    /// </summary>
    void ReceiveData() // Function called in the new Thread
    {
        while (true)
        {
            try
            {
                Debug.Log("Entro al try del while de ReceiveData");
                // accepts messages from any sender on the receive port
                IPEndPoint anyIP = new IPEndPoint(IPAddress.Any, 0);

                byte[] dataByte = client.Receive(ref anyIP);

                string text = Encoding.UTF8.GetString(dataByte);

                // Ahora enviamos una señal al Gamemanager 
                print(">> " + text); // prints the message in the console 
                // Runs on the receive thread, not the Unity main thread.
                ProcessInput(text);
            }
            catch (Exception err)
            {
                print(err.ToString());
            }
        }
    }

    void ProcessInput(string input) // called in ReceiveData
    {
        if (!isTxStarted) // first data receive
        {
            isTxStarted = true;
        }

        // The raw text is assigned as is, so it must exactly equal "left", "right", "up" or "down"
        // to count.
        gameManager.direction = input;
        


    }

    /// <summary>
    /// Closing the client unblocks Receive, so the socket port is freed for a later Awake.
    /// </summary>
    void OnDisable()
    { // Kills the new thread
        if (receiveThread != null)
            receiveThread.Abort();

        if (client != null)
            client.Close();
    }

}
