/*
 * Gives the sprite a random hue at full saturation and brightness, with the set alpha, once at
 * start.
 */
using UnityEngine;

public class RandomColour : MonoBehaviour
{
    public float alpha;
	void Start()
	{
        GetComponent<SpriteRenderer>().color = Random.ColorHSV(0f, 1f, 1f, 1f, 1f, 1f, alpha, alpha);
    }

}
