using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;


public class killzone : MonoBehaviour
{   

    void OnCollisionEnter(Collision collision)
    {   // if the game object has a tag named player collided with the killzone
        if(collision.transform.CompareTag("Player"))
        {
            StartCoroutine(ResetPosition());
        }
    }
    /// <summary>
    /// Puts the cube back at the start with no move, then loads Feedback.
    /// </summary>
    private IEnumerator ResetPosition()
    {   
        PlayerPrefs.SetFloat("PosX", 0f);
        PlayerPrefs.SetFloat("PosY", 0.5f);
        PlayerPrefs.SetFloat("PosZ", 0f);
        PlayerPrefs.SetString("MoveDirection", "none"); 
        PlayerPrefs.Save();

        SceneManager.LoadScene("Feedback");

        // After LoadScene this object is destroyed, so the code after the wait may never run.
        yield return new WaitForSeconds(1f);

        SceneManager.LoadScene("Flechas");
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
