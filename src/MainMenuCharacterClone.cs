using UnityEngine;

/// <summary>
/// Holds a CustomizationControll reference and has no logic of its own.
/// </summary>
public class MainMenuCharacterClone : MonoBehaviour {

    public CustomizationControll CCtrl;
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
