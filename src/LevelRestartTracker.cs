/*
 * Holds the per-level restart counts and the same-level flag. AnalyticsFunctions reads, increments
 * and resets them through the getters and setters, so the values last as long as this object does,
 * not only as long as the scene that set them.
 */
using UnityEngine;

public class LevelRestartTracker : MonoBehaviour {

    private int numOfRestartsNoAds;
    private int numOfRestartsWithAds;
    private bool stillOnSameLevel;

    void Start()
    {
        numOfRestartsNoAds = 0;
        numOfRestartsWithAds = 0;
    }

    void Update()
    {
        if (stillOnSameLevel)
        {
            
        }
    }

    public int GetNumOfRestartsNoAds()
    {
        return numOfRestartsNoAds;
    }

    public void SetNumOfRestartsNoAds(int num)
    {
        numOfRestartsNoAds = num;
    }

    public int GetNumOfRestartsWithAds()
    {
        return numOfRestartsWithAds;
    }

    public void SetNumOfRestartsWithAds(int num)
    {
        numOfRestartsWithAds = num;
    }

    public bool GetStillOnSameLevel()
    {
        return stillOnSameLevel;
    }

    public void SetStillOnSameLevel(bool onSameLevel)
    {
        stillOnSameLevel = onSameLevel;
    }
}
