/*
 * Drives the game's analytics and consent scripts through scene loads, direct calls and
 * application focus messages, then compares the strings that the GameAnalytics stub records, which
 * read as kind:world:level:detail. Each test passes through the title screen before consent is set
 * and the scene under test loads. Restart and ad counters are read from components on the object
 * tagged "Singleton Holder". Times are only checked by prefix, because their values depend on the
 * clock.
 */
using System.Linq;
using System.Reflection;
using System.Threading;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

public class AnalyticsTests : GameTest
{
    /// <summary>
    /// Looked up on each use, so it reads whichever tracker the holder carries after the latest
    /// load.
    /// </summary>
    static LevelRestartTracker Restarts => GameObject.FindGameObjectWithTag("Singleton Holder").GetComponent<LevelRestartTracker>();
    static AdWatchCountTracker Ads => GameObject.FindGameObjectWithTag("Singleton Holder").GetComponent<AdWatchCountTracker>();

    /// <summary>The title screen with consent given for this session, then the scene.</summary>
    static void StartConsented(string scene)
    {
        Load("TitleScreen");
        // Set before the scene loads, so the start event sent on that load is already recorded.
        ConsentManager.HasConsent = true;
        Load(scene);
    }

    [Fact]
    public void LevelEvents_FirstTryRestartsDeathAndCompletion()
    {
        StartConsented("Level07");
        Assert.Equal(new[] { "Start:world01:level07:First try" }, GameAnalytics.Events);

        // Reloading the current scene counts as a full restart: the start detail becomes
        // RestartNoCheckpoint and the no-ads count goes from 0 to 1.
        Find<SceneLoader>().LoadCurrentScene();
        EngineHost.Step();
        Assert.Equal("Start:world01:level07:RestartNoCheckpoint", GameAnalytics.Events.Last());
        Assert.Equal(1, Restarts.GetNumOfRestartsNoAds());

        var analytics = Find<AnalyticsFunctions>();
        analytics.LevelRestartedWithCheckpointEvents();
        // A checkpoint restart sends two events and counts one interstitial ad and one restart
        // with ads.
        Assert.Equal(new[] { "Start:world01:level07:RestartWithCheckpoint", "ad watched:world01:level07" }, GameAnalytics.Events.TakeLast(2));
        Assert.Equal((1, 1), (Ads.GetNumOfInterstitialAdsSeen(), Restarts.GetNumOfRestartsWithAds()));

        EngineHost.Step();
        analytics.PlayerDiedEvents();
        // A death sends the fail event and then a timing event; the timing event ends in a time,
        // so only its start is compared.
        Assert.Equal("Fail:world01:level07:player died", GameAnalytics.Events[^2]);
        Assert.StartsWith("beaten or fail time:world01:level07:level failed:", GameAnalytics.Events[^1]);
        Assert.True(Restarts.GetStillOnSameLevel());

        // Completion sends four events: completion, timing and one for each restart kind, carrying
        // the 1 and 1 counted above. It then zeroes both counters and clears the flag that the
        // death set.
        analytics.LevelCompletedEvents();
        Assert.Equal("Complete:world01:level07:level completed", GameAnalytics.Events[^4]);
        Assert.StartsWith("beaten or fail time:world01:level07:level won:", GameAnalytics.Events[^3]);
        Assert.Equal(new[]
        {
            "full restarts vs checkpoint ad restarts:world01:level07:full restarts:1",
            "full restarts vs checkpoint ad restarts:world01:level07:checkpoint ad restarts:1",
        }, GameAnalytics.Events.TakeLast(2));
        Assert.Equal((0, 0, false), (Restarts.GetNumOfRestartsNoAds(), Restarts.GetNumOfRestartsWithAds(), Restarts.GetStillOnSameLevel()));

        // The next level is a first try again, but the session's ad count stays at 1.
        Load("Level08");
        Assert.Equal("Start:world01:level08:First try", GameAnalytics.Events.Last());
        Assert.Equal(1, Ads.GetNumOfInterstitialAdsSeen());
    }

