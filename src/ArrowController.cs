/*
 * Stores this component's direction under the MoveDirection PlayerPrefs key, saves it, then loads
 * the Feedback scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ArrowController : MonoBehaviour
{
    public string direction; // "right", "left", "up", or "down"

    public void OnArrowClick()
    {
        PlayerPrefs.SetString("MoveDirection", direction);
        PlayerPrefs.Save();
        
        SceneManager.LoadScene("Feedback");
    }
}
