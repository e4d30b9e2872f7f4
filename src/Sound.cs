/*
 * Holds one clip with its AudioSource and fade state. Each fade step moves the volume by 0.01 and
 * waits fadeTime/100 seconds of real time, so a full fade takes about fadeTime even when timeScale
 * is 0. Current keeps the running fade so that AudioManager can stop it.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Sound
{

    public string Name;

    public AudioClip Clip;

    [Range(0f, 1f)]
    public float Volume;
    [Range(.1f, 3f)]
    public float Pitch;

    [HideInInspector]
    public AudioSource Source;

    public Coroutine Current;
    public bool IsFadingOut;

    public IEnumerator FadeOutCoroutine(float fadeTime)
    {
        IsFadingOut = true;

        var startVolume = Source.volume;

        for (float x = Source.volume; x > 0; x -= 0.01f)
        {
            Source.volume = x;
            yield return new WaitForSecondsRealtime(fadeTime / 100);
        }

        Source.volume = 0f;
        Source.Pause();
        Current = null;
        IsFadingOut = false;
    }

    public IEnumerator FadeInCoroutine(float fadeTime)
    {
        IsFadingOut = false;

        // A source already at full volume drops to 0.05 so the fade-in still rises; lower volumes
        // rise from where they are.
        if (Source.volume == 1f)
        {
            Source.volume = 0.05f;
        }

        Source.Play();

        for (float x = Source.volume; x < 1; x += 0.01f)
        {
            Source.volume = x;
            yield return new WaitForSecondsRealtime(fadeTime / 100);
        }

        Source.volume = 1;
        Current = null;
    }
}
