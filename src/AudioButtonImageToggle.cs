/*
 * Shows a sound-on or sound-off sprite on a button, starting from the saved setting and flipping
 * it on each ToggleImage call; it changes only the picture, never the saved setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioButtonImageToggle : MonoBehaviour
{
    public Sprite SoundOnImage;
    public Sprite SoundOffImage;

    bool isSoundOn;

    private void Awake()
    {
        // The button's GameObject name picks the setting: "SFX" reads the effects flag, and any
        // other name reads the music flag.
        if (GetComponent<Button>().name == "SFX")
        {
            isSoundOn = SaveManager.GetInstance().State.GetSFXOn();
        }
        else
        {
            isSoundOn = SaveManager.GetInstance().State.GetMusicOn();
        }
        setImage();
    }

    public void ToggleImage() {
        isSoundOn = !isSoundOn;
        setImage();
    }

    private void setImage()
    {
        if (isSoundOn)
        {
            GetComponent<Image>().sprite = SoundOnImage;
        }
        else
        {
            GetComponent<Image>().sprite = SoundOffImage;
        }
    }
}
