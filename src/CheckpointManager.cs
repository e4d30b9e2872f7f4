/*
 * Runs on the object that carries PlayerMovement and remembers the latest checkpoint trigger it
 * touched. ResetToCheckpoint puts the player, the camera target and the collectibles back at that
 * checkpoint. Touching a new checkpoint saves collectible counts, plays the animation and sound
 * and marks the first checkpoint as passed for ContinueUseTracker; disabling the component clears
 * that mark. A reset also destroys every object tagged "Line" and hides the continue panel.
 */
using UnityEngine;

public class CheckpointManager : MonoBehaviour
{
    [Tooltip("References to checkpoints in a level.")]
    public GameObject[] Checkpoints;

    [Tooltip("Reference to LevelContinuePanel in LevelPanels")]
    public GameObject LevelContinuePanel; 

    private CollectibleManager collectibleManager;
    private GameObject cameraTarget;
    private GameObject mostRecentCheckpoint;

    private void Start()
    {
        cameraTarget = GameObject.FindGameObjectWithTag("CameraFollowObject");
        collectibleManager = this.GetComponent<CollectibleManager>();
    }

    public void ResetToCheckpoint()
    {
        // CurrentMusic is requested before and after the reset; PlayMusic ignores the request
        // while that track is already playing.
        AudioManager.GetInstance().Play(AudioManager.GetInstance().CurrentMusic);
        resetPlayerAtCheckpoint();
        resetCameraAtCheckpoint();
        collectibleManager.ResetAllCollectibles();

        GameObject[] lines = GameObject.FindGameObjectsWithTag("Line");
        foreach (var line in lines)
        {
            Destroy(line);
        }

        LevelContinuePanel.SetActive(false);
        AudioManager.GetInstance().Play(AudioManager.GetInstance().CurrentMusic);
    }

    private void OnDisable()
    {
        ContinueUseTracker.GetInstance().PassedFirstCheckpoint = false;
    }

    // Grab the nearest checkpoint and set last collision point to it
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Checkpoint")
        {
            collectibleManager.SaveCountsAtCheckpoint();
            foreach (var checkpoint in Checkpoints)
            {
                // Checkpoints are matched by exact x position. Touching the current one again
                // returns before the animation and sound, though the collectible counts were
                // already saved above.
                if (collision.transform.position.x == checkpoint.transform.position.x)
                {
                    if (mostRecentCheckpoint == checkpoint)
                    {
                        return;
                    }
                    mostRecentCheckpoint = checkpoint;
                }
            }
            mostRecentCheckpoint.GetComponent<CheckpointAnimationController>().SetActivatedCheckpoint();
            AudioManager.GetInstance().Play("sfx_checkpoint");
            ContinueUseTracker.GetInstance().PassedFirstCheckpoint = true;
        }
    }

    private void resetPlayerAtCheckpoint()
    {
        // The player respawns 1.5 units above the checkpoint, upright, with all motion cleared.
        var height = 1.5f;
        transform.position = new Vector2(mostRecentCheckpoint.transform.position.x,
                                             mostRecentCheckpoint.transform.position.y + height);
        transform.rotation = Quaternion.Euler(0, 0, 0);
        GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
        GetComponent<Rigidbody2D>().angularVelocity = 0;
        // Since colliders are disabled when player dies, turn collider back on
        GetComponent<PlayerMovement>().EnableColliders();
    }

    private void resetCameraAtCheckpoint()
    {
        // Only x follows the checkpoint; the camera target keeps its y and z.
        var checkpointX = mostRecentCheckpoint.transform.position.x;
        cameraTarget.transform
            .position = new Vector3(checkpointX,
                                    cameraTarget.transform.position.y,
                                    cameraTarget.transform.position.z);
    }
}
