using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using TMPro;

public class ImageBlink : MonoBehaviour
{
    // Reference to the target image UI component
    public Image targetImage;

    // Frequency in Hertz (cycles per second)
    public float blinkFreqHz = 8.0f;

    // Calculate blink interval based on frequency
    private float blinkInterval;
    private bool isBlinking;
    private IEnumerator blink;
    // Start is called before the first frame update
    void Start()
    {
        // For example, 8 Hz gives a 0.125 s interval between toggles.
        blinkInterval = 1f / blinkFreqHz;

        if (targetImage != null)
        {
            StartBlinking();
        }
        
    }
    // Call this method to start blinking
    public void StartBlinking()
    {
        isBlinking = true;
        StartCoroutine(blink = Blink());
    }

    // Call this method to stop blinking
    public void StopBlinking()
    {
        isBlinking = false;
        StopCoroutine(blink);
        // Blinking changes alpha, so it is set back to opaque as well.
        targetImage.color = new Color(targetImage.color.r, targetImage.color.g, targetImage.color.b, 1f);
        targetImage.enabled = true;  // Ensure the image is visible after stopping
    }

    // Coroutine to handle the blinking effect
    private IEnumerator Blink()
    {   yield return new WaitForSeconds(2f);
        while (isBlinking)
        {


            // As in GameManager, any alpha other than "1" turns opaque.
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
