/*
 * Start launches a coroutine that waits delay seconds of scaled game time, 440 by default, and
 * then loads the scene named NewLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChangeAfterDelay : MonoBehaviour {

    public float delay = 440.0f;
    public string NewLevel = "Menu";

    // Use this for initialization
    void Start()
    {
        StartCoroutine(LoadLevelAfterDelay(delay));
    }


    IEnumerator LoadLevelAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(NewLevel);
    }

}
