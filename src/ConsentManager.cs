/*
 * A static consent flag read once from the save, plus the event raised on consent.
 */
using UnityEngine;
using UnityEngine.Events;

public class ConsentManager : MonoBehaviour
{
    public static bool HasConsent = SaveManager.GetInstance().GetState().hasConsented;

    public static UnityEvent OnConsentGiven = new UnityEvent();

}
