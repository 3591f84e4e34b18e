/*
 * Scene helpers plus an Escape handler that quits from the scene named Menu and otherwise loads
 * the preceding build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuCtrl : MonoBehaviour {
    
	public void LoadScene(string sceneName)
	{
		SceneManager.LoadScene (sceneName);
	}

	public void ApplicationExit()
	{
		Application.Quit ();
	}

	void Update () {


		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (SceneManager.GetActiveScene ().name == "Menu") 
			{
				Application.Quit();
			}
			else
			{
				// Assumes the previous screen sits one build index earlier.
				SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex - 1);
			}
		}
	}


}
