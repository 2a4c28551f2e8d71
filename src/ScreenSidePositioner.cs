/*
 * Places an object at the left or right edge of an orthographic main camera view on start, plus an
 * offset.
 */
using UnityEngine;

public class ScreenSidePositioner : MonoBehaviour
{
    public float xOffset;
    public bool screenLeft;
    public bool screenRight;

    // Use this for initialization
    void Start()
    {
        Vector3 pos = transform.position;
        var cam = Camera.main;
        if (screenLeft)
        {
            // aspect times orthographicSize is half the visible width, so 16:9 with size 5 gives
            // about -8.89 plus xOffset, measured from world x 0.
            pos.x = -cam.aspect * cam.orthographicSize + (xOffset);
        }
        else if (screenRight)
        {
            pos.x = cam.aspect * cam.orthographicSize + (xOffset);
        }

        transform.position = pos;

    }
}
