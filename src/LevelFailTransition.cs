/*
 * Plays the level-failed animation each time the panel is enabled. The panel drops in from above,
 * the picture's max anchor slides back to its set place, and the caught text fades in and then
 * tilts while the buttons rise from below. Every tween uses SetUpdate(true), so it runs on
 * unscaled time and plays even at a time scale of zero.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LevelFailTransition : MonoBehaviour
{
    [SerializeField] private float dropTime = 1;
    [SerializeField] private Ease dropEase;

    [SerializeField] private RectTransform bipPic;
    [SerializeField] private float bipTime = 1;
    [SerializeField] private Ease bipEase;

    [SerializeField] private Text caughtText;
    [SerializeField] private float caughtTime = 1;
    [SerializeField] private Ease caughtEase;

    [SerializeField] private float caughtRot = -15;
    [SerializeField] private float caughtRotTime = 1;
    [SerializeField] private Ease caughtRotEase;

    [SerializeField] private RectTransform buttonRect;
    [SerializeField] private float buttonTime;
    [SerializeField] private Ease buttonEase;



    RectTransform rectTransform;
    Sequence failSequence;

    private void OnEnable()
    {
        failSequence = DOTween.Sequence();

        // Drop in the background
        rectTransform = GetComponent<RectTransform>();
        rectTransform.anchoredPosition = new Vector2(0, Screen.height);

        failSequence.Append(rectTransform.DOAnchorPos(Vector2.zero, dropTime).SetEase(dropEase).SetUpdate(true));


        // Slide Bip Pic up
        Vector2 bipAnchor = bipPic.anchorMax;
        // The anchor set in the editor is read first, then pushed to the top-right corner, and the
        // tween brings it back to the saved value.
        bipPic.anchorMax = new Vector2(1, 1);


        failSequence.Append(bipPic.DOAnchorMax(bipAnchor, bipTime).SetEase(bipEase).SetUpdate(true));


        // Flash and Rotate "Bip's Caught" text
        caughtText.rectTransform.rotation = Quaternion.identity;
        // Zero alpha makes the fade to white start from invisible, and resetting the rotation
        // undoes the tilt from any earlier showing.
        caughtText.color = new Color(1, 1, 1, 0f);

        failSequence.Append(caughtText.DOColor(Color.white, caughtTime).SetEase(caughtEase).SetUpdate(true));
        failSequence.Append(caughtText.rectTransform.DOLocalRotate(new Vector3(0, 0, caughtRot), caughtRotTime).SetEase(caughtRotEase).SetUpdate(true));


        // Slide Buttons Up
        buttonRect.anchoredPosition = new Vector2(0, -Screen.height);

        // Join runs the button slide alongside the last appended tween, the rotation, instead of
        // after it.
        failSequence.Join(buttonRect.DOAnchorPos(Vector2.zero, buttonTime).SetEase(buttonEase).SetUpdate(true));
    }

}
