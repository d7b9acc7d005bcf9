/*
 * Rolls a cube one tile in a direction picked before this scene loaded, then returns to the
 * Flechas scene. Start restores the position and direction from the PlayerPrefs keys PosX, PosY,
 * PosZ and MoveDirection, which ArrowController, GameManager, killzone and CambiarEscena write
 * before loading scenes. It maps the direction to a world vector and starts Roll. Roll waits,
 * sends a timestamped start code through PythonComunication.instance, turns the cube 90 degrees
 * about a bottom edge, sends a finish code, saves the new position and, after another pause, sends
 * one more code and loads Flechas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CubeRoll : MonoBehaviour
{   
    private bool isMoving;
    /// <summary>
    /// Degrees per second: at 300 and a frame of about 0.0167 s each step turns about 5 degrees, so
    /// a roll takes about 18 frames.
    /// </summary>
    public float moveSpeed = 300f;
    private Vector3 directionMove;
    /// <summary>
    /// Read from MoveDirection in Start and checked again in Roll to choose the codes; only right,
    /// left, up, down and none are handled.
    /// </summary>
    public string direction;
    public PythonComunication pythonComunication;

    // Start is called before the first frame update
    void Start()
    {   
        // Establece la posición del cubo a la última posición guardada al cargar la escena
        transform.position = new Vector3(
            PlayerPrefs.GetFloat("PosX"),
            PlayerPrefs.GetFloat("PosY"),
            PlayerPrefs.GetFloat("PosZ")
        );

        // Lee la siguiente dirección más reciente
        direction = PlayerPrefs.GetString("MoveDirection");  // Lee la dirección desde PlayerPrefs
        

        // Any other string leaves directionMove at its default zero vector, and Roll then sends no
        // start or finish code.
        switch (direction)
        {
            case "right":
                directionMove = Vector3.right;
                break;
            case "left":
                directionMove = Vector3.left;
                break;
            case "up":
                directionMove = Vector3.forward; // +Z es "up"
                break;
            case "down":
                Debug.Log("Entro a down");
                directionMove = Vector3.back;  // -Z es "down"
                break;
            case "none":
                // With a zero vector the pivot and axis in Roll collapse too, yet the none branch
                // still runs the full timing and sends its own codes.
                directionMove = new Vector3(0, 0, 0);
                break;
        }
        // Runs once per load of this scene; the coroutine ends by loading Flechas.
        StartCoroutine(Roll(directionMove));
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!isMoving)
        {
            
        }
    }

    private IEnumerator Roll(Vector3 directionV)
    {   
        isMoving = true;

        float remainingAngle = 90f;
        // Half the move plus half a unit down puts the pivot on the leading bottom edge of a unit
        // cube; from (0, 0.5, 0) rolling right this gives (0.5, 0, 0).
        Vector3 rotationCenter = transform.position + directionV / 2f + Vector3.down / 2f;
        // Perpendicular to the move in the ground plane, e.g. Cross(up, right) = (0, 0, -1); both
        // pivot and axis use the position from before the wait.
        Vector3 rotationAxis = Vector3.Cross(Vector3.up, directionV);
        // The pause comes before the start code, so its timestamp marks when turning actually
        // begins.
        yield return new WaitForSeconds(1f);
        switch(direction){
            case "left":
                string dateTimel = System.DateTime.Now.ToString("HH:mm:ss.fff");
                // Each message is the code, a hyphen, the local time to milliseconds and a closing
                // period, e.g. 425-09:15:02.047.
                string beginMoveMsgl = 425 + "-" + dateTimel + "."; //Rollcube Left
                PythonComunication.instance.SendData(beginMoveMsgl);
                break;

            case "right":
                string dateTimer = System.DateTime.Now.ToString("HH:mm:ss.fff");
                string beginMoveMsgr = 426 + "-" + dateTimer + "."; //Rollcube Right
                PythonComunication.instance.SendData(beginMoveMsgr);
                break;

            case "up":
                string dateTimeu = System.DateTime.Now.ToString("HH:mm:ss.fff");
                string beginMoveMsgu = 423 + "-" + dateTimeu + "."; //Rollcube Up
                PythonComunication.instance.SendData(beginMoveMsgu);
                break;

            case "down":
                string dateTimed = System.DateTime.Now.ToString("HH:mm:ss.fff");
                string beginMoveMsgd = 424 + "-" + dateTimed + "."; //Rollcube Down
                PythonComunication.instance.SendData(beginMoveMsgd);
                break;

            case "none":
                string dateTimen = System.DateTime.Now.ToString("HH:mm:ss.fff");
                string beginMoveMsgn = 432 + "-" + dateTimen + "."; //No se hace ningun tipo de movimiento
                PythonComunication.instance.SendData(beginMoveMsgn);
                break;
            
        }
        while (remainingAngle > 0) 
        {
            // Min clamps the final step to what remains, so the total is exactly 90 degrees at any
            // frame rate and the loop ends at zero.
            float rotationAngle = Mathf.Min(moveSpeed * Time.deltaTime, remainingAngle);
            transform.RotateAround(rotationCenter, rotationAxis, rotationAngle);

            remainingAngle -= rotationAngle;

            // One step per frame keeps the turn visible and lets Time.deltaTime advance.
            yield return null;
        }
        switch(direction){
            case "left":
                string dateTimel = System.DateTime.Now.ToString("HH:mm:ss.fff");
                string finishMoveMsgl = 429 + "-" + dateTimel + "."; //Finish Rollcube Left
                PythonComunication.instance.SendData(finishMoveMsgl);
                break;

            case "right":
                string dateTimer = System.DateTime.Now.ToString("HH:mm:ss.fff");
                string finishMoveMsgr = 430 + "-" + dateTimer + "."; //Finish Rollcube Right
                PythonComunication.instance.SendData(finishMoveMsgr);
                break;

            case "up":
                string dateTimeu = System.DateTime.Now.ToString("HH:mm:ss.fff");
                string finishMoveMsgu = 427 + "-" + dateTimeu + "."; //Finish Rollcube Up
                PythonComunication.instance.SendData(finishMoveMsgu);
                break;

            case "down":
                string dateTimed = System.DateTime.Now.ToString("HH:mm:ss.fff");
                string finishMoveMsgd = 428 + "-" + dateTimed + "."; //Finish Rollcube Down
                PythonComunication.instance.SendData(finishMoveMsgd);
                break;

            case "none":
                string dateTimen = System.DateTime.Now.ToString("HH:mm:ss.fff");
                string finishMoveMsgn = 433 + "-" + dateTimen + "."; //No se hace ningun tipo de movimiento
                PythonComunication.instance.SendData(finishMoveMsgn);
                break;
        }
        // Cleared before the save and pause, so it is already false during the last second here.
        isMoving = false;

        

        // Guarda la posición final en PlayerPrefs
        PlayerPrefs.SetFloat("PosX", transform.position.x);
        PlayerPrefs.SetFloat("PosY", transform.position.y);
        PlayerPrefs.SetFloat("PosZ", transform.position.z);
        // Flushing before the scene change lets the next Start read the rolled position; rotation
        // is not stored, so orientation comes from the scene on reload.
        PlayerPrefs.Save();
        yield return new WaitForSeconds(1f);

        string dateTimea = System.DateTime.Now.ToString("HH:mm:ss.fff");
        string beginMoveMsg = 431 + "-" + dateTimea + "."; //Blink low Arrow
        PythonComunication.instance.SendData(beginMoveMsg);

        // Loading Flechas destroys this object, which also ends the coroutine.
        SceneManager.LoadScene("Flechas");
    }

    /// <summary>
    /// Moves only the transform; PlayerPrefs keep the old values, so the next load restores them
    /// unless reset as CambiarEscena and killzone do.
    /// </summary>
    public void ResetPosition()
    {
        transform.position = new Vector3(0f, 0.5f, 0f); // Set initial position
    }
}
