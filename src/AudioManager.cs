/*
 * Keeps one persistent audio player that makes an AudioSource for every clip under Resources
 * Audio/mx and Audio/sfx and plays each by clip name. The first instance survives scene loads,
 * applies the saved mute states to the mixer and starts the menu theme; later copies destroy
 * themselves. Names decide routing: "mx" marks music, which is looked up in the music array and
 * faded, and "stg" marks a stinger that plays once. On each later scene load the track is picked
 * from the scene name, and PlayMusic fades out whichever other looping track is playing.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour {

	public AudioMixer AudioMixer;
	public AudioMixerGroup SFXMixerGroup;
	public AudioMixerGroup MusicMixerGroup;
	public string CurrentMusic;

	private const string MIXER_PARAM_MUSIC_VOLUME = "MusicVolume";
	private const string MIXER_PARAM_SFX_VOLUME = "SFXVolume";
	private const string MIXER_PARAM_LOWPASS_CUTOFF_FREQUENCY = "LowpassCutoffFreq";

	private static AudioManager instance;
	private Sound[] allSFX;
	private Sound[] allMusic;
	/// <summary>
	/// Seconds for a full fade, which Sound spreads over steps of fadeTime/100.
	/// </summary>
	private const float FADE_TIME = 0.5f;
	/// <summary>
	/// A 2500 Hz cutoff muffles the music, while 22000 Hz lies at the edge of hearing and leaves it
	/// unfiltered.
	/// </summary>
	private const float LOWPASS_CUTOFF_FREQUENCY = 2500f;
	private const float NOFILTER_FREQUENCY = 22000f;

	void Start()
	{
		if (instance == null)
        {
			DontDestroyOnLoad(transform.gameObject);
			instance = this;

			AudioClip[] audioMusicClips = Resources.LoadAll<AudioClip>("Audio/mx");
			AudioClip[] audioSfxClips = Resources.LoadAll<AudioClip>("Audio/sfx");

			allMusic = new Sound[audioMusicClips.Length];
			allSFX = new Sound[audioSfxClips.Length];

			AddAudioSources("mx", allMusic, audioMusicClips);
			AddAudioSources("sfx", allSFX, audioSfxClips);

			AudioMixer.SetFloat(MIXER_PARAM_MUSIC_VOLUME,
				VolumeByState(SaveManager.GetInstance().State.GetMusicOn()));

			AudioMixer.SetFloat(MIXER_PARAM_SFX_VOLUME,
				VolumeByState(SaveManager.GetInstance().State.GetSFXOn()));

			CurrentMusic = "mx_ui_main_theme_song_01";
			Play(CurrentMusic);

		}
        else if (instance != this)
        {
			Destroy(gameObject);
			// Only the kept instance subscribes, so no handler runs on a destroyed copy.
			return;
		}
		// The callback fires for later loads only; the music for the scene this Start ran in was
		// started above.
		SceneManager.sceneLoaded += OnLoadCallback;
	}

	public static AudioManager GetInstance()
    {
		return instance;
	}

	private void OnLoadCallback(Scene scene, LoadSceneMode sceneMode)
    {
		var sceneName = scene.name;

		// Menu names are checked first because "LevelSelect" also contains "Level". Other scenes
		// containing "Level" get the world theme, and any other scene keeps the previous
		// CurrentMusic.
		if (sceneName == "TitleScreen" || sceneName == "MainMenu" || sceneName == "LevelSelect" || sceneName == "Credits" || sceneName == "InfiniteLevelSelect")
        {
			CurrentMusic = "mx_ui_main_theme_song_01";
		}
        else if (sceneName.Contains("Level"))
        {
			CurrentMusic = "mx_trk_ful_World1theme_01";
        }
		
		// Asking for a track that is playing and not fading out does nothing, so reloading a level
		// keeps its music going.
		PlayMusic(CurrentMusic);
    }

    public void Stop(string name)
    {
        if (name.Contains("stg") || name.Contains("sfx"))
        {
			GetAudioSource(name).Stop();
        }
        else
        {
			FadeOutSound(name, FADE_TIME);
		}
    }

    public void Play(string name)
    {
        if (name.Contains("mx"))
        {
			PlayMusic(name);
		}
        else
        {
			GetAudioSource(name).Play();
        }
	}

	private void PlayMusic(string name)
    {
		var musicSource = GetAudioSource(name);
		var sound = getSoundByName(name);
        // A track starts only when it is silent or fading out; a fade-out cut short by FadeInSound
        // rises again from its current volume.
        if (!musicSource.isPlaying || sound.IsFadingOut)
        {
            if (name.Contains("stg"))
            {
                musicSource.time = 0; // start stinger from the beggining
                musicSource.Play();
            }
            else
            {
                FadeInSound(name, FADE_TIME);
            }

            // Every other playing looping track then fades out, so the new one replaces it;
            // stingers are left to finish.
            foreach (Sound s in allMusic)
            {
                if (s.Name != name
                    && s.Source.isPlaying
                    && !s.Name.Contains("stg"))
                {
                    FadeOutSound(s.Name, FADE_TIME);
                }
            }
        }
	}

	public void PlaySFXIncreasingPitch(string sfxName, float lastPlayed)
    {
		var sfxSource = GetAudioSource(sfxName);
		// lastPlayed is a Time.time stamp. A call within one second of it raises the pitch by
		// 0.02, so three quick calls from pitch 1 give 1.02, 1.04 and 1.06, while a longer gap
		// resets the pitch to 1.
		if (Time.time - lastPlayed < 1f)
        {
			sfxSource.pitch += 0.02f;
		}
        else
        {
			sfxSource.pitch = 1f;
		}
		sfxSource.Play();
	}

	public void LowpassMusic()
    {
		AudioMixer.
			SetFloat(MIXER_PARAM_LOWPASS_CUTOFF_FREQUENCY, LOWPASS_CUTOFF_FREQUENCY);
	}

	public void UnLowpassMusic()
    {
		AudioMixer.
			SetFloat(MIXER_PARAM_LOWPASS_CUTOFF_FREQUENCY, NOFILTER_FREQUENCY);
	}

	public void ToggleMuteMusic()
    {
		var musicOn = !SaveManager.GetInstance().State.GetMusicOn();
		AudioMixer.SetFloat(MIXER_PARAM_MUSIC_VOLUME, VolumeByState(musicOn));
		SaveManager.GetInstance().State.SetMusicOn(musicOn);
	}

	public void ToggleMuteSFX()
    {
		var sfxOn = !SaveManager.GetInstance().State.GetSFXOn();
		AudioMixer.SetFloat(MIXER_PARAM_SFX_VOLUME, VolumeByState(sfxOn));
		SaveManager.GetInstance().State.SetSFXOn(sfxOn);
	}

	public static AudioSource GetAudioSource(string soundName)
    {
		var sound = getSoundByName(soundName);
		if (sound == null)
        {
            Debug.LogWarning("<color=magenta>AudioManager could not find sound named: " + soundName + "</color>");
			return null;
		}
		return sound.Source;
	}
	#region private methods
	private void AddAudioSources(string type, Sound[] sounds, AudioClip[] audioClips)
    {
		for (var i = 0; i < sounds.Length; ++i)
        {
			var audioClip = audioClips[i];

			var item = sounds[i] = new Sound
			{
				Name = audioClip.name,
				Clip = audioClip,
				Volume = 1f,
				Pitch = 1f,
			};

			item.Source = gameObject.AddComponent<AudioSource>();
			item.Source.clip = item.Clip;
			item.Source.volume = item.Volume;
			item.Source.pitch = item.Pitch;
			// Only non-stinger music loops. Music goes to MusicMixerGroup and everything else to
			// SFXMixerGroup.
			item.Source.loop = type == "mx" && !item.Name.Contains("stg");
			item.Source.outputAudioMixerGroup = type == "mx" ? 
				MusicMixerGroup : SFXMixerGroup;
		}
	}

	/// <summary>
	/// The array is chosen by whether the name contains "mx". A match needs the exact clip name;
	/// otherwise the result is null.
	/// </summary>
	private static Sound getSoundByName(string name)
    {
        Sound sound;
        if (name.Contains("mx"))
        {
			sound = Array.Find(GetInstance().allMusic, s => s.Name == name);
        }
        else
        {
			sound = Array.Find(GetInstance().allSFX, s => s.Name == name);
        }
		return sound;
	}

	private float VolumeByState(bool soundOnState)
    {
		// 0 dB leaves the group unchanged and -80 dB, the mixer's floor, silences it.
		const float VOLUME_ON = 0f;
        const float VOLUME_OFF = -80f;

        return soundOnState ? VOLUME_ON : VOLUME_OFF;
	}

	private void FadeInSound(string soundName, float fadeTime)
    {
		var sound = getSoundByName(soundName);

        // The running fade is stopped and the source paused first, so two fades of one sound do
        // not fight over its volume.
        if (sound.Current != null)
        {
			StopCoroutine(sound.Current);
			sound.Source.Pause();
		}

		sound.Current = StartCoroutine(sound.FadeInCoroutine(fadeTime));
	}

	private void FadeOutSound(string soundName, float fadeTime)
    {
		var sound = getSoundByName(soundName);

		if (sound.Current != null)
        {
			StopCoroutine(sound.Current);
		}

		sound.Current = StartCoroutine(sound.FadeOutCoroutine(fadeTime));
	}
	#endregion
}
