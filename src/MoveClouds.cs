/*
 * Places a cloud 10 units past the right edge of the camera view, at a random height and speed. It
 * drifts left and is destroyed once it is past the left edge by more than bufferEndClouds.
 */
using UnityEngine;

public class MoveClouds : MonoBehaviour
{
    public float speedMin = 0;
	public float speedMax = 0;
    public int minY;
    public float maxY;
    float speed;

    private float camWidth;
    public float bufferEndClouds; //margines konca chmury
    public GameObject mainCam;
    private float insPosX;
    private float inPosY;
    public float cloudLine;

    void Start()
    {
        if (mainCam == null)
        {
            mainCam = GameObject.FindGameObjectWithTag("MainCamera");
        }
        // Half the visible width of the orthographic main camera: size 5 with a 16:9 aspect gives
        // about 8.9 units.
        camWidth = Camera.main.orthographicSize * Camera.main.aspect;
        insPosX = mainCam.transform.position.x;
        speed = Random.Range(speedMin, speedMax);

        inPosY = mainCam.transform.localPosition.y;
        // A camera whose local y is below cloudLine puts the clouds cloudLine above it; otherwise
        // they start at the camera's height.
        if (inPosY < cloudLine)
        {
            inPosY = mainCam.transform.position.y + cloudLine;
        }
        else
        {
            inPosY = mainCam.transform.position.y;
        }

        transform.position = new Vector3(insPosX + camWidth + 10f, inPosY + Random.Range(minY, maxY), transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(-speed * Time.deltaTime, 0f, 0f);

        // insPosX is read once at start, so later camera movement does not shift this removal
        // line.
        if (transform.position.x < insPosX - camWidth - bufferEndClouds)
        {
            Destroy(gameObject);
        }
    }
}
