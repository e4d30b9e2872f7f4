/*
 * Checks AudioManager and the audio UI scripts through scene loads and direct calls. The checks
 * cover which theme plays in each scene and how sources are routed to mixer groups. They also
 * cover the mixer values that mute and pause write, how saved mutes apply on a new start and how
 * the pitch climbs on quick repeats. The rest covers unknown sound names, the manager kept across
 * title screen visits and the sound buttons' images. Mixer values are read back through the
 * manager's exposed parameters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AudioTests : GameTest
{
    const string MainTheme = "mx_ui_main_theme_song_01", WorldTheme = "mx_trk_ful_World1theme_01";
    const string ButtonPress = "sfx_ui_mnu_ButtonPress_01";

    /// <summary>
    /// Reads an exposed parameter of the manager's mixer by name.
    /// </summary>
    static float Mixer(string name)
    {
        AudioManager.GetInstance().AudioMixer.GetFloat(name, out var value);
        return value;
    }

    [Fact]
    public void Music_MainThemeFadesIn_LevelsSwitchToTheWorldTheme()
    {
        Load("TitleScreen");
        var audio = AudioManager.GetInstance();
        var main = AudioManager.GetAudioSource(MainTheme);
        var world = AudioManager.GetAudioSource(WorldTheme);
        var effect = AudioManager.GetAudioSource("sfx_checkpoint");
        Assert.True(main.loop && world.loop && !effect.loop);
        Assert.Same(audio.MusicMixerGroup, main.outputAudioMixerGroup);
        Assert.Same(audio.SFXMixerGroup, effect.outputAudioMixerGroup);
        // 0 is full level; -80, used for mute further down, is the mixer's floor.
        Assert.Equal((0f, 0f), (Mixer("MusicVolume"), Mixer("SFXVolume")));
        // The main theme starts almost silent and reaches full volume within 2 s.
        Assert.True(main.isPlaying && main.volume < 0.1f);
        EngineHost.Run(2);
        Assert.Equal(1, main.volume);

        // In a level the world theme plays at full volume, and the main theme is stopped with its
        // volume left at 0.
        Load("Level04");
        EngineHost.Run(2);
        Assert.True(world.isPlaying && world.volume == 1);
        Assert.False(main.isPlaying);
        Assert.Equal(0, main.volume);

        // The load screen keeps the world theme; level select switches back to the main theme.
        Load("LoadScreen");
        EngineHost.Run(2);
        Assert.True(world.isPlaying && !main.isPlaying);

        Load("LevelSelect");
        EngineHost.Run(2);
        Assert.True(main.isPlaying && !world.isPlaying);
    }

    [Fact]
    public void Handler_PlaysButtonPress_MutesAndSaves_AndLowpassesOnPause()
    {
        Start("TitleScreen");
        var handler = Find<AudioUIHandler>();
        handler.ButtonPress();
        Assert.True(AudioManager.GetAudioSource(ButtonPress).isPlaying);

        // Each mute call flips its group: the first call writes -80 and saves it as off, and a
        // second call on music brings back 0 and saves it as on.
        handler.MuteAllMusic();
        handler.MuteAllSFX();
        Assert.Equal((-80f, -80f), (Mixer("MusicVolume"), Mixer("SFXVolume")));
        Assert.False(SaveManager.GetInstance().State.GetMusicOn() || SaveManager.GetInstance().State.GetSFXOn());
        handler.MuteAllMusic();
        Assert.Equal(0f, Mixer("MusicVolume"));
        Assert.True(SaveManager.GetInstance().State.GetMusicOn());

        handler.PauseButtonAudio();
        // Pausing lowers the lowpass cutoff to 2500 Hz, and unpausing lifts it to 22000 Hz.
        Assert.Equal(2500f, Mixer("LowpassCutoffFreq"));
        handler.UnpauseButtonAudio();
        Assert.Equal(22000f, Mixer("LowpassCutoffFreq"));
    }

    [Fact]
    public void SavedMutes_SetTheMixerAtStart()
    {
        Load("TitleScreen");
        SaveManager.GetInstance().State.SetMusicOn(false);
        // The mute reaches the next start only through the save: the game is quit, the engine
        // reset and the title loaded again, and music alone comes up at -80.
        Application.Quit();
        EngineHost.Reset();
        Load("TitleScreen");
        Assert.Equal((-80f, 0f), (Mixer("MusicVolume"), Mixer("SFXVolume")));
    }

    [Fact]
    public void QuickRepeats_RaisePitch_AfterASecondItResets()
    {
        Start("TitleScreen");
        var audio = AudioManager.GetInstance();
        var source = AudioManager.GetAudioSource(ButtonPress);
        // Two plays at the same time leave the pitch at 1.04. A play passed a time one second
        // behind Time.time sets it back to 1 and still plays.
        audio.PlaySFXIncreasingPitch(ButtonPress, Time.time);
        audio.PlaySFXIncreasingPitch(ButtonPress, Time.time);
        Assert.Equal(1.04f, source.pitch, 4);
        audio.PlaySFXIncreasingPitch(ButtonPress, Time.time - 1);
        Assert.Equal(1f, source.pitch);
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void UnknownSound_Warns_AndGivesNoSource()
    {
        Start("TitleScreen");
        AudioSource source = null;
        // An unknown name writes a warning to the console and gives null.
        Assert.Contains("could not find sound named: sfx_missing", Log(() => source = AudioManager.GetAudioSource("sfx_missing")));
        Assert.Null(source);
    }

    [Fact]
    public void SecondAudioManager_OnReturnToTitle_RemovesItself()
    {
        Start("TitleScreen");
        var first = AudioManager.GetInstance();
        // After a second visit to the title screen the first manager is still the instance, and
        // its theme plays. With the first one hidden, Find sees no manager, so the one that scene
        // brought in again is gone.
        Load("MainMenu");
        Load("TitleScreen");
        EngineHost.Run(2);
        Assert.Same(first, AudioManager.GetInstance());
        Assert.True(AudioManager.GetAudioSource(MainTheme).isPlaying);
        first.gameObject.SetActive(false);
        Assert.Null(Find<AudioManager>());
    }

    [Fact]
    public void SoundButtons_ShowTheirSavedSetting_AndToggleFlipsTheImage()
    {
        Load("TitleScreen");
        // The setting is changed after the first load and is applied by loading the title screen
        // again.
        SaveManager.GetInstance().State.SetSFXOn(false);
        Load("TitleScreen");
        // The buttons are reached through the parent of whichever toggle Find returns.
        var toggles = Find<AudioButtonImageToggle>().transform.parent.GetComponentsInChildren<AudioButtonImageToggle>();
        var music = toggles.Single(t => t.name == "Music");
        var sfx = toggles.Single(t => t.name == "SFX");
        // Music is on and shows its on image; SFX was saved as off and shows its off image until
        // ToggleImage swaps it.
        Assert.Same(music.SoundOnImage, music.GetComponent<Image>().sprite);
        Assert.Same(sfx.SoundOffImage, sfx.GetComponent<Image>().sprite);

        sfx.ToggleImage();
        Assert.Same(sfx.SoundOnImage, sfx.GetComponent<Image>().sprite);
    }
}
