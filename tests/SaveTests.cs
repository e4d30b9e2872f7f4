/*
 * Checks SaveManager persistence. A manager created with no save file starts from defaults,
 * Application.Quit writes the state, and after EngineHost.Reset a new manager reads back an equal
 * but distinct state. Reading a file of the wrong type, or saving unserializable data, throws
 * SerializationException. Star counts keep only the best value.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void DefaultsWithoutFile_ProgressComesBackAfterQuit()
    {
        var state = new GameObject("Save").AddComponent<SaveManager>().GetState();
        Assert.Equal(1, state.GetLevelReached());
        Assert.True(state.GetMusicOn() && state.GetSFXOn());
        Assert.Equal(new[] { 0, 0, 0 }, state.GetHighscore());
        Assert.False(state.hasConsented);

        state.SetStars(2, 3);
        state.SetDeath("Level02", 4);
        state.SetLevelReached(3);
        state.SetHighscore(40);
        state.SetMusicOn(false);
        state.SetSFXOn(false);
        state.hasConsented = true;
        // Quitting is the only save trigger in this test, so everything checked after Reset must
        // have been written here.
        Application.Quit();

        EngineHost.Reset();
        var loaded = new GameObject("Save").AddComponent<SaveManager>().GetState();
        Assert.NotSame(state, loaded);
        Assert.Equal(3, loaded.GetStars(2));
        Assert.Equal(4, loaded.GetDeaths()["Level02"]);
        Assert.Equal(3, loaded.GetLevelReached());
        // 40 inserted into the default 0, 0, 0 list gives 40, 0, 0.
        Assert.Equal(new[] { 40, 0, 0 }, loaded.GetHighscore());
        Assert.False(loaded.GetMusicOn() || loaded.GetSFXOn());
        Assert.True(loaded.hasConsented);
    }

    [Fact]
    public void SaveFileHoldingAnotherType_IsRefused()
    {
        var save = new GameObject("Save").AddComponent<SaveManager>();
        // Writes a serialized list of strings where the save file is expected, so Load meets an
        // unexpected type.
        using (var file = File.Create(Path.Combine(SaveFolder, "gameInfo.dat")))
            new BinaryFormatter().Serialize(file, new List<string> { "not a save" });

        Assert.Throws<SerializationException>(() => save.Load());
    }

    [Fact]
    public void SaveCutOffMidway_LeavesTheLastWholeSave()
    {
        var save = new GameObject("Save").AddComponent<SaveManager>();
        save.State.SetLevelReached(3);
        save.Save();
        // Puts a value into the deaths map that makes the second Save throw. Load must then still
        // return level 3 from the first save.
        save.State.GetDeaths()["Level03"] = save;
        Assert.Throws<SerializationException>(save.Save);

        save.Load();
        Assert.Equal(3, save.State.GetLevelReached());
    }

    [Fact]
    public void Stars_KeepOnlyTheBest_AndReadingAnUnknownLevelGivesZero()
    {
        var state = new SaveState();
        state.SetStars(1, 2);
        // A lower star count does not replace 2, and level 5, which was never set, reads as 0.
        state.SetStars(1, 1);
        Assert.Equal(2, state.GetStars(1));
        Assert.Equal(0, state.GetStars(5));
    }
}
