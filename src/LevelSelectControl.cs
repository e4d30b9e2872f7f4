/*
 * Sets up level select from saved progress. Buttons for levels past the furthest one reached are
 * disabled, the lock icons of the rest are hidden, and each passed level's earned stars are filled
 * in. Button index i stands for level i + 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectControl : MonoBehaviour
{
    
    private const int LEVEL_START_OFFSET = 1;
    private const int LOCK_CHILD_INDEX = 1;
    private const int STAR_CHILD_INDEX = 2;

    [Tooltip("All level buttons in level select, except level 1. Ordered by increasing level number")]
    public Button[] levelButtons;
    [Tooltip("Reference to filled star sprite")]
    public Sprite FilledStar;

    void Start () {
        int lvlReached = SaveManager.GetInstance().GetState().GetLevelReached();
        for(int i = 0; i < levelButtons.Length; i++)
        {
            // Index 0 is level 1, which is always open because the level reached is at least 1.
            // Its lock child is never hidden, and its star holder sits at child 1 rather than 2.
            if(i != 0)
            {
                if(i + LEVEL_START_OFFSET > lvlReached)
                    levelButtons[i].interactable = false;
                else
                    levelButtons[i].transform.GetChild(LOCK_CHILD_INDEX).gameObject.SetActive(false);
            }
        }

        // Only levels before the one reached get stars. For example, with lvlReached 4, i runs
        // from 0 to 2, which covers levels 1 to 3.
        for(int i = 0; i < lvlReached - LEVEL_START_OFFSET; i++)
        {
            int numStars = SaveManager.GetInstance().GetState().GetStars(i + LEVEL_START_OFFSET);
            GameObject StarChild;
            if (i == 0)
                StarChild = levelButtons[i].transform.GetChild(LOCK_CHILD_INDEX).gameObject;
            else
                StarChild = levelButtons[i].transform.GetChild(STAR_CHILD_INDEX).gameObject;
            
            for(int j = 0; j < numStars; j++)
            {
                // The star holder's children are the star images in order, and the first numStars
                // of them get the filled sprite.
                GameObject StarImage = StarChild.transform.GetChild(j).gameObject;
                StarImage.GetComponent<Image>().sprite = FilledStar;
            }
        }
	}

}
