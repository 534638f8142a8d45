/*
 * Stretches the background sprite to cover the whole camera view, scaling x and y independently so
 * the aspect ratio is not kept. A 10×5 sprite in a 17.78×10 view gets factors of 1.78 and 2.
 */
using UnityEngine;

public class ScaleBackground : MonoBehaviour
{
    public SpriteRenderer bg;
    private void Start()
    {
        Vector2 bgSize = bg.size;
        Vector2 screenSize = Resolution.CameraSize * 2;

        float scaleX = screenSize.x / bgSize.x;
        float scaleY = screenSize.y / bgSize.y;

        var trans = bg.transform;
        Vector3 newScale = trans.localScale;
        newScale = new Vector3( newScale.x * scaleX, newScale.y * scaleY, newScale.z);

        trans.localScale = newScale;
    }
}
