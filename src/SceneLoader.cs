/*
 * Maps menu actions and level progression to Unity scene loads by scene name or build index. Most
 * methods load one fixed scene. GoToNextLevel works out the next scene from the active scene's
 * name. GoToLevelFromProgress reads the saved progress and either sends the player to the level
 * select or to a numbered level. Numbered levels go through the load screen: the level number is
 * stored in a static field on LoadAsync before that scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    private static Dictionary<string, int> AudioLengthByFileName;

    /// <summary>
    /// Polled every frame, so the Minus and Equals keys jump straight to Level11 and Level12 from
    /// any scene that has this component.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Minus))
        {
            SceneManager.LoadScene("Level11");
        }
        else if (Input.GetKeyDown(KeyCode.Equals))
        {
            SceneManager.LoadScene("Level12");
        }
    }

    public void GotoTitle()
    {
        SceneManager.LoadScene("TitleScreen");
    }

    public void GotoMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void GotoLevelSelect()
    {
        SceneManager.LoadScene("LevelSelect");
    }

    public void GotoInfiniteLevelSelect()
    {
        SceneManager.LoadScene("InfiniteLevelSelect");
    }

    public void GotoCredits()
    {
        SceneManager.LoadScene("Credits");
    }

    public void GotoEnd()
    {
        SceneManager.LoadScene("EndScreen");
    }

    public void GoToLevelNum(int levelNum)
    {
        // The number must be stored before the load screen opens, because that scene reads the
        // static field to know which level to load.
        LoadAsync.LevelToLoad = levelNum;
        SceneManager.LoadScene("LoadScreen");
    }

    public void GoToNextLevel()
    {
        Scene scene = SceneManager.GetActiveScene();
        string nextSceneName = string.Empty;

        // Each level maps to the one after it, and Level12 wraps back to Level01. Any scene not
        // listed here, such as a menu, goes to the level select.
        switch(scene.name)
        {
            case "Level01":
                nextSceneName = "Level02";
                break;
            case "Level02":
                nextSceneName = "Level03";
                break;
            case "Level03":
                nextSceneName = "Level04";
                break;
            case "Level04":
                nextSceneName = "Level05";
                break;
            case "Level05":
                nextSceneName = "Level06";
                break;
            case "Level06":
                nextSceneName = "Level07";
                break;
            case "Level07":
                nextSceneName = "Level08";
                break;
            case "Level08":
                nextSceneName = "Level09";
                break;
            case "Level09":
                nextSceneName = "Level10";
                break;
            case "Level10":
                nextSceneName = "Level11";
                break;
            case "Level11":
                nextSceneName = "Level12";
                break;
            case "Level12":
                nextSceneName = "Level01";
                break;
            default:
                nextSceneName = "LevelSelect";
                break;
        }
        SceneManager.LoadScene(nextSceneName);
    }

    public void GoToLevelFromProgress()
    {
        int levelToLoad = SaveManager.Instance.GetState().GetLevelReached();
        // Any progress value above 10 skips to the level select. For example, a value of 7 loads
        // level 7 through the load screen, and 11 opens LevelSelect.
        if (levelToLoad > 10)
        {
            SceneManager.LoadScene("LevelSelect");
        }
        else
        {
            GoToLevelNum(levelToLoad);
        }
    }

    public void GotoInfiniteLevel()
    {
        SceneManager.LoadScene("InfiniteLevel");
    }

    public void LoadCurrentScene()
    {
        // Reloads by build index rather than by name, which restarts the active scene from
        // scratch.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void LoadTestTerrainBreakPlayer()
    {
        SceneManager.LoadScene("Level01-BreakableTerrainPlayer");
    }

    public void LoadTestTerrainBreakLine()
    {
        SceneManager.LoadScene("Level01-BreakableTerrainLine");
    }
}
