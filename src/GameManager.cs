using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

using System.Text; // Importa el namespace necesario para StringBuilder

public class GameManager : MonoBehaviour
{   
    /// <summary>
    /// Seconds since the last trial started, reset to zero each time a trial starts.
    /// </summary>
    private float time;
    public string direction = "none";
    private float timeTrial = 12f;
    private static int contTrials; // estático: cada regreso a Flechas crea un GameManager nuevo y el conteo sigue
    private int totalTrials = 30;
    private float initialDelay = 1f;
    public PythonComunication pythonComunication;

    private List<string> listTrials = new List<string>();

    // Reference to the target image UI component
    public Image rightArrow;
    public Image leftArrow;
    public Image upArrow;
    public Image downArrow;

    // Frames
    public Image rightFrame;
    public Image leftFrame;
    public Image upFrame;
    public Image downFrame;
    public bool isBlinking;
    private IEnumerator rightBlink, leftBlink, upBlink, downBlink;
    private AudioSource audioSource;
    [SerializeField]
    private AudioClip cue;

    /// <summary>
    /// Sends 416 to mark the start of the experiment.
    /// </summary>
    void Start()
    {
        audioSource = GetComponent<AudioSource>();

        // Se envía un dato inicial de inicio a Python
        string dateTimei = System.DateTime.Now.ToString("HH:mm:ss.fff");
        string beginMsg = 416 + "-" + dateTimei + ".";
        // PythonComunication vive en Init; se le entrega este GameManager para recibir la dirección
        pythonComunication = PythonComunication.instance;
        pythonComunication.gameManager = this;
        if(contTrials == 0){ // solo al inicio del experimento
            pythonComunication.SendData(beginMsg);
        }

        // Add each string individually to the existing list
        System.Random rnd = new System.Random();
        listTrials.Add("left");
        listTrials.Add("right");
        listTrials.Add("up");
        listTrials.Add("down");

        // Fisher–Yates shuffle of the four directions; only listTrials[0] is used as the target.
        for (int i = listTrials.Count - 1; i > 0; i--)
        {
            int j = rnd.Next(i + 1);
            // Swap
            string temp = listTrials[i];
            listTrials[i] = listTrials[j];
            listTrials[j] = temp;
        }
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        // Only true when the accumulated float lands exactly on a whole number, so this log rarely
        // prints.
        if(Mathf.FloorToInt(time) == time)
        {
            Debug.Log("Time: " + time);
        }
        // The first trial starts after initialDelay; later ones start every timeTrial seconds.
        if(time > initialDelay && contTrials == 0){
            Debug.Log("Entro al if del primer Trial");
            StartCoroutine(Trial());
            contTrials += 1;
            Debug.Log("contTrials: " + contTrials);
            time = 0f;
        }
        if(time >= timeTrial && contTrials < totalTrials){
            Debug.Log("Entro al if timeTrial");
            StartCoroutine(Trial());
            contTrials += 1;
            Debug.Log("contTrials: " + contTrials);
            time = 0f;
        }
        else if(time >= timeTrial && contTrials == totalTrials){
            // Se envía un dato final de termino del experimento (notas) a Python
            string datetimef = System.DateTime.Now.ToString("HH:mm:ss.fff");
            string endMsg = 498 + "-" + datetimef + ".";
            PythonComunication.instance.SendData(endMsg);
            contTrials += 1; // el fin se envía una sola vez
        }
    }

