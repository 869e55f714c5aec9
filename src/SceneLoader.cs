using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Loads scenes by build index, so reordering the build settings changes which scene each caller
/// opens.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    //Load a scene given a buildIndex

    public void LoadScene(int index)
    {
        SceneManager.LoadScene(index);
    }


}
