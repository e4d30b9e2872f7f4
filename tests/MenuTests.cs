/*
 * Drives menu and scene-loading behaviour through the game test harness. Each test starts or loads
 * a scene, adjusts the shared save state, and advances frames or simulated time with EngineHost.
 * It then checks components found in the active scene and the name of the scene that ends up
 * active. Save values are set before a Load so that the next scene reads them when it opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Fetched from the SaveManager singleton on every use rather than cached, so each access sees
    /// the state of whichever manager is current.
    /// </summary>
    static SaveState State => SaveManager.GetInstance().GetState();

    [Fact]
    public void LevelSelect_UnlocksReachedLevelsAndFillsTheirStars()
    {
        Load("TitleScreen");
        // Progress is written on the title screen and LevelSelect is loaded afterwards, so the
        // level buttons are built from these values.
        State.SetLevelReached(3);
        State.SetStars(1, 2);
        State.SetStars(2, 3);
        Load("LevelSelect");

        var control = Find<LevelSelectControl>();
        var buttons = control.levelButtons;
        // Counts the images under one child of a button whose sprite is the filled star. For
        // button 0 the stars sit under child 1; for buttons 1 and 2 they sit under child 2.
        int Filled(int button, int child) => buttons[button].transform.GetChild(child).GetComponentsInChildren<Image>().Count(i => i.sprite == control.FilledStar);
        // Level reached 3 unlocks exactly buttons 0, 1 and 2; every later button stays
        // non-interactable.
        Assert.All(buttons.Take(3), b => Assert.True(b.interactable));
        Assert.All(buttons.Skip(3), b => Assert.False(b.interactable));
        // Child 1 is hidden on the unlocked buttons 1 and 2 and shown on the first locked one,
        // button 3.
        Assert.False(buttons[1].transform.GetChild(1).gameObject.activeSelf);
        Assert.False(buttons[2].transform.GetChild(1).gameObject.activeSelf);
        Assert.True(buttons[3].transform.GetChild(1).gameObject.activeSelf);
        // Levels are 1-based and buttons 0-based: SetStars(1, 2) lands on button 0, SetStars(2, 3)
        // on button 1, and level 3, which has no stars, shows 0.
        Assert.Equal(2, Filled(0, 1));
        Assert.Equal(3, Filled(1, 2));
        Assert.Equal(0, Filled(2, 2));
    }

    [Fact]
    public void GoToLevelNum_ShowsTheLoadOnTheBarThenOpensTheLevel()
    {
        Start("LevelSelect");
        Find<SceneLoader>().GoToLevelNum(3);
        // One frame after GoToLevelNum only reaches the intermediate LoadScreen; the level itself
        // arrives later.
        EngineHost.Step();
        Assert.Equal("LoadScreen", ActiveScene);

        var bar = Find<LoadAsync>().LoadingBar;
        var shown = new List<float>();
        // Capped at 20 frames, so a load that never finishes fails on the scene check instead of
        // looping forever.
        for (int frame = 0; frame < 20 && ActiveScene == "LoadScreen"; frame++)
        {
            EngineHost.Step();
            shown.Add(bar.value);
        }
        Assert.Equal("Level03", ActiveScene);
        // At least one frame must show partial progress, and the recorded values must never
        // decrease.
        Assert.Contains(shown, v => v > 0 && v < 1);
        Assert.Equal(shown.OrderBy(v => v), shown);
    }

    [Theory]
    [InlineData("Level12", "Level01")]
    [InlineData("Level01-BreakableTerrainPlayer", "LevelSelect")]
    public void NextLevel_WrapsAfterTwelve_AndLeavesTestScenesForLevelSelect(string from, string expected)
    {
        // Level12 wraps around to Level01, while a level scene with an extra name suffix returns
        // to LevelSelect.
        Start(from);
        Find<SceneLoader>().GoToNextLevel();
        EngineHost.Step();
        Assert.Equal(expected, ActiveScene);
    }

    [Theory]
    [InlineData(4, "Level04")]
    [InlineData(11, "LevelSelect")]
    public void LevelFromProgress_LoadsReachedLevelUpToTen(int reached, string expected)
    {
        Start("MainMenu");
        State.SetLevelReached(reached);
        Find<SceneLoader>().GoToLevelFromProgress();
        // Reached 4 opens Level04; reached 11 is above ten and falls back to LevelSelect.
        EngineHost.Run(0.5f);
        Assert.Equal(expected, ActiveScene);
    }

    [Fact]
    public void Keys_JumpToLastLevels_MinusWinsOverEquals()
    {
        Start("MainMenu");
        EngineHost.PressKey(KeyCode.Equals);
        // Two frames pass before the check. When Minus and Equals are pressed together, Minus
        // decides and gives Level11 instead of Level12.
        EngineHost.Step();
        EngineHost.Step();
        Assert.Equal("Level12", ActiveScene);

        EngineHost.PressKey(KeyCode.Minus);
        EngineHost.PressKey(KeyCode.Equals);
        EngineHost.Step();
        EngineHost.Step();
        Assert.Equal("Level11", ActiveScene);
    }

    [Fact]
    public void EachGoto_OpensItsScene_AndReloadKeepsTheScene()
    {
        Start("MainMenu");
        var goes = new (Action<SceneLoader> go, string scene)[]
        {
            (l => l.GotoTitle(), "TitleScreen"), (l => l.GotoMainMenu(), "MainMenu"),
            (l => l.GotoLevelSelect(), "LevelSelect"), (l => l.GotoInfiniteLevelSelect(), "InfiniteLevelSelect"),
            (l => l.GotoCredits(), "Credits"), (l => l.GotoEnd(), "EndScreen"), (l => l.GotoInfiniteLevel(), "InfiniteLevel"),
            (l => l.LoadTestTerrainBreakPlayer(), "Level01-BreakableTerrainPlayer"),
            (l => l.LoadTestTerrainBreakLine(), "Level01-BreakableTerrainLine"), (l => l.LoadCurrentScene(), "Level01-BreakableTerrainLine"),
        };
        foreach (var (go, scene) in goes)
        {
            // A target scene may have no SceneLoader, so a new one is added on a fresh GameObject
            // to keep the chain going.
            var loader = Find<SceneLoader>() ?? new GameObject("Loader").AddComponent<SceneLoader>();
            // LoadCurrentScene runs last and reloads the scene opened just before it, so its
            // expected name repeats the previous entry.
            go(loader);
            EngineHost.Step();
            Assert.Equal(scene, ActiveScene);
        }
    }

    [Fact]
    public void Splash_FadesInThenOutWhileGrowing_ThenOpensTheFirstScene()
    {
        Load("Splash");
        var logo = Find<SplashScreen>().logo;
        Assert.Equal(0, logo.color.a);
        // Timeline: alpha 0 at the start, about 0.5 at 1.5 s, 1 with scale about 1.5 at 2.5 s,
        // about 0.5 again at 4.5 s, and TitleScreen by 5.1 s.
        EngineHost.Run(1.5f);
        Assert.InRange(logo.color.a, 0.4f, 0.6f);
        EngineHost.Run(1f);
        Assert.Equal(1, logo.color.a);
        Assert.InRange(logo.transform.localScale.x, 1.48f, 1.52f);
        EngineHost.Run(2f);
        Assert.InRange(logo.color.a, 0.4f, 0.6f);
        EngineHost.Run(0.6f);
        Assert.Equal("TitleScreen", ActiveScene);
    }

    [Fact]
    public void DeathCounter_StartsNewLevelsAtZeroAndShowsSavedDeaths()
    {
        Start("Level03");
        Assert.Equal("Deaths: 0", Find<DeathCounterUI>().GetComponent<Text>().text);
        // Starting a level with no record creates a death entry of 0, and a saved count of 4 shows
        // after a reload.
        Assert.Equal(0, State.GetDeaths()["Level03"]);

        State.SetDeath("Level03", 4);
        Load("Level03");
        Assert.Equal("Deaths: 4", Find<DeathCounterUI>().GetComponent<Text>().text);
    }

    [Fact]
    public void StarScore_ShowsCountsAndFillsEarnedStars()
    {
        Start("Level02");
        Find<PanelSwitch>().OpenWinPanel();
        var score = Find<StarScoreUI>();
        // The counts become "3 / 5" and "1 / 2", and the last argument, 2, fills two of the three
        // stars.
        score.ShowScore(3, 5, 1, 2, 2);

        Assert.Equal("............ 3 / 5", score.SmallCollected.text);
        Assert.Equal("............ 1 / 2", score.BigCollected.text);
        Assert.Equal(new[] { true, true, false }, score.Stars.GetComponentsInChildren<Image>(true).Select(i => i.sprite == score.FilledStar));
    }

    [Fact]
    public void HighScores_NewScoreIsRankedAndShown()
    {
        Load("TitleScreen");
        State.GetHighscore().Clear();
        State.GetHighscore().AddRange(new[] { 50, 30, 10 });
        // Inserting 40 into 50, 30, 10 ranks it second, and 10 drops out, so three entries remain.
        State.SetHighscore(40);
        Load("InfiniteLevelSelect");

        var texts = Find<InfiniteScoreLoad>().GetComponentsInChildren<Text>().Select(t => t.text);
        Assert.Equal(new[] { "#1 50", "#2 40", "#3 30" }, texts);
    }

    [Fact]
    public void Credits_RowsFromTheText_ScrollUp_ThenLeaveAfterTheDelay()
    {
        Start("Credits");
        var credits = Find<Credits>();
        var rows = credits.ContentTransform.GetComponentsInChildren<CreditsRow>();
        // The credits text yields five rows: a "Made With" heading followed by name and title
        // pairs, each row with its own text objects.
        Assert.Equal(5, rows.Length);
        Assert.Equal("Made With", rows[0].NameText.text);
        Assert.Equal(("Unity", "Game engine"), (rows[1].NameText.text, rows[1].TitleText.text));
        Assert.Equal(("DOTween", "Tweens"), (rows[2].NameText.text, rows[2].TitleText.text));
        Assert.NotSame(rows[1].NameText, rows[2].NameText);

        float y = credits.ContentTransform.anchoredPosition.y;
        EngineHost.Run(1);
        // Scrolling moves about 50 units per second.
        Assert.InRange(credits.ContentTransform.anchoredPosition.y - y, 49, 51);
        EngineHost.Run(3);
        // After four seconds the scroll reaches the bottom (checked to one decimal), yet the scene
        // stays until the further 1.5-second delay passes.
        Assert.Equal(0, credits.CreditsScrollbar.verticalNormalizedPosition, 1);
        Assert.Equal("Credits", ActiveScene);
        EngineHost.Run(1.5f);
        Assert.Equal("MainMenu", ActiveScene);
    }

    [Fact]
    public void Credits_TitleBeforeAnyNameOnlyWarns_ScrollingBackUpSkipsTheFinish_WithNoListenerTheyHide()
    {
        Start("Credits");
        var credits = Find<Credits>();
        credits.CreditsTextFile = new TextAsset("A stray title\n==Someone==\nA title");
        // Calling Start again rebuilds the rows from the new text. A title that comes before any
        // name only logs a warning, and the later title attaches to the "Someone" row.
        Assert.Contains("Row found without any attached name: A stray title", Log(credits.Start));
        Assert.Equal("A title", credits.ContentTransform.GetComponentsInChildren<CreditsRow>().Last().TitleText.text);

        EngineHost.Run(5);
        // Moving the content back to the top after it has finished means the scene does not
        // change, and scrolling starts again.
        credits.ContentTransform.anchoredPosition = Vector2.zero;
        EngineHost.Run(2);
        Assert.Equal("Credits", ActiveScene);
        Assert.True(credits.ContentTransform.anchoredPosition.y > 0);

        // With an empty listener event assigned, finishing hides the credits object instead of
        // changing the scene.
        credits.OnCreditsFinish = new UnityEngine.Events.UnityEvent();
        EngineHost.Run(10);
        Assert.False(credits.gameObject.activeSelf);
    }
}
