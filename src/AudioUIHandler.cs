/*
 * Exposes AudioManager operations as simple methods for UI events such as button clicks. Pause and
 * unpause play the click sound and switch the music low-pass filter on or off.
 */
using UnityEngine;

public class AudioUIHandler : MonoBehaviour
{
    public void PlaySound(string soundName)
    {
        AudioManager.GetInstance().Play(soundName);
    }
    public void MuteAllSFX()
    {
        AudioManager.GetInstance().ToggleMuteSFX();
    }

    public void MuteAllMusic()
    {
        AudioManager.GetInstance().ToggleMuteMusic();
    }
    
    public void LowpassMusicStart()
    {
        AudioManager.GetInstance().LowpassMusic();
    }

    public void LowpassMusicStop()
    {
        AudioManager.GetInstance().UnLowpassMusic();
    }
    public void ButtonPress()
    {
        // The name lacks "mx", so it plays from the sfx array.
        PlaySound("sfx_ui_mnu_ButtonPress_01");
    }

    public void PauseButtonAudio()
    {
        ButtonPress();
        LowpassMusicStart();
    }

    public void UnpauseButtonAudio()
    {
        ButtonPress();
        LowpassMusicStop();
    }

}
