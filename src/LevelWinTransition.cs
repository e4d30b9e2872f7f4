/*
 * Drops the level-complete panel into place from one screen height above each time it is enabled.
 * It runs on unscaled time, so it plays even at a time scale of zero.
 */
using UnityEngine;
using DG.Tweening;

public class LevelWinTransition : MonoBehaviour
{
    [SerializeField] private float dropTime = 1;
    [SerializeField] private Ease dropEase;

    [SerializeField] private RectTransform bipPic;
    [SerializeField] private float bipTime = 1;
    [SerializeField] private Ease bipEase;



    RectTransform winBackdrop;
    Sequence winSequence;


    private void OnEnable()
    {
        winSequence = DOTween.Sequence();

        // Drop in the background
        winBackdrop = GetComponent<RectTransform>();
        winBackdrop.anchoredPosition = new Vector2(0, Screen.height);

        winSequence.Append(winBackdrop.DOAnchorPos(Vector2.zero, dropTime).SetEase(dropEase).SetUpdate(true));
    }

}
