using UnityEngine;

public class RandomGrayScale: MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Saturation is pinned to 0, so the sprite always gets a random gray, with brightness
        // between 0.7 and 1.
        GetComponent<SpriteRenderer>().color = Random.ColorHSV(1f, 1f, 0f, 0f, 0.7f, 1f, 1f, 1f);
        
    }

}
