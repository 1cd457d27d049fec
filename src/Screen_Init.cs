/*
 * Entry scene: caps the frame rate at 60 and loads Home straight away.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Screen_Init : MonoBehaviour
{
    void Start()
    {
        Application.targetFrameRate = 60;
        SceneManager.LoadScene("Home");
    }
    void Update()
    {

    }
}
