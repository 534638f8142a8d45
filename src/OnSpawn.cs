/*
 * Pins the right and left children 0.2 units inside the screen edges, using the camera half-width
 * from Resolution, which must already be computed.
 */
using UnityEngine;

public class OnSpawn : MonoBehaviour
{
    public Transform right;
    public Transform left;

    private void OnEnable()
    {
        Vector2 v = Resolution.CameraSize;
        right.localPosition = new Vector3( v.x - 0.2f, 0, 0 );
        left.localPosition = new Vector3( -v.x + 0.2f, 0, 0 );
    }
}
