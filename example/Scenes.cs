// The host's part that the engine's scene files would play: one builder a scene that the game loads
// by name, creating only the objects that its scripts look up, tag or are wired to. Art is blank
// placeholder sprites; the fields set here are what the engine's inspector would hold.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each builder creates only what one scene needs; Install hands Build to EngineHost, and the
/// builder fills a scene by its name. Everything here is made with `Make`, `Child` or `new
/// GameObject`. It is linked up by setting fields directly.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The D2 format pads the number, so 1 gives "Level01" and 12 gives "Level12". These twelve
    /// names follow the eleven named scenes in BuildList, so Level01 is at index 11 and Level12 is
    /// at index 22.
    /// </summary>
    public static readonly string[] Levels = Enumerable.Range(1, 12).Select(n => "Level" + n.ToString("D2")).ToArray();

    /// <summary>The build list: TitleScreen is index 0, which the splash loads when it ends.</summary>
    public static readonly string[] BuildList = new[]
        {
            "TitleScreen", "MainMenu", "LevelSelect", "InfiniteLevelSelect", "Credits", "LoadScreen",
            "Level01-BreakableTerrainPlayer", "Level01-BreakableTerrainLine", "Splash", "EndScreen", "InfiniteLevel",
        }.Concat(Levels).ToArray();

    /// <summary>Hands the build list and the builders to the engine stand-in.</summary>
    public static void Install()
    {
        EngineHost.SetBuildList(BuildList);
        EngineHost.SetSceneBuilder(Build);
    }

    /// <summary>
    /// If no object of type T exists, the cast of null gives null, so callers such as Program must
    /// find the object in the current scene.
    /// </summary>
    public static T Find<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

    public static void Build(string scene)
    {
        // Any name without a case gets the shared Level layout. This covers every "LevelNN" and
        // both "Level01-BreakableTerrain" scenes.
        switch (scene)
        {
            case "Splash": Splash(); break;
            case "TitleScreen": TitleScreen(); break;
            case "MainMenu": MainMenu(); break;
            case "LevelSelect": LevelSelect(); break;
            case "InfiniteLevelSelect": InfiniteLevelSelect(); break;
            case "Credits": Credits(); break;
            case "LoadScreen": LoadScreen(); break;
            case "EndScreen": case "InfiniteLevel": break; // none of the scripts here live in them
            default: Level(); break;
        }
    }

    static void Splash()
    {
        // The logo is a separate root object, not a child of the splash screen.
        Make<SplashScreen>("SplashScreen").logo = Make<Image>("Logo");
    }

    static void TitleScreen()
    {
        Make<SaveManager>("SaveManager");
        var audio = Make<AudioManager>("AudioManager");
        audio.AudioMixer = new AudioMixer { name = "Mixer" };
        audio.MusicMixerGroup = new AudioMixerGroup { name = "Music" };
        audio.SFXMixerGroup = new AudioMixerGroup { name = "SFX" };
        audio.CurrentMusic = "";
        // The three trackers share one holder. A holder built on a later visit is destroyed whole
        // by AdWatchCountTracker's Awake, so its other two trackers go with it.
        var holder = new GameObject("Singleton Holder", typeof(LevelRestartTracker), typeof(AdWatchCountTracker), typeof(LevelTimer));
        holder.tag = "Singleton Holder";
        Make<DOTweenSetUp>("DOTween");
        var tween = Make<TitleScreenTween>("TitleScreenTween");
        tween.bipTransform = new GameObject("Bip").transform;
        tween.bipEndRotation = new Vector3(0, 0, 10);
        tween.windmillTransform = new GameObject("Windmill").transform;
        // Under RotateMode.Fast, Shortest(0, -360) gives 0 and the windmill would not turn. Only
        // FastBeyond360 uses -360 as given; Bip's 10 is reached either way.
        tween.windmillEndRotation = new Vector3(0, 0, -360);
        // Child adds a RectTransform by itself only for Graphic or Selectable types, so the plain
        // Canvas asks for one.
        var canvas = Child("Canvas", null, typeof(RectTransform));
        foreach (var name in new[] { "Music", "SFX" })
        {
            // Make appends T last, so this object gets RectTransform, Image, Button and
            // AudioButtonImageToggle in that order.
            var toggle = Make<AudioButtonImageToggle>(name, canvas.transform, typeof(Image), typeof(Button));
            toggle.SoundOnImage = Blank("SoundOn");
            toggle.SoundOffImage = Blank("SoundOff");
        }
        Make<SceneLoader>("SceneLoader");
        Make<AudioUIHandler>("AudioUIHandler");
    }

    static void MainMenu()
    {
        var consent = Make<ConsentWindow>("ConsentWindow");
        // Window starts inactive, so Program sees activeSelf true only after ConsentWindow's own
        // code turns it on.
        consent.Window = Child("Window", consent.transform, active: false);
        var panels = Make<PanelSwitch>("Panels");
        Child("MainMenu", panels.transform).tag = "MainMenuPanel";
        Child("Settings", panels.transform, active: false).tag = "SettingsPanel";
        Make<SceneLoader>("SceneLoader");
    }

    /// <summary>Twelve buttons: child 1 the lock, child 2 the stars; the first button's child 1 holds its stars.</summary>
    static void LevelSelect()
    {
        var control = Make<LevelSelectControl>("LevelSelect");
        control.FilledStar = Blank("FilledStar");
        // Range(1, 12) makes levelButtons[i] the button of level i + 1.
        control.levelButtons = Enumerable.Range(1, 12).Select(level =>
        {
            var button = Make<Button>("Level" + level, control.transform, typeof(Image));
            Child("Label", button.transform, typeof(Text));
            if (level > 1)
                Child("Lock", button.transform, typeof(Image));
            Stars(button.transform, true);
            return button;
        }).ToArray();
        Make<AnalyticsFunctions>("Analytics");
        Make<SceneLoader>("SceneLoader");
    }

    static void InfiniteLevelSelect()
    {
        var load = Make<InfiniteScoreLoad>("Leaderboard");
        // Set finds a private field by exact name. A renamed field makes GetField return null, so
        // the call throws. A value whose type does not fit the field makes SetValue throw.
        Set(load, "leaderboard", Enumerable.Range(1, 3).Select(i => Make<Text>("Score" + i, load.transform)).ToList());
    }

    static void Credits()
    {
        var loader = Make<SceneLoader>("SceneLoader");
        var prefabs = new GameObject("Prefabs");
        // Row templates sit under this inactive object, so they and their scripts stay inactive in
        // the scene.
        prefabs.SetActive(false);
        var credits = Make<Credits>("Credits", null, typeof(RectTransform), typeof(ScrollRect));
        // File.ReadAllText throws if Resources/Credits.txt is missing beside the program.
        credits.CreditsTextFile = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Credits.txt")));
        credits.CreditsRowPrefab = Row("CreditsRow", prefabs.transform, 60);
        credits.HeaderRowPrefab = Row("HeaderRow", prefabs.transform, 80);
        // CreditsScrollbar is the ScrollRect on the Credits object itself.
        var scroll = credits.CreditsScrollbar = credits.GetComponent<ScrollRect>();
        scroll.viewport = (RectTransform)Child("Viewport", credits.transform, typeof(RectTransform)).transform;
        scroll.viewport.sizeDelta = new Vector2(400, 200);
        var content = Child("Content", scroll.viewport, typeof(RectTransform), typeof(VerticalLayoutGroup), typeof(ContentSizeFitter));
        credits.ContentTransform = scroll.content = (RectTransform)content.transform;
        credits.OnCreditsFinish = new UnityEvent();
        // When the credits finish, the event returns to the main menu through this scene's loader.
        credits.OnCreditsFinish.AddListener(loader.GotoMainMenu);
    }

    static GameObject Row(string name, Transform parent, float height)
    {
        // Credit rows are 400 by 60 and header rows 400 by 80. The method returns the GameObject
        // because the prefab fields hold GameObjects.
        var row = Make<CreditsRow>(name, parent, typeof(RectTransform));
        ((RectTransform)row.transform).sizeDelta = new Vector2(400, height);
        row.NameText = Make<Text>("Name", row.transform);
        row.TitleText = Make<Text>("Title", row.transform);
        return row.gameObject;
    }

    static void LoadScreen()
    {
        var load = Make<LoadAsync>("LoadAsync");
        load.LoadingBar = Make<Slider>("LoadingBar", load.transform);
        // The loading screen starts hidden under LoadAsync.
        load.LoadingScreen = Child("LoadingScreen", load.transform, active: false);
    }

    /// <summary>
    /// One layout for every level: the player at x 0 with two checkpoints, a breakable wall and
    /// the goal at x 100 ahead; the level panels; the line creator, pause and the backgrounds.
    /// </summary>
    static void Level()
    {
        Make<AnalyticsFunctions>("Analytics");
        Make<SceneLoader>("SceneLoader");
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        // Rigidbody2D is listed in types, so Make adds it before PlayerMovement, whose Awake reads
        // it. The camera target gets no Collider2D, so EnableColliders finds none on it.
        var player = Make<PlayerMovement>("Player", null, typeof(Rigidbody2D), typeof(Collider2D));
        player.tag = "Player";
        var target = Make<PlayerMovement>("CameraTarget", null, typeof(Rigidbody2D));
        target.tag = "CameraFollowObject";
        var camera = Make<CameraMovement>("Main Camera", null, typeof(Camera), typeof(CameraShake));
        camera.tag = "MainCamera";
        // The camera follows the player for x, offset by 3, and the target for y.
        camera.ObjectToFollowX = player.transform;
        camera.ObjectToFollowY = target.transform;
        camera.XOffset = 3;
        // Checkpoints stand at x 20 and x 40 with y 1. Their order in the array, nearest first, is
        // the order CheckpointManager receives them.
        var checkpoints = new[] { 20, 40 }.Select(x =>
        {
            var checkpoint = Make<CheckpointAnimationController>("Checkpoint" + x, null, typeof(Animator), typeof(Collider2D));
            checkpoint.tag = "Checkpoint";
            checkpoint.transform.position = new Vector3(x, 1, 0);
            return checkpoint.gameObject;
        }).ToArray();
        var goal = new GameObject("Goal");
        goal.transform.position = new Vector3(100, 0, 0);

        var panels = Make<PanelSwitch>("LevelPanels", null, typeof(RectTransform));
        // Only the gameplay and persisting panels start active; the rest wait to be switched on.
        var gameplay = Panel("GameplayPanel", panels, true);
        Panel("PausePanel", panels, false);
        var win = Panel("LevelCompletedPanel", panels, false, typeof(LevelWinTransition), typeof(StarScoreUI));
        var score = win.GetComponent<StarScoreUI>();
        score.SmallCollected = Make<Text>("Small", win.transform);
        score.BigCollected = Make<Text>("Big", win.transform);
        score.Stars = Stars(win.transform, true);
        score.FilledStar = Blank("FilledStar");
        var fail = Panel("LevelFailedPanel", panels, false, typeof(LevelFailTransition)).GetComponent<LevelFailTransition>();
        Set(fail, "bipPic", Make<Image>("BipPic", fail.transform).rectTransform);
        Set(fail, "caughtText", Make<Text>("Caught", fail.transform));
        Set(fail, "buttonRect", Child("Buttons", fail.transform, typeof(RectTransform)).transform);
        // The value is boxed as a float, so buttonTime must be a float field.
        Set(fail, "buttonTime", 1f);
        Panel("MainMenuPanel", panels, false);
        Panel("SettingsPanel", panels, false);
        var continuePanel = Panel("LevelContinuePanel", panels, false);
        var persisting = Panel("PersistingLevelPanel", panels, true);
        // The three slots start hidden, and BigCollectibleUI sits on the Stars object itself.
        var big = Stars(persisting.transform, false).AddComponent<BigCollectibleUI>();
        Set(big, "collectedImage", Blank("Collected"));
        Set(big, "uncollectedImage", Blank("Uncollected"));
        var bar = Make<ProgressBar>("ProgressBar", persisting.transform);
        bar.StartMark = Child("StartMark", bar.transform);
        bar.EndMark = Child("EndMark", bar.transform);
        // StartMark stays at the origin and EndMark sits at x 200, while the goal is at x 100.
        bar.EndMark.transform.position = new Vector3(200, 0, 0);
        bar.BipHead = Child("BipHead", bar.transform);
        bar.Player = player.gameObject;
        bar.Goal = goal;
        Make<DeathCounterUI>("Deaths", persisting.transform, typeof(Text));

        // CollectibleManager and CheckpointManager go on the player so they share it with
        // PlayerMovement.
        player.gameObject.AddComponent<CollectibleManager>().BigCollectibleUI = big;
        var checkpointManager = player.gameObject.AddComponent<CheckpointManager>();
        checkpointManager.Checkpoints = checkpoints;
        checkpointManager.LevelContinuePanel = continuePanel;

        var pause = Make<Pause>("Pause");
        pause.LineCreator = Make<LineCreator>("LineCreator");
        pause.PlayerMove = player;
        pause.DummyMove = target;
        // The pause button sits in the gameplay panel, so it is hidden whenever that panel is
        // switched off.
        pause.PauseButton = Make<Button>("PauseButton", gameplay.transform, typeof(Image));
        var backgrounds = Make<BackgroundController>("Backgrounds").gameObject;
        pause.BGGroup = backgrounds;
        // Two tiles start 20 apart at x 0 and x 20, each scrolling at -1. Each names the other as
        // its MatchingBackground.
        var tiles = new[] { 0, 20 }.Select(x =>
        {
            var tile = Make<BackgroundScroll>("Background" + x, backgrounds.transform, typeof(SpriteRenderer));
            tile.transform.position = new Vector3(x, 0, 0);
            tile.Renderer = tile.GetComponent<SpriteRenderer>();
            tile.ScrollSpeed = -1;
            tile.Sprites = new[] { Blank("Hills"), Blank("Trees") };
            return tile;
        }).ToArray();
        tiles[0].MatchingBackground = tiles[1].gameObject;
        tiles[1].MatchingBackground = tiles[0].gameObject;

        var wall = Make<DestroyableWallPlayer>("BreakableWall", null, typeof(SpriteRenderer), typeof(Collider2D));
        wall.transform.position = new Vector3(60, 2, 0);
        // The broken wall is an inactive template under Prefabs; MainCamera takes the camera's
        // CameraShake component.
        wall.BrokenWall = Child("BrokenWall", prefabs.transform, typeof(SpriteRenderer));
        wall.MainCamera = camera.GetComponent<CameraShake>();
    }

    static GameObject Panel(string tag, Component panels, bool active, params Type[] types)
    {
        // The tag doubles as the object name. RectTransform comes first, then any extra components
        // in the order given.
        var panel = Child(tag, panels.transform, new[] { typeof(RectTransform) }.Concat(types).ToArray());
        panel.tag = tag;
        panel.SetActive(active);
        return panel;
    }

    /// <summary>Three star or slot images under one object, shown or hidden.</summary>
    static GameObject Stars(Transform parent, bool active)
    {
        // Each of the three Star images is a Graphic, so Child gives each one its own
        // RectTransform.
        var stars = Child("Stars", parent, typeof(RectTransform));
        for (int i = 0; i < 3; i++)
            Child("Star" + i, stars.transform, typeof(Image)).SetActive(active);
        return stars;
    }

    /// <summary>
    /// GetComponent&lt;T&gt; returns the component added last, after all listed types.
    /// </summary>
    static T Make<T>(string name, Transform parent = null, params Type[] types) where T : Component =>
        Child(name, parent, types.Append(typeof(T)).ToArray()).GetComponent<T>();

    static GameObject Child(string name, Transform parent, params Type[] types) => Child(name, parent, true, types);

    static GameObject Child(string name, Transform parent, bool active, params Type[] types)
    {
        // For example, Make<Text>("Name", row.transform) gives the types RectTransform then Text,
        // while Make<Pause> gives Pause alone.
        bool ui = types.Any(t => typeof(Graphic).IsAssignableFrom(t) || typeof(Selectable).IsAssignableFrom(t));
        var gameObject = new GameObject(name, ui ? types.Prepend(typeof(RectTransform)).ToArray() : types);
        // The parent is set before activation; a null parent leaves the object at the scene root.
        gameObject.transform.parent = parent;
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Blank sprites carry only a name, which is enough for scripts that swap or compare sprites.
    /// </summary>
    static Sprite Blank(string name) => new Sprite { name = name };

    /// <summary>Sets a private serialized field, as the inspector does.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
