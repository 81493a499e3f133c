/*
 * Handles the main menu buttons, loading the tutorial or name-entry scene through SceneLoader or
 * quitting, while the skybox turns two degrees per second.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    void Update()
    {
        RenderSettings.skybox.SetFloat("_Rotation", Time.time * 2);
    }
    public void LoadTutorial()
    {
        SceneLoader.instance.LoadScene("HowToPlay");
    }

    public void LoadPicker()
    {
        SceneLoader.instance.LoadScene("InputPlayersName");
    }

    public void Exit()
    {
        Application.Quit();
    }
}
