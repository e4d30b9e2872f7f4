// The start: does the host's part and runs the game from its splash scene, then goes on as a
// player would: main menu (allowing analytics if asked), level select and level 1, then quits.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Install();
SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene loaded: " + scene.name);
SceneManager.LoadScene("Splash");
RunUntil("TitleScreen", 10);

Scenes.Find<SceneLoader>().GotoMainMenu();
RunUntil("MainMenu", 1);
var consent = Scenes.Find<ConsentWindow>();
if (consent.Window.activeSelf)
{
    Console.WriteLine("Consent window open: Allow");
    consent.OnAllow();
}

Scenes.Find<SceneLoader>().GotoLevelSelect();
RunUntil("LevelSelect", 1);
Scenes.Find<SceneLoader>().GoToLevelNum(1);
RunUntil("Level01", 3);

Application.Quit();
var saveFile = Path.Combine(Application.persistentDataPath, "gameInfo.dat");
Console.WriteLine("Progress saved to " + saveFile + (File.Exists(saveFile) ? "" : " (missing)"));

// Steps frames of 1/60 s until the scene is up, then plays on in it for the given seconds.
static void RunUntil(string scene, float seconds)
{
    for (int frame = 0; SceneManager.GetActiveScene().name != scene; frame++)
    {
        if (frame > 6000)
            throw new TimeoutException(scene + " did not load");
        EngineHost.Step();
    }
    EngineHost.Run(seconds);
    var playing = new[] { "mx_ui_main_theme_song_01", "mx_trk_ful_World1theme_01" }
        .Where(name => AudioManager.GetAudioSource(name).isPlaying);
    Console.WriteLine("Music playing: " + string.Join(", ", playing));
}
