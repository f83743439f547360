/*
 * Returns the world-space rectangle an orthographic camera sees, centred on its position, with
 * height twice orthographicSize and width scaled by the screen aspect ratio.
 */
using UnityEngine;

public static class CameraExtensions
{
    public static Bounds OrthographicBounds(this Camera camera)
    {
        var widthUnit = ((float) Screen.width / (float) Screen.height);

        var height = camera.orthographicSize * 2f;
        var width = height * widthUnit;

        var bounds = new Bounds(camera.transform.position, new Vector3(width, height, 0f));

        return bounds;
    }
}
