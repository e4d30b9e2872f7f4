using UnityEngine;

/// <summary>
/// Sits on the Singleton Holder beside LevelRestartTracker and counts the interstitial ads seen in
/// this session. It keeps its holder across scene loads; a holder built on a later visit of the
/// title screen removes itself, so the first one's counts go on.
/// </summary>
public class AdWatchCountTracker : MonoBehaviour
{
    private static AdWatchCountTracker instance;

    private int numOfInterstitialAdsSeen;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public int GetNumOfInterstitialAdsSeen()
    {
        return numOfInterstitialAdsSeen;
    }

    public void SetNumOfInterstitialAdsSeen(int num)
    {
        numOfInterstitialAdsSeen = num;
    }
}
