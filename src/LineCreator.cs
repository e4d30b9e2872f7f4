using UnityEngine;

/// <summary>
/// Holds the drawing state that Pause sets: whether the game is paused and whether the pause button
/// is being pressed.
/// </summary>
public class LineCreator : MonoBehaviour
{
    [HideInInspector]
    public bool IsPaused;
    [HideInInspector]
    public bool IsButtonDown;
}
