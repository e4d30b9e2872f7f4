/*
 * Drives the Animator's CheckpointActive bool: false at start, and true once CheckpointManager
 * reports that the player reached this checkpoint.
 */
using UnityEngine;

public class CheckpointAnimationController : MonoBehaviour
{
    private Animator checkpointAnimator;

    private void Start()
    {
        checkpointAnimator = this.GetComponent<Animator>();
        checkpointAnimator.SetBool("CheckpointActive", false);
    }

    public void SetActivatedCheckpoint()
    {
        checkpointAnimator.SetBool("CheckpointActive", true);
    }
}
