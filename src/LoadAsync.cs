/*
 * Loads the level scene numbered by the static LevelToLoad and shows the loading screen with a bar
 * that follows the load's progress. The load starts on the first Update after Awake, and only
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadAsync : MonoBehaviour
{
    [Tooltip("The level number to load")]
    public static int LevelToLoad;
    [Tooltip("Loading bar")]
    public Slider LoadingBar;
    [Tooltip("LoadingScreen object")]
    public GameObject LoadingScreen;
    
    AsyncOperation async;
    Scene loadingScene;
    bool go;

    public void Awake()
    {
        go = true;
    }

    void Update()
    {
        if (go)
        {
            loadingScene = SceneManager.GetActiveScene();
            StartCoroutine(LoadAsynchronously(LevelToLoad));
            go = false;
        }
    }

    IEnumerator LoadAsynchronously(int sceneIndex)
    {
        string levelID = sceneIndex.ToString();
        // Numbers below 10 get a leading zero, so 3 loads "Level03" and 12 loads "Level12".
        if(sceneIndex < 10)
        {
            levelID = sceneIndex.ToString("D2");
        }

        async = SceneManager.LoadSceneAsync("Level" + levelID);
        LoadingScreen.SetActive(true);

        while (!async.isDone)
        {
            // Each frame until the load is done, the bar takes the operation's progress fraction.
            LoadingBar.value = async.progress;
            yield return null;
        }
    }
}
