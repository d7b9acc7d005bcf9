using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement; // Asegúrate de tener esta línea para el cambio de escena

public class CambiarEscena : MonoBehaviour
{

    public string nameScene;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Puts the cube back at the grid start and clears the move, so the next scene's roll does
    /// nothing.
    /// </summary>
    public void cambiarEscena(string nameScene) {
        PlayerPrefs.SetFloat("PosX", 0f);
        // A Y of 0.5 rests a unit cube on the floor, matching ResetPosition.
        PlayerPrefs.SetFloat("PosY", 0.5f);
        PlayerPrefs.SetFloat("PosZ", 0f);
        PlayerPrefs.SetString("MoveDirection", "none"); // No cambia de posición sobre la cuadrícula
        PlayerPrefs.Save();
        
        UnityEngine.SceneManagement.SceneManager.LoadScene(nameScene);
    }
}
