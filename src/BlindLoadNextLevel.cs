/*
 * Loads the scene one build index after the active one, through a static call for code and an
 * instance method for UI events.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class BlindLoadNextLevel : MonoBehaviour
{
    public static void loadNextLevel_Static()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void loadNextLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