    /// <summary>
    /// Timeline: 417 at the start, cue sound and 418 at 1 s, frame and blinking at 2 s, then a
    /// decision at 8 s.
    /// </summary>
    private IEnumerator Trial(){
        // Se envía un dato del inicio del ensayo a Python
        string dateTimest = System.DateTime.Now.ToString("HH:mm:ss.fff");
        string startTMsg = 417 + "-" + dateTimest + ".";
        PythonComunication.instance.SendData(startTMsg); 

        yield return new WaitForSeconds(1f);

        audioSource.PlayOneShot(cue);
        
        // Se envía un dato del inicio de la orden en el sonido a Python
        string dateTimesf = System.DateTime.Now.ToString("HH:mm:ss.fff");
        string sCueMsg = 418 + "-" + dateTimesf + ".";
        PythonComunication.instance.SendData(sCueMsg); 

        yield return new WaitForSeconds(1f);
        
        StartRedFrame();
        StartBlinking();

        yield return new WaitForSeconds(6f);
        
        // direction is written by the UDP receive thread; only a match with the target, and only
        // one of the four names, moves the cube.
        if(direction == listTrials[0]){ // solo se da la acción cuando se selecciona la correcta
            if(direction == "left" || direction == "right" || direction == "up" || direction == "down"){
                Debug.Log("Direction: " + direction);
                PlayerPrefs.SetString("MoveDirection", direction);
                // Loading the scene ends this GameManager, and with it the blinking coroutines.
                SceneManager.LoadScene("Feedback");
            }
        }
        else { // else a cuando no se selecciona la opcion correcta

            // Realizar acciones cuando no se selecciona una dirección
      
            direction = "none";
            Debug.Log("No hay movimiento");
            // Any mismatch, including no input, loads Feedback with "none" and logs no movement.
            PlayerPrefs.SetString("MoveDirection", direction);
            SceneManager.LoadScene("Feedback");
            
        }
    }

    public void StartRedFrame()
    {
        // Makes the target frame opaque and sends its code: up 419, down 420, left 421, right 422.
        switch(listTrials[0]){
            case "left":
                leftFrame.color = new Color(leftFrame.color.r, leftFrame.color.g, leftFrame.color.b, 1f);
                string datetimefl = System.DateTime.Now.ToString("HH:mm:ss.fff");
                string fcLeftMsg = 421 + "-" + datetimefl + ".";
                PythonComunication.instance.SendData(fcLeftMsg); 
                break;
            case "right":
                rightFrame.color = new Color(rightFrame.color.r, rightFrame.color.g, rightFrame.color.b, 1f);
                string datetimefr = System.DateTime.Now.ToString("HH:mm:ss.fff");
                string fcRightMsg = 422 + "-" + datetimefr + ".";
                PythonComunication.instance.SendData(fcRightMsg); 
                break;
            case "up":
                upFrame.color = new Color(upFrame.color.r, upFrame.color.g, upFrame.color.b, 1f);
                string datetimeFu = System.DateTime.Now.ToString("HH:mm:ss.fff");
                string fcUpMsg = 419 + "-" + datetimeFu + ".";
                PythonComunication.instance.SendData(fcUpMsg); 
                break;
            case "down":
                downFrame.color = new Color(downFrame.color.r, downFrame.color.g, downFrame.color.b, 1f);
                string datetimeDf = System.DateTime.Now.ToString("HH:mm:ss.fff");
                string fcDownMsg = 420 + "-" + datetimeDf + ".";
                PythonComunication.instance.SendData(fcDownMsg); 
                break;
        }
    }

    // Call this method to start blinking
    public void StartBlinking()
    {
        isBlinking = true;
        // The four arrows flicker at distinct rates of 10, 8.5, 12 and 15 so each can be told
        // apart.
        StartCoroutine(rightBlink = Blink(rightArrow, 10));
        StartCoroutine(leftBlink = Blink(leftArrow, 8.5f));
        StartCoroutine(upBlink = Blink(upArrow, 12));
        StartCoroutine(downBlink = Blink(downArrow, 15));
    }

    // Call this method to stop blinking
    public void StopBlinking()
    {
        isBlinking = false;
        StopCoroutine(rightBlink);
        StopCoroutine(leftBlink);
        StopCoroutine(upBlink);
        StopCoroutine(downBlink);
    }

    // Coroutine to handle the blinking effect
    private IEnumerator Blink(Image targetImage, float frequency)
    {
        // One interval is a half-cycle, so a full on–off cycle takes 2/frequency; at 10 the period
        // is 0.2 s.
        float blinkInterval = 1f / frequency;

        while (isBlinking)
        {
            // An alpha of "1" turns clear; any other alpha, "0" included, turns opaque.
            switch(targetImage.color.a.ToString()){
                case "0":
                default:
                    targetImage.color = new Color(targetImage.color.r, targetImage.color.g, targetImage.color.b, 1f);
                    yield return new WaitForSeconds(blinkInterval);
                    break;
                case "1":
                    targetImage.color = new Color(targetImage.color.r, targetImage.color.g, targetImage.color.b, 0f);
                    yield return new WaitForSeconds(blinkInterval);
                    break;
            }
        }
    }
}
