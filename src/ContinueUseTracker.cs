/// <summary>
/// Session-wide record of whether the player has passed a checkpoint in the current level.
/// </summary>
public class ContinueUseTracker
{
    private static ContinueUseTracker instance;

    public bool PassedFirstCheckpoint;

    public static ContinueUseTracker GetInstance()
    {
        if (instance == null)
            instance = new ContinueUseTracker();

        return instance;
    }
}
