/*
 * Shows the death count for the active scene, keyed by the scene's name, first making sure the
 * counter holds an entry for that level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class DeathCounterUI : MonoBehaviour
{
	void Start ()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        string levelName = currentScene.name;
        DeathCounter.GetInstance().InitializeDeaths(levelName);
        GetComponent<Text>().text = "Deaths: " + DeathCounter.GetInstance().GetDeaths(levelName);

	}
}
