/*
 * Fills each leaderboard text with its rank and the saved high score at the same index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class InfiniteScoreLoad : MonoBehaviour
{
    [SerializeField] private List<Text> leaderboard;

    private List<int> highscores;


    // Use this for initialization
    void Start()
    {
        highscores = SaveManager.GetInstance().GetState().GetHighscore();

        for(int i = 0; i < leaderboard.Count; i++)
        {
            // Needs at least as many saved scores as text fields; the default list holds three.
            leaderboard[i].text = "#" + (i + 1) + " " + highscores[i];
        }
    }
}
