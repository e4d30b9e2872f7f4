/*
 * Shows the splash logo. After one second of staying clear, it fades in over about a second and
 * holds. Once three more seconds pass, it fades out, and then scene 0 loads. Meanwhile the logo
 * grows from normal to double size over five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour
{
    public Image logo;

    Color firstColor;
    Color secondColor;

    float time;
    float size;

    void Start () 
	{
        logo.color = Color.clear;
        StartCoroutine(SplashScreenFade());
	}
	
	void Update ()
    {
        time += Time.deltaTime;
        size += Time.deltaTime;
        // Color.Lerp clamps time to 0..1, so each fade finishes one second after time is reset.
        // Until the coroutine sets the colors, both are default clear, so the logo stays
        // invisible.
        logo.color = Color.Lerp(firstColor, secondColor, time);
        // The scale reaches 2 at five seconds. For example, 2.5 seconds gives size/5 = 0.5 and a
        // scale of 1.5.
        logo.GetComponent<RectTransform>().localScale = Vector3.Lerp(new Vector3(1, 1, 1), new Vector3(2,2,1), size / 5);

    }
    IEnumerator SplashScreenFade()
    {
        yield return new WaitForSeconds(1);
        time = 0;
        firstColor = Color.clear;
        secondColor = Color.white;
        yield return new WaitForSeconds(3);

        time = 0;
        firstColor = Color.white;
        secondColor = Color.clear;
        yield return new WaitForSeconds(1);

        SceneManager.LoadScene(0);
    }
}
