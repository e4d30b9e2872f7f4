using UnityEngine;
using UnityEngine.UI;

public class Pause : MonoBehaviour
{
    [Tooltip("Reference to the line creator")]
    public LineCreator LineCreator;
    [Tooltip("Reference to the player")]
    public PlayerMovement PlayerMove;
    [Tooltip("Reference to the camera target (dummy player)")]
    public PlayerMovement DummyMove;
    [Tooltip("Reference to the gameobject that holds all the background images")]
    public GameObject BGGroup;
    [Tooltip("Reference to the Pause button")]
    public Button PauseButton;

    private CameraMovement mainCamera;
    private Transform[] bgGroupTransforms;


    //Used for initializing all references and scripts for pause
    public void Start()
    {
        mainCamera = Camera.main.GetComponent<CameraMovement>();
        // Stores the background group's child transforms once, so backgrounds added later are not
        // paused.
        bgGroupTransforms = BGGroup.GetComponentsInChildren<Transform>();
    }

    /// <summary>
    ///  sets the boolean to pause the game elements in lineCreator script 
    /// </summary>
    public void PauseGame()
    {
        LineCreator.IsPaused = true;
        LevelTimer.Instance.Pause();
        PlayerMove.FreezeMovement();
        DummyMove.FreezeMovement();

        for(int i = 0; i < bgGroupTransforms.Length; i++)
        {
            if(bgGroupTransforms[i].GetComponent<BackgroundScroll>() != null)
            {
                bgGroupTransforms[i].GetComponent<BackgroundScroll>().allowedToScroll = false;
            }
        }
    }

    /// <summary>
    /// sets the boolean to un-pause the game elements in LineCreator script
    /// </summary>
    public void UnpauseGame()
    {
        LineCreator.IsPaused = false;
        // Clears the button down flag so the click on the pause button does not count as input
        // once the game resumes.
        LineCreator.IsButtonDown = false;
        LevelTimer.Instance.Resume();
        PlayerMove.UnfreezeMovement();
        DummyMove.UnfreezeMovement();

        for (int i = 0; i < bgGroupTransforms.Length; i++)
        {
            if (bgGroupTransforms[i].GetComponent<BackgroundScroll>() != null)
            {
                bgGroupTransforms[i].GetComponent<BackgroundScroll>().allowedToScroll = true;
            }
        }
    }

    /// <summary>
    /// Sets button down boolean in the line creator class to true after not being carried by the click of the button
    /// </summary>
    public void PauseButtonDown()
    {
        LineCreator.IsButtonDown = true;
    }
}
