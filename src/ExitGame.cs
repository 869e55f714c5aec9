/*
 * Quits the application. Application.Quit has no effect inside the Unity editor.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour
{
    public void closeApp()
    {
        Application.Quit();
    }
}
