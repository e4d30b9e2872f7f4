/*
 * Sends GameAnalytics progression and design events for a level's life: first start, restart
 * without checkpoint, restart from a checkpoint after an ad, death, completion and quit. Start
 * initializes the SDK at once or when consent is given, finds the tagged singleton holder, then
 * classifies the active scene. A scene named "Level" followed by a digit counts as a level, and
 * its number comes from the last two characters. Restart counts, the ad count and the same-level
 * flag live on trackers on the singleton holder, while timer mirrors LevelTimer every frame.
 * Completion and quit report the counts, zero them and clear the flag, so the next load is a first
 * try.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AnalyticsFunctions : MonoBehaviour
{
    private float timeReset;
    /// <summary>
    /// Copied from LevelTimer every frame in Update, so a value written here by a restart or quit
    /// method lasts only until the next frame.
    /// </summary>
    public float timer; // in milliseconds
    /// <summary>
    /// Scratch copies of counts whose lasting values live on the singleton holder's trackers; each
    /// change reads the count, increments it and writes it back.
    /// </summary>
    private int sessionAdCount;
    private int levelRestartsWithAds;
    private int levelRestartsNoAds;

    private GameObject analyticsFunctionsGameObject;
    private GameObject singletonHolder;
    private GameObject playerGameObject;
    private bool gameClosedOrMinimized;
    private Scene currentScene;
    private string sceneName;
    private int levelNumber;
    private string levelNumberString;
    private int worldNumber;
    private string worldNumberString;
    private bool currentSceneIsALevel;
    private bool stillOnSameLevel;

    void Start()
    {
        worldNumber = 1;
        worldNumberString = "01";

        // If no consent is saved yet, initialization waits on ConsentManager.OnConsentGiven, which
        // ConsentWindow.OnAllow invokes.
        if (ConsentManager.HasConsent)
        {
            GameAnalyticsSDK.GameAnalytics.Initialize();
        }
        else
        {
            // Removing it first keeps one listener however many scenes load before consent.
            ConsentManager.OnConsentGiven.RemoveListener(GameAnalyticsSDK.GameAnalytics.Initialize);
            ConsentManager.OnConsentGiven.AddListener(GameAnalyticsSDK.GameAnalytics.Initialize);
        }

        analyticsFunctionsGameObject = this.gameObject;
        // Every event method reads trackers from the singleton holder, so the holder has to be
        // found before OnSceneLoaded runs.
        singletonHolder = GameObject.FindGameObjectWithTag("Singleton Holder");
        playerGameObject = GameObject.FindGameObjectWithTag("Player");

        OnSceneLoaded();
    }

    void Update()
    {
        timer = Singleton<LevelTimer>.Instance.GetTimePassed();
    }

    private void OnSceneLoaded()
    {
        currentScene = SceneManager.GetActiveScene();
        sceneName = currentScene.name;
        if (sceneName.StartsWith("Level"))
        {
            int digit;
            // Index 5 is the first character after "Level"; only a digit there marks a level, so
            // "LevelSelect", with an 'S' there, is not one.
            bool isALevel = int.TryParse(sceneName[5].ToString(), out digit);
            if (isALevel)
            {
                currentSceneIsALevel = true;
                // The last two characters give the number: "Level07" yields "07" for event ids and
                // 7 for levelNumber, and int.Parse throws if they are not digits.
                levelNumberString = sceneName.Substring(sceneName.Length - 2);
                levelNumber = int.Parse(levelNumberString);
                stillOnSameLevel = singletonHolder.GetComponent<LevelRestartTracker>().GetStillOnSameLevel();
                // A clear flag means a fresh entry, so the timer restarts, a "First try" start is
                // sent and the flag is set. A set flag means the same level was reloaded, which
                // counts as a restart without checkpoint.
                if (!stillOnSameLevel)
                {
                    LevelStartedEvent();
                    singletonHolder.GetComponent<LevelRestartTracker>().SetStillOnSameLevel(true);
                }
                else if (stillOnSameLevel)
                {
                    LevelRestartedNoCheckpointEvent();
                }
            }
        }
        else
        {
            currentSceneIsALevel = false;
        }
    }

    /// <summary>
    /// StartTimer restarts the shared stopwatch from zero, so completion and death times are
    /// measured from this start.
    /// </summary>
    private void LevelStartedEvent()
    {
        Singleton<LevelTimer>.Instance.StartTimer();
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, ("world" + worldNumberString), ("level" + levelNumberString), "First try");
    }

    /// <summary>
    /// Unlike a fresh entry, this leaves LevelTimer running; the tracker's no-ad restart count goes
    /// up by one.
    /// </summary>
    private void LevelRestartedNoCheckpointEvent()
    {
        analyticsFunctionsGameObject.GetComponent<AnalyticsFunctions>().timer = timeReset;
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, ("world" + worldNumberString), ("level" + levelNumberString), "RestartNoCheckpoint");
        levelRestartsNoAds = singletonHolder.GetComponent<LevelRestartTracker>().GetNumOfRestartsNoAds();
        levelRestartsNoAds++;
        singletonHolder.GetComponent<LevelRestartTracker>().SetNumOfRestartsNoAds(levelRestartsNoAds);
    }

    // analytics events for after the player restarted the level by watching an ad
    public void LevelRestartedWithCheckpointEvents()
    {
        analyticsFunctionsGameObject.GetComponent<AnalyticsFunctions>().timer = 0;
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, ("world" + worldNumberString), ("level" + levelNumberString), "RestartWithCheckpoint");
        // Design event ids are colon-separated paths, for example "ad watched:world01:level07".
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ad watched:world"+worldNumberString+":level"+levelNumberString);
        // The session ad count on AdWatchCountTracker is reported by GameClosedOrMinimizedEvents
        // when focus is lost.
        sessionAdCount = singletonHolder.GetComponent<AdWatchCountTracker>().GetNumOfInterstitialAdsSeen();
        sessionAdCount++;
        singletonHolder.GetComponent<AdWatchCountTracker>().SetNumOfInterstitialAdsSeen(sessionAdCount);
        levelRestartsWithAds = singletonHolder.GetComponent<LevelRestartTracker>().GetNumOfRestartsWithAds();
        levelRestartsWithAds++;
        singletonHolder.GetComponent<LevelRestartTracker>().SetNumOfRestartsWithAds(levelRestartsWithAds);
    }


    // analytics events for after the player beats the level
    public void LevelCompletedEvents()
    {
        // timer is in milliseconds, so 83500 becomes 83.5 seconds in the event id.
        string timeToCompleteLevelString = (timer / 1000).ToString();

        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, ("world" + worldNumberString), ("level" + levelNumberString), "level completed");

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("beaten or fail time:world"+worldNumberString+":level"+levelNumberString+":level won:"+timeToCompleteLevelString);
        // Both counts are sent before they are zeroed, so they cover every restart since the level
        // was first entered.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("full restarts vs checkpoint ad restarts:world" + worldNumberString + ":level" + levelNumberString + ":full restarts:" + singletonHolder.GetComponent<LevelRestartTracker>().GetNumOfRestartsNoAds());
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("full restarts vs checkpoint ad restarts:world" + worldNumberString + ":level" + levelNumberString + ":checkpoint ad restarts:" + singletonHolder.GetComponent<LevelRestartTracker>().GetNumOfRestartsWithAds());

        levelRestartsNoAds = 0;
        singletonHolder.GetComponent<LevelRestartTracker>().SetNumOfRestartsNoAds(levelRestartsNoAds);
        levelRestartsWithAds = 0;
        singletonHolder.GetComponent<LevelRestartTracker>().SetNumOfRestartsWithAds(levelRestartsWithAds);

        // With the flag cleared, the next level load is reported as a first try.
        singletonHolder.GetComponent<LevelRestartTracker>().SetStillOnSameLevel(false);
    }

    /// <summary>
    /// Reports a quit as a Fail with the restart counts and stops and zeroes LevelTimer. It then
    /// resets the counts and the flag as completion does; OnApplicationFocus calls it when focus is
    /// lost inside a level.
    /// </summary>
    public void LevelQuitEvent()
    {
        analyticsFunctionsGameObject.GetComponent<AnalyticsFunctions>().timer = 0;
        Singleton<LevelTimer>.Instance.Reset();
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, ("world"+ worldNumberString), ("level" + levelNumberString), "quit before completing");

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("full restarts vs checkpoint ad restarts:world" + worldNumberString + ":level" + levelNumberString + ":full restarts:" + singletonHolder.GetComponent<LevelRestartTracker>().GetNumOfRestartsNoAds());
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("full restarts vs checkpoint ad restarts:world" + worldNumberString + ":level" + levelNumberString + ":checkpoint ad restarts:" + singletonHolder.GetComponent<LevelRestartTracker>().GetNumOfRestartsWithAds());

        levelRestartsNoAds = 0;
        singletonHolder.GetComponent<LevelRestartTracker>().SetNumOfRestartsNoAds(levelRestartsNoAds);
        levelRestartsWithAds = 0;
        singletonHolder.GetComponent<LevelRestartTracker>().SetNumOfRestartsWithAds(levelRestartsWithAds);

        singletonHolder.GetComponent<LevelRestartTracker>().SetStillOnSameLevel(false);
    }

    // analytics events for if the player doesn't manage to beat the level
    public void PlayerDiedEvents()
    {
        // Unlike completion, a death leaves the counts and the same-level flag set, so a reload
        // after it counts as a restart.
        string timeToFailLevelString = (timer / 1000).ToString(); // in seconds

        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, ("world" + worldNumberString), ("level" + levelNumberString), "player died");

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("beaten or fail time:world" + worldNumberString + ":level" + levelNumberString + ":level failed:" + timeToFailLevelString);
    }

    private void GameClosedOrMinimizedEvents()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(("ads watched this session:" + singletonHolder.GetComponent<AdWatchCountTracker>().GetNumOfInterstitialAdsSeen()));
    }

    private void OnApplicationFocus(bool focus)
    {
        // The flag keeps the session and quit events to one batch each time focus is lost.
        if (!focus && gameClosedOrMinimized == false)
        {
            GameClosedOrMinimizedEvents();
            if (currentSceneIsALevel)
            {
                LevelQuitEvent();
            }
            gameClosedOrMinimized = true;
        }
        else if (focus && gameClosedOrMinimized)
        {
            if (currentSceneIsALevel)
            {
                // Coming back starts the quit level again, with its timer and same-level flag.
                LevelStartedEvent();
                singletonHolder.GetComponent<LevelRestartTracker>().SetStillOnSameLevel(true);
            }
            gameClosedOrMinimized = false;
        }
    }
}
