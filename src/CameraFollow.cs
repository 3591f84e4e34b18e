/*
 * Each frame puts the camera on the cel object, 0.55 units above it, at the camera's own depth;
 * while cel is null the camera stays where it is.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public static CameraFollow instance;

	public GameObject cel;
	public bool isBackgroundSingle;
	public GameObject singleBackground;
	[HideInInspector] public bool smoothOn;

	public float smooth = 5;


	private void Awake()
	{
		instance = this;
	}

	void Update()
	{

	
		if (cel != null)
		{
			transform.position = new Vector3(cel.transform.position.x, cel.transform.position.y+0.55f, transform.position.z);
		}
		
	}

}
