/*
 * Keeps this label at the target cel's position, raised by followYdiffer, and starts it active
 * only if the target itself is active.
 */
using UnityEngine;

public class NameFollow : MonoBehaviour
{
	public GameObject cel;
	public float followYdiffer;

	void Start()
	{
		gameObject.SetActive(cel.gameObject.activeSelf);
	}

	void Update()
	{
		transform.position = new Vector3(cel.transform.position.x, cel.transform.position.y + followYdiffer, transform.position.z);
	}
}
