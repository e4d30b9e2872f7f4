/*
 * Shows the consent prompt at most once per session while no consent is saved. Allow saves consent
 * and raises ConsentManager.OnConsentGiven, so a waiting GameAnalytics initialization runs; Deny
 * only saves the refusal.
 */
using UnityEngine;

public class ConsentWindow : MonoBehaviour
{
    static bool hasAskedThisSession = false;
    public GameObject Window;

    public void Awake()
    {
        if (!SaveManager.GetInstance().GetState().hasConsented && !hasAskedThisSession)
        {
            hasAskedThisSession = true;

            Window.SetActive(true);
        }
        else
        {
            Window.SetActive(false);
        }
    }

    public void OnAllow()
    {
        SaveManager.GetInstance().GetState().hasConsented = true;

        SaveManager.GetInstance().Save();

        ConsentManager.OnConsentGiven.Invoke();

        Window.SetActive(false);
    }

    public void OnDeny()
    {
        SaveManager.GetInstance().GetState().hasConsented = false;

        SaveManager.GetInstance().Save();

        Window.SetActive(false);
    }
}
