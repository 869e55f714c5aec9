/*
 * Waits SceneChangeTime seconds of scaled game time after Start, then loads the next scene in
 * build order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class ChangeSceneTimed : MonoBehaviour
{
    /// <summary>
    /// The default is 3 seconds, and it can be changed in the inspector.
    /// </summary>
    public float SceneChangeTime = 3;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(changeSceneTimed());
    }

    IEnumerator changeSceneTimed()
    {
        yield return new WaitForSeconds(SceneChangeTime);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
