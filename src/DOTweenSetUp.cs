/*
 * Initializes DOTween when this component's object wakes.
 */
using UnityEngine;
using DG.Tweening;

public class DOTweenSetUp : MonoBehaviour
{
    void Awake()
    {
        DOTween.Init(true);
    }
}
