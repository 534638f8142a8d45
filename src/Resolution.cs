/*
 * Computes the main orthographic camera's half-extents in world units. orthographicSize is half
 * the height, and the width follows the aspect ratio, e.g. size 5 at 1920×1080 gives (8.89, 5).
 */
using UnityEngine;

public class Resolution : MonoBehaviour
{
    public static Resolution ins;
    public static Vector2 CameraSize;

    private void Awake()
    {
        float camHeight = Camera.main.orthographicSize;
        float camWidth = (float)( Screen.width ) / (float)( Screen.height ) * camHeight;
        CameraSize = new Vector2( camWidth, camHeight );
        Debug.Log( CameraSize );
    }
}
