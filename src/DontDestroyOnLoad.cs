/*
 * Marks this object to survive scene loads from Awake on.
 */
using UnityEngine;
using UnityEngine.UI;

public class DontDestroyOnLoad : MonoBehaviour
{
	
	void Awake () 
	{
		DontDestroyOnLoad(this);
	}

}
