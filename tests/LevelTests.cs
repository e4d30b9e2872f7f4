/*
 * Exercises the in-level scripts of Level01: panel switching, pause, checkpoint reset, big
 * collectibles, the progress bar, camera follow and shake, breakable walls and backgrounds.
 * Objects are found by tag or type, and contacts are sent as OnTriggerEnter2D or
 * OnCollisionEnter2D messages. EngineHost.Step and Run advance frames and seconds. Several checks
 * compare positions against numbers traced from values the test sets.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    static GameObject Tagged(string tag) => GameObject.FindGameObjectWithTag(tag);

    /// <summary>
    /// The GameTest constructor runs first, so each test starts from a reset engine already in
    /// Level01.
    /// </summary>
    public LevelTests() => Start("Level01");

    [Fact]
    public void Panels_OpenOneAndHideTheOthersButThePersistingOne()
    {
        var panels = Find<PanelSwitch>();
        // GetComponentsInChildren includes the root itself, so Skip(1) drops it. Inactive children
        // are kept, and only the direct children are taken, in hierarchy order.
        var all = panels.GetComponentsInChildren<Transform>(true).Skip(1).Where(t => t.parent == panels.transform).ToList();
        // The order of these calls matches the child order: opening panel i leaves child i active,
        // plus any panel tagged PersistingLevelPanel.
        var opens = new Action[] { panels.OpenLevelPanel, panels.OpenPausePanel, panels.OpenWinPanel, panels.OpenLosePanel, panels.OpenMainMenuPanel, panels.OpenSettingsPanel, panels.OpenLevelContinuePanel };
        for (int i = 0; i < opens.Length; i++)
        {
            opens[i]();
            Assert.Equal(all.Select((p, j) => j == i || p.tag == "PersistingLevelPanel"), all.Select(p => p.gameObject.activeSelf));
        }
        // Index 1 is the pause panel and 5 the settings panel, by the order above; closing
        // settings goes back to pause.
        panels.OpenPausePanel();
        all[5].gameObject.SetActive(true);
        panels.CloseSettingsPanel();
        Assert.True(all[1].gameObject.activeSelf);
        Assert.False(all[5].gameObject.activeSelf);
    }

    [Fact]
    public void Pause_StopsPlayerDummyTimerAndBackgrounds_UnpauseResumesThem()
    {
        var pause = Find<Pause>();
        var bodies = new[] { Tagged("Player"), Tagged("CameraFollowObject") }.Select(g => g.GetComponent<Rigidbody2D>()).ToArray();
        foreach (var body in bodies)
            body.velocity = new Vector2(2, 0);
        var tile = Find<BackgroundScroll>().transform;
        float Time() => LevelTimer.Instance.GetTimePassed();

        // While paused with the button down, 0.5 s and a real 20 ms pass without the player, the
        // camera object, the tile or the timer moving.
        pause.PauseGame();
        pause.PauseButtonDown();
        var (x, tileX, time) = (bodies[0].transform.position.x, tile.position.x, Time());
        Thread.Sleep(20);
        EngineHost.Run(0.5f);
        Assert.True(pause.LineCreator.IsPaused && pause.LineCreator.IsButtonDown);
        Assert.Equal((x, tileX, time), (bodies[0].transform.position.x, tile.position.x, Time()));
        Assert.Equal(x, bodies[1].transform.position.x);

        // After unpausing, the speed of 2 set before the pause still holds: 0.5 s moves both
        // bodies 1 unit. The tile moves 0.5 units back and the timer runs again.
        pause.UnpauseGame();
        Thread.Sleep(20);
        EngineHost.Run(0.5f);
        Assert.False(pause.LineCreator.IsPaused || pause.LineCreator.IsButtonDown);
        Assert.All(bodies, b => Assert.Equal(x + 1, b.transform.position.x, 3));
        Assert.Equal(tileX - 0.5f, tile.position.x, 3);
        Assert.True(Time() > time);
    }

    [Fact]
    public void Checkpoint_TouchMarksIt_ResetBringsEverythingBackThere()
    {
        var player = Tagged("Player");
        var checkpoint = GameObject.FindGameObjectsWithTag("Checkpoint")[0];
        var big = Find<BigCollectibleUI>();
        var sound = AudioManager.GetAudioSource("sfx_checkpoint");
        // Three slots with one collected; the 0.2 s lets the pickup tween end, so the count is 1
        // at the touch.
        big.InitializeBigCollectUI(3);
        big.IncrementCount();
        EngineHost.Run(0.2f);

        // The first touch sets the animator flag, plays the sound and marks the first checkpoint
        // as passed. The second touch does not play the sound again.
        player.SendMessage("OnTriggerEnter2D", checkpoint.GetComponent<Collider2D>());
        Assert.True(checkpoint.GetComponent<Animator>().GetBool("CheckpointActive"));
        Assert.True(sound.isPlaying && ContinueUseTracker.GetInstance().PassedFirstCheckpoint);
        sound.Stop();
        player.SendMessage("OnTriggerEnter2D", checkpoint.GetComponent<Collider2D>());
        Assert.False(sound.isPlaying);

        // Two more pickups after the checkpoint, then the player, camera object, lines and panels
        // are all disturbed.
        big.IncrementCount();
        EngineHost.Run(0.2f);
        big.IncrementCount();
        EngineHost.Run(0.2f);
        player.GetComponent<Collider2D>().enabled = false;
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(3, -2);
        player.transform.rotation = Quaternion.Euler(0, 0, 90);
        Tagged("CameraFollowObject").transform.position = new Vector3(35, 4, 0);
        new GameObject("Line").tag = "Line";
        Find<PanelSwitch>().OpenLevelContinuePanel();

        // After one frame the reset has put the player at (20, 2.5) with no speed or rotation and
        // its collider on. It has also moved the camera object to (20, 4) and restored the count
        // of 1 from the touch, removed the line, closed the continue panel and restarted the world
        // theme.
        player.GetComponent<CheckpointManager>().ResetToCheckpoint();
        EngineHost.Step();
        Assert.Equal((20f, 2.5f), (player.transform.position.x, player.transform.position.y));
        Assert.Equal((0f, 0f, 0f), (player.GetComponent<Rigidbody2D>().velocity.x, player.GetComponent<Rigidbody2D>().velocity.y, player.transform.rotation.eulerAngles.z));
        Assert.True(player.GetComponent<Collider2D>().enabled);
        Assert.Equal((20f, 4f), (Tagged("CameraFollowObject").transform.position.x, Tagged("CameraFollowObject").transform.position.y));
        Assert.Equal(1, big.GetCount());
        Assert.Null(Tagged("Line"));
        Assert.Null(Tagged("LevelContinuePanel"));
        Assert.True(AudioManager.GetAudioSource("mx_trk_ful_World1theme_01").isPlaying);

        // Leaving the level clears the passed-checkpoint flag.
        Load("LevelSelect");
        Assert.False(ContinueUseTracker.GetInstance().PassedFirstCheckpoint);
    }

    [Fact]
    public void BigCollectibles_PickupTweensTheSlotAndCountsWhenItEnds()
    {
        var big = Find<BigCollectibleUI>();
        big.InitializeBigCollectUI(3);
        var slots = big.GetComponentsInChildren<Image>();
        Assert.Equal(new[] { "Uncollected", "Uncollected", "Uncollected" }, slots.Select(s => s.sprite.name));

        // The sprite changes at once and the slot's scale tweens. The count stays 0 at 0.05 s and
        // becomes 1 by 0.12 s. By 0.32 s the scale has settled at 0.4.
        big.IncrementCount();
        Assert.Equal("Collected", slots[0].sprite.name);
        EngineHost.Run(0.05f);
        Assert.InRange(slots[0].transform.localScale.x, 0.51f, 0.99f);
        Assert.Equal(0, big.GetCount());
        EngineHost.Run(0.07f);
        Assert.Equal(1, big.GetCount());
        EngineHost.Run(0.2f);
        Assert.Equal(0.4f, slots[0].transform.localScale.x, 4);

        // A count of 2 of 3 shows two white slots and one gray. The saved count comes back after
        // being set to 0.
        big.SetCount(2);
        Assert.Equal(new[] { Color.white, Color.white, Color.gray }, slots.Select(s => s.color));
        big.SaveCountAtCheckpoint();
        big.SetCount(0);
        big.RestoreCheckpointCount();
        Assert.Equal(2, big.GetCount());
    }

    [Fact]
    public void ProgressBar_MapsTheWayToTheGoalOntoTheBar_AndStopsPastIt()
    {
        var bar = Find<ProgressBar>();
        // A player at x 25 and one at x 150 both put the head at x 50.
        bar.Player.transform.position = new Vector3(25, 0, 0);
        EngineHost.Step();
        Assert.Equal(50, bar.BipHead.transform.position.x, 3);
        bar.Player.transform.position = new Vector3(150, 0, 0);
        EngineHost.Step();
        Assert.Equal(50, bar.BipHead.transform.position.x, 3);
    }

    [Fact]
    public void CameraFollows_WallHitShakesItAndLeavesDebris()
    {
        var camera = Camera.main.transform;
        // With the player at x 10 and the follow object at (5, 7), the camera sits at (13, 7,
        // -10).
        Tagged("Player").transform.position = new Vector3(10, 0, 0);
        Tagged("CameraFollowObject").transform.position = new Vector3(5, 7, 0);
        EngineHost.Step();
        Assert.Equal((13f, 7f, -10f), (camera.position.x, camera.position.y, camera.position.z));

        var wall = Find<DestroyableWallPlayer>().gameObject;
        var prefab = wall.GetComponent<DestroyableWallPlayer>().BrokenWall;
        prefab.SetActive(false);
        // The checkpoint's collider leaves the wall standing. Only the player's collider breaks
        // it: the wall is hidden and a BrokenWall clone appears at (60, 2), while the prefab stays
        // inactive.
        wall.SendMessage("OnCollisionEnter2D", new Collision2D(GameObject.FindGameObjectWithTag("Checkpoint").GetComponent<Collider2D>()));
        Assert.True(wall.activeSelf);
        wall.SendMessage("OnCollisionEnter2D", new Collision2D(Tagged("Player").GetComponent<Collider2D>()));
        Assert.False(wall.activeSelf);
        var debris = GameObject.FindGameObjectsWithTag("Untagged").Single(g => g.name == "BrokenWall(Clone)");
        Assert.Equal((60f, 2f), (debris.transform.position.x, debris.transform.position.y));
        Assert.False(prefab.activeSelf);

        // On the next frame the shake moves the camera by up to 0.25 on each axis, and within 0.2
        // s it is back at (13, 7).
        EngineHost.Step();
        Assert.NotEqual(13f, camera.position.x);
        Assert.InRange(camera.position.x, 12.75f, 13.25f);
        Assert.InRange(camera.position.y, 6.75f, 7.25f);
        EngineHost.Run(0.2f);
        Assert.Equal((13f, 7f), (camera.position.x, camera.position.y));
    }

    [Fact]
    public void Backgrounds_CoverTheScreen_ScrollAndLeapfrog()
    {
        var group = Find<BackgroundController>().transform;
        // At the default screen size the group is scaled 8.89 and raised by (8.89 - 5) × 0.8,
        // about 3.11.
        Assert.Equal(8.89f, group.localScale.x, 2);
        Assert.Equal(8.89f, group.localScale.y, 2);
        Assert.Equal((8.89f - 5) * 0.8f, group.localPosition.y, 2);

        var tile = Find<BackgroundScroll>();
        float x = tile.transform.position.x;
        // The tile moves 1 unit left per second. Becoming invisible jumps it 40 units ahead and
        // gives it one of its sprites.
        EngineHost.Run(1);
        Assert.Equal(x - 1, tile.transform.position.x, 3);
        tile.gameObject.SendMessage("OnBecameInvisible");
        Assert.Equal(x - 1 + 40, tile.transform.position.x, 3);
        Assert.Contains(tile.Renderer.sprite, tile.Sprites);

        // At a portrait size of 1080 by 1920, after a reload, the scale is 5.
        EngineHost.SetScreenSize(1080, 1920);
        Load("Level01");
        Assert.Equal(5, Find<BackgroundController>().transform.localScale.x, 3);
    }
}
