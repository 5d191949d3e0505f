/*
 * Waits waitTime seconds of real time, unaffected by Time.timeScale, after the object starts, then
 * loads the scene named by nextScene, Preload by default.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class splashscript : MonoBehaviour
{
    public float waitTime = 3.0f;
    public string nextScene = "Preload";

    void Start()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        yield return new WaitForSecondsRealtime(waitTime);
        SceneManager.LoadScene(nextScene);
    }
}
