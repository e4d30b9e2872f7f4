/*
 * Holds what the game keeps between sessions: deaths per level, best stars per level, furthest
 * level reached, sound settings, three high scores and a consent flag. LoadInitial gives a new
 * game's defaults. The getters for the tables, the score list and the level reached fill in
 * defaults on null or zero, so a state that never ran LoadInitial still answers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SaveState
{
    Hashtable deathSaves;
    Hashtable levelStars;
    int levelReached;
    bool isMusicOn;
    bool isSFXOn;
    List<int> highscores;
    public bool hasConsented;

    //default values for save state if it doesn't exist
    public void LoadInitial()
    {
        deathSaves = new Hashtable();
        levelStars = new Hashtable();
        levelReached = 1;
        isMusicOn = true;
        isSFXOn = true;
        highscores = new List<int> { 0, 0, 0 };
    }

    #region Deaths

    //hash table of deaths for each level
    public Hashtable GetDeaths()
    {
        if (deathSaves == null)
            deathSaves = new Hashtable();

        return deathSaves;
    }

    public void SetDeath(string LevelName, int DeathCount)
    {
        // Overwrites any earlier count for the level. deathSaves must be non-null, which
        // LoadInitial or GetDeaths ensures.
        deathSaves[LevelName] = DeathCount;
    }
    #endregion

    #region LevelSelect

    public int GetLevelReached()
    {
        // Zero is the int default, so a state that never ran LoadInitial reports level 1 instead
        // of 0.
        if (levelReached == 0)
        {
            levelReached = 1;
        }

        return levelReached;
    }

    public void SetLevelReached(int Level)
    {
        levelReached = Level;
    }

    //Music and SFX settings
    public bool GetMusicOn()
    {
        return isMusicOn;
    }

    public void SetMusicOn(bool musicOn)
    {
        isMusicOn = musicOn;
    }

    public bool GetSFXOn()
    {
        return isSFXOn;
    }

    public void SetSFXOn(bool sfxOn)
    {
        isSFXOn = sfxOn;
    }

    public int GetStars(int Level)
    {
        if (levelStars == null)
            levelStars = new Hashtable();

        // Values are boxed ints keyed by the int level number. A level not seen yet is stored as
        // 0, and 0 is returned.
        if (levelStars.ContainsKey(Level))
        {
            return (int)levelStars[Level];
        }
        else
        {
            levelStars[Level] = 0;
            return 0;
        }
    }

    public void SetStars(int Level, int StarCount)
    {
        if (levelStars == null)
            levelStars = new Hashtable();

        if (levelStars.ContainsKey(Level))
        {
            // Only a better count is kept. With 2 stars saved, setting 1 leaves 2, while setting 3
            // stores 3.
            if (StarCount > (int)levelStars[Level])
            {
                levelStars[Level] = StarCount;
            }
        }
        else
        {
            levelStars[Level] = StarCount;
        }
    }
    #endregion

    #region Infinite Mode

    public List<int> GetHighscore()
    {
        if (highscores == null)
        {
            //default highscores. Will only be reached once
            highscores = new List<int>
            {
                0, 0, 0
            };
        }

        return highscores;
    }

    /// <summary>
    /// Keeps the list sorted high to low at a fixed length, and highscores must already be set by
    /// LoadInitial or GetHighscore.
    /// </summary>
    public void SetHighscore(int Score)
    {
        //insertion sort
        for(int i = 0; i < highscores.Count; ++i)
        {
            // When Score beats an entry, it takes that place, and the displaced value carries on
            // down to compare with the rest; whatever falls off the end is dropped. For example,
            // with 50, 30, 10 and a score of 40, the 40 replaces 30, the 30 replaces 10 and the 10
            // is dropped, giving 50, 40, 30.
            if(highscores[i] < Score)
            {
                int temp = highscores[i];
                highscores[i] = Score;
                Score = temp;
            }
        }
    }

    #endregion
}
