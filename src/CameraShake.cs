using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the main camera; moves it randomly within a distance for a while, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public void Shake(float duration, float magnitude)
    {
        StartCoroutine(ShakeCoroutine(duration, magnitude));
    }

    IEnumerator ShakeCoroutine(float duration, float magnitude)
    {
        Vector3 originalPosition = transform.localPosition;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            transform.localPosition = originalPosition + new Vector3(Random.Range(-magnitude, magnitude),
                                                                     Random.Range(-magnitude, magnitude),
                                                                     0);
            elapsed += Time.deltaTime;
            yield return null;
        }

        transform.localPosition = originalPosition;
    }
}
