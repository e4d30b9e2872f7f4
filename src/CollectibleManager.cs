using UnityEngine;

/// <summary>
/// Sits on the player; keeps the big collectible count at the last checkpoint and brings it back
/// when the player restarts there.
/// </summary>
public class CollectibleManager : MonoBehaviour
{
    [Tooltip("Reference to the big collectible display in the persisting level panel")]
    public BigCollectibleUI BigCollectibleUI;

    public void SaveCountsAtCheckpoint()
    {
        BigCollectibleUI.SaveCountAtCheckpoint();
    }

    public void ResetAllCollectibles()
    {
        BigCollectibleUI.RestoreCheckpointCount();
    }
}
