/*
 * Writes the collectible counts to two text labels and marks the earned stars by swapping the
 * sprite on child images of the Stars object.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarScoreUI : MonoBehaviour {

    [Tooltip("Text to display how many small collectibles the player has collected")]
    public Text SmallCollected;
    [Tooltip("Text to display how many big collectibles the player has collected")]
    public Text BigCollected;
    [Tooltip("How many stars the player has earned")]
    public GameObject Stars;
    [Tooltip("Sprite for filled star")]
    public Sprite FilledStar;

    private const string DOTS = "............ ";
    public void ShowScore(int smallCollected, int totalSmall, int bigCollected, int totalBig, int starsEarned)
    {
        // For example, 3 out of 5 shows as the dots followed by "3 / 5".
        SmallCollected.text = DOTS + smallCollected.ToString() +  " / " + totalSmall;
        BigCollected.text = DOTS + bigCollected.ToString() + " / " + totalBig;

        DisplayStars(starsEarned);
    }

    public void DisplayStars(int starsEarned)
    {
        // Fills the first starsEarned children in order and never resets the others. Stars needs
        // at least starsEarned children, or GetChild fails.
        for (int i = 0; i < starsEarned; ++i)
        {
            GameObject star = Stars.transform.GetChild(i).gameObject;
            star.GetComponent<Image>().sprite = FilledStar;
        }
        
    }
}