    [Fact]
    public void FocusLoss_SendsTheAdCount_AndInALevelQuitsItOnce_ComingBackStartsItAgain()
    {
        StartConsented("LevelSelect");
        // Losing focus outside a level sends only the session's ad count.
        EngineHost.SendApplicationMessage("OnApplicationFocus", false);
        Assert.Equal(new[] { "ads watched this session:0" }, GameAnalytics.Events);

        Load("Level05");
        Find<AnalyticsFunctions>().LevelRestartedWithCheckpointEvents();
        int before = GameAnalytics.Events.Count;
        // Focus is lost twice, yet the quit and restart events appear once; the timer goes back to
        // 0 and the same-level flag clears.
        EngineHost.SendApplicationMessage("OnApplicationFocus", false);
        EngineHost.SendApplicationMessage("OnApplicationFocus", false);
        Assert.Equal(new[]
        {
            "ads watched this session:1",
            "Fail:world01:level05:quit before completing",
            "full restarts vs checkpoint ad restarts:world01:level05:full restarts:0",
            "full restarts vs checkpoint ad restarts:world01:level05:checkpoint ad restarts:1",
        }, GameAnalytics.Events.Skip(before));
        Assert.Equal(0, LevelTimer.Instance.GetTimePassed());
        Assert.False(Restarts.GetStillOnSameLevel());

        // Regaining focus starts the same level again as a first try.
        EngineHost.SendApplicationMessage("OnApplicationFocus", true);
        Assert.Equal("Start:world01:level05:First try", GameAnalytics.Events.Last());
        // The 20 ms sleep and one frame let the restarted timer run, so the won time is expected
        // not to be 0.
        Thread.Sleep(20);
        EngineHost.Step();
        Find<AnalyticsFunctions>().LevelCompletedEvents();
        Assert.NotEqual("beaten or fail time:world01:level05:level won:0", GameAnalytics.Events[^3]);
    }

    static ConsentWindow OpenMainMenuWithoutConsent()
    {
        Load("TitleScreen");
        ConsentManager.HasConsent = false;
        // The window's private static flag is cleared by reflection, so the window asks again in
        // this session.
        typeof(ConsentWindow).GetField("hasAskedThisSession", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        Load("MainMenu");
        return Find<ConsentWindow>();
    }

    [Fact]
    public void Consent_AskedOnceASession_NoEventsBefore_AllowStartsAnalytics()
    {
        var window = OpenMainMenuWithoutConsent();
        Assert.True(window.Window.activeSelf);

        // Without consent, the level's start event is only written to the log as dropped and is
        // not recorded.
        Assert.Contains("event dropped: Start:world01:level02:First try", Log(() => Load("Level02")));
        Find<AnalyticsFunctions>().LevelQuitEvent();
        Assert.Empty(GameAnalytics.Events);
        // On the second visit in the same session the window stays shut.
        Load("MainMenu");
        window = Find<ConsentWindow>();
        Assert.False(window.Window.activeSelf);

        // Allowing closes the window, starts analytics and saves the consent, which is read back
        // from the save; the next level's events are then recorded.
        window.OnAllow();
        Assert.False(window.Window.activeSelf);
        Assert.True(GameAnalytics.Initialized);
        SaveManager.GetInstance().Load();
        Assert.True(SaveManager.GetInstance().GetState().hasConsented);
        Load("Level03");
        Assert.Equal(new[] { "Start:world01:level03:First try" }, GameAnalytics.Events);
    }

    [Fact]
    public void Deny_SavesNoConsentAndCloses_SavedConsentKeepsTheWindowShut()
    {
        var window = OpenMainMenuWithoutConsent();
        // Denying also closes the window, but analytics stays off and the save holds no consent.
        window.OnDeny();
        Assert.False(window.Window.activeSelf);
        Assert.False(GameAnalytics.Initialized);
        SaveManager.GetInstance().Load();
        Assert.False(SaveManager.GetInstance().GetState().hasConsented);

        window = OpenMainMenuWithoutConsent();
        // The consent is set in the saved state with the session flag cleared, and it alone keeps
        // the window shut on the next main menu load.
        SaveManager.GetInstance().GetState().hasConsented = true;
        Load("MainMenu");
        Assert.False(Find<ConsentWindow>().Window.activeSelf);
    }
}
