/*
 * Picks the orthographic camera size from the screen's aspect ratio.
 */
using UnityEngine;

public class CameraScale : MonoBehaviour
{
    void Start()
    {
        float aspect = (float)Screen.width / (float)Screen.height;
        // A 16:9 screen (about 1.78) gets 5.4, a 4:3 screen (about 1.33) gets 6.4, and exactly 1.5
        // keeps the camera's existing size.
        if (aspect > 1.5f)
        {
            Camera.main.orthographicSize = 5.4f;
        }
        else if (aspect < 1.5f)
        {
            Camera.main.orthographicSize = 6.4f;
        }
    }
}
