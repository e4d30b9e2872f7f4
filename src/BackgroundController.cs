/*
 * Scales the background once at load so it covers the camera view, then raises it by a fraction of
 * its overflow.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    [SerializeField, Range(0, 1)]
    private float percentage = 0.8f;
    private float scale = 1;


    // On Level load sets background scale so no background space shows on sides of screen
    void Awake()
    {
        // Wide screens scale by half the view width and others by half the height, so size 5 at
        // 16:9 gives about 8.9.
        if (Camera.main.aspect > 1)
        {
            scale = Camera.main.orthographicSize * Camera.main.aspect;
        }
        else
        {
            scale = Camera.main.orthographicSize;
        }

        transform.localScale = new Vector3(
            transform.localScale.x * scale,
            transform.localScale.y * scale,
            1f);

        transform.localPosition = new Vector3(
            transform.localPosition.x,
            (transform.localScale.y - Camera.main.orthographicSize) * percentage,
            transform.localPosition.z);
    }
}
