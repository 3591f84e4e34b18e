/*
 * Loads loadSceneName after timeToLoad seconds from Start, using a coroutine. Callers can also
 * load a scene asynchronously at once or after their own delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadSceneMy : MonoBehaviour {

    public string loadSceneName;
    public float timeToLoad;
	// Use this for initialization
	void Start () {
        LoadSceneAfterTime(loadSceneName,timeToLoad);
	}
	
    public void LoadScene(string name)
    {
        SceneManager.LoadSceneAsync(name);
    }

    public void LoadSceneAfterTime(string name,float timeT)
    {
        StartCoroutine(LoadLevelAfterDelay(name,timeT));
    }

    /// <summary>
    /// The coroutine runs on this component, so destroying or deactivating it before the delay ends
    /// stops the load.
    /// </summary>
    IEnumerator LoadLevelAfterDelay(string name, float delay)
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(name);
    }
}
