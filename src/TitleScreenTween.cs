/*
 * Starts two endless DOTween rotations for the title screen.
 */
using UnityEngine;
using DG.Tweening;

public class TitleScreenTween : MonoBehaviour {
    public Transform bipTransform;
    public Vector3 bipEndRotation;

    public Transform windmillTransform;
    public Vector3 windmillEndRotation;
    // Use this for initialization
    void Start () {
        // Yoyo makes the rotation swing back and forth to bipEndRotation, with eased turns at each
        // end.
        bipTransform.DORotate(bipEndRotation, 3, RotateMode.Fast).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
        // FastBeyond360 allows turns past 360 degrees. Together with Restart and Linear, it keeps
        // the windmill spinning without stopping.
        windmillTransform.DORotate(windmillEndRotation, 3, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
        
    }
}
