using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BigCollectibleUI : MonoBehaviour
{
    private int count;
    private int pendingCount;
    private int countAtCheckpoint;

    // actual number of big collectibles
    private int MaxCount;
    private Image[] images;

    [SerializeField] private Sprite collectedImage;
    [SerializeField] private Sprite uncollectedImage;


    //Activates the correct amount of collectibles in the UI based on the level that you are in
    public void InitializeBigCollectUI(int maxBigCount)
    {
        MaxCount = maxBigCount;
        images = new Image[MaxCount];
        for (int i = 0; i < MaxCount; i++)
        {
            var newImage = transform.GetChild(i).gameObject;
            newImage.SetActive(true);
            newImage.GetComponent<Image>().sprite = uncollectedImage;
            images[i] = newImage.GetComponent<Image>();
        }
    }

    /// <summary>
    /// The count rises only when the scale tween finishes; pickups still tweening are counted
    /// apart, so two pickups within 0.1 seconds use the next slots.
    /// </summary>
    public void IncrementCount()
    {
        images[count + pendingCount].transform.DOScale(new Vector3(0.5f, 0.5f, 1f), 0.1f).OnComplete(OnTweenFinish);
        images[count + pendingCount].sprite = collectedImage;
        pendingCount++;
    }

    #region Tween Callback

    // Used for triggering a tween for the big collectible UI.
    private void OnTweenFinish()
    {
        images[count].transform.DOScale(new Vector3(0.4f, 0.4f, 1f), 0.1f);
        count++;
        pendingCount--;
    }

    #endregion

    #region Get and Set

    // Sets a checkpoint in the Big Collectible UI to return back to any count at any checkpoint
    public void SaveCountAtCheckpoint()
    {
        countAtCheckpoint = count;
    }

    // Used for restoring at the last set checkpoint.
    public void RestoreCheckpointCount()
    {
        SetCount(countAtCheckpoint);
    }

    //used for setting the number of big collect images that have been collected
    public void SetCount(int newCount)
    {
        count = newCount;
        for (int i = 0; i < MaxCount; i++)
        {
            if (i < count)
            {
                images[i].color = Color.white;
            } else
            {
                images[i].color = Color.gray;
            }

        }
    }

    public int GetCount()
    {
        return count;
    }

    #endregion

   
}
