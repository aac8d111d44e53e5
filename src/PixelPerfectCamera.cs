/*
 * Sizes an orthographic camera on Awake so nativeResolution.y fills the screen height; a
 * 1080-pixel screen with native height 270 gives scale 4 and size 135.
 */
using UnityEngine;

public class PixelPerfectCamera : MonoBehaviour
{
    public Vector2 nativeResolution = new Vector2(0, 0);

    private float pixelsToUnits = 1.0f;
    private float scale = 1.0f;

    private void Awake()
    {
        var cam = gameObject.GetComponent<Camera>();

        if (cam.orthographic)
        {
            scale = Screen.height / nativeResolution.y;
            pixelsToUnits *= scale;
            cam.orthographicSize = (Screen.height / 2.0f) / pixelsToUnits;
        }
    }
}
