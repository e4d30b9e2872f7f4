/*
 * Runs the engine clock over the game's tweened screens and checks rotations, positions, anchors
 * and colours at chosen times. The title screen, the win panel and the fail panel are each checked
 * this way. It also checks what the Accordion component brings with it, and that a ColorImage
 * follows its picker until it is destroyed. Times below add up across successive EngineHost.Run
 * calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.UI.Extensions.ColorPicker;
using Xunit;

public class AnimationTests : GameTest
{
    [Fact]
    public void TitleScreen_BipSwingsBackAndForth_WindmillKeepsTurning()
    {
        Load("TitleScreen");
        var title = Find<TitleScreenTween>();
        // Read through eulerAngles, so angles come back in 0..360.
        float Bip() => title.bipTransform.rotation.eulerAngles.z;
        float Windmill() => title.windmillTransform.rotation.eulerAngles.z;

        // At 1.5 s the bip is at 5° and the windmill at 180°. At 2.25 s they are at 8.75° and 90°.
        // At 4.5 s both are back at 5° and 180°.
        EngineHost.Run(1.5f);
        Assert.Equal(5, Bip(), 0.3);
        Assert.Equal(180, Windmill(), 3.0);
        EngineHost.Run(0.75f);
        Assert.Equal(8.75, Bip(), 0.3);
        Assert.Equal(90, Windmill(), 3.0);
        EngineHost.Run(2.25f);
        Assert.Equal(5, Bip(), 0.3);
        Assert.Equal(180, Windmill(), 3.0);
    }

    [Fact]
    public void WinPanel_DropsFromAScreenHeight()
    {
        Start("Level01");
        Find<PanelSwitch>().OpenWinPanel();
        var backdrop = (RectTransform)Find<LevelWinTransition>().transform;
        // The backdrop starts one screen height up. At 0.5 s a quarter of that height is left, so
        // the drop is not linear, and by 1.05 s it rests at 0.
        Assert.Equal(Screen.height, backdrop.anchoredPosition.y);
        EngineHost.Run(0.5f);
        Assert.Equal(Screen.height * 0.25f, backdrop.anchoredPosition.y, 0);
        EngineHost.Run(0.55f);
        Assert.Equal(0, backdrop.anchoredPosition.y);
    }

    [Fact]
    public void FailPanel_PlaysItsSequenceInOrder_AndAgainWhenReopened()
    {
        Start("Level01");
        var panels = Find<PanelSwitch>();
        panels.OpenLosePanel();
        var fail = Find<LevelFailTransition>();
        var backdrop = (RectTransform)fail.transform;
        var picture = fail.GetComponentsInChildren<Image>()[0].rectTransform;
        var caught = fail.GetComponentsInChildren<Text>()[0];
        var buttons = (RectTransform)fail.transform.GetChild(2);
        Assert.Equal((1f, 1f), (picture.anchorMax.x, picture.anchorMax.y));

        // Running total 1.05 s: the backdrop has landed and the picture's anchorMax.x is still
        // about 1. By 2.05 s anchorMax.x is 0.5 and the text has just begun to fade in.
        EngineHost.Run(1.05f);
        Assert.Equal(0, backdrop.anchoredPosition.y);
        Assert.Equal(1, picture.anchorMax.x, 1);
        EngineHost.Run(1f);
        Assert.Equal(0.5f, picture.anchorMax.x);
        Assert.InRange(caught.color.a, 0.01f, 0.2f);
        // At 2.95 s the text is almost opaque, still unrotated, and the buttons wait one screen
        // height down. At 3.55 s the text is fully white, tilting and the buttons are rising. At
        // 4.1 s the text rests at 345° and the buttons at 0.
        EngineHost.Run(0.9f);
        Assert.InRange(caught.color.a, 0.9f, 0.999f);
        Assert.Equal(0, caught.rectTransform.rotation.eulerAngles.z);
        Assert.Equal(-Screen.height, buttons.anchoredPosition.y);
        EngineHost.Run(0.6f);
        Assert.Equal(Color.white, caught.color);
        Assert.InRange(caught.rectTransform.rotation.eulerAngles.z, 346, 359);
        Assert.InRange(buttons.anchoredPosition.y, -Screen.height + 1, -1);
        EngineHost.Run(0.55f);
        Assert.Equal(345, caught.rectTransform.rotation.eulerAngles.z, 3);
        Assert.Equal(0, buttons.anchoredPosition.y);

        // Going to the level panel and back restarts the sequence: the backdrop is up again and
        // the text's alpha is 0.
        panels.OpenLevelPanel();
        panels.OpenLosePanel();
        Assert.Equal(Screen.height, backdrop.anchoredPosition.y);
        Assert.Equal(0, caught.color.a);
    }

    [Fact]
    public void AccordionBringsItsParts_ColorImageFollowsThePicker()
    {
        // Adding an Accordion also adds a layout group, a size fitter and a toggle group. It
        // defaults to an instant transition of 0.3 s.
        var accordion = new GameObject("Accordion").AddComponent<Accordion>();
        Assert.NotNull(accordion.GetComponent<VerticalLayoutGroup>());
        Assert.NotNull(accordion.GetComponent<ContentSizeFitter>());
        Assert.NotNull(accordion.GetComponent<ToggleGroup>());
        Assert.Equal((Accordion.Transition.Instant, 0.3f), (accordion.transition, accordion.transitionDuration));

        var picker = new GameObject("Picker").AddComponent<ColorPickerControl>();
        var swatch = new GameObject("Swatch");
        // The swatch becomes active only after its picker is set, so the component has the picker
        // when it is enabled.
        swatch.SetActive(false);
        swatch.AddComponent<ColorImage>().picker = picker;
        swatch.SetActive(true);
        picker.CurrentColor = Color.gray;
        Assert.Equal(Color.gray, swatch.GetComponent<Image>().color);

        // The destroy takes effect on the next frame; after that, a colour change no longer
        // reaches the swatch's Image.
        Object.Destroy(swatch);
        EngineHost.Step();
        picker.CurrentColor = Color.white;
        Assert.Equal(Color.gray, swatch.GetComponent<Image>().color);
    }
}
