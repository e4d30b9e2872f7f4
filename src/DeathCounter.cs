/// <summary>
/// Reads and sets up the saved death count of each level, by the level's scene name.
/// </summary>
public class DeathCounter
{
    private static DeathCounter instance;

    public static DeathCounter GetInstance()
    {
        if (instance == null)
            instance = new DeathCounter();

        return instance;
    }

    /// <summary>
    /// Stores 0 for a level that the save has no entry for yet.
    /// </summary>
    public void InitializeDeaths(string levelName)
    {
        SaveState state = SaveManager.GetInstance().GetState();
        if (!state.GetDeaths().ContainsKey(levelName))
            state.SetDeath(levelName, 0);
    }

    public int GetDeaths(string levelName)
    {
        return (int)SaveManager.GetInstance().GetState().GetDeaths()[levelName];
    }
}
