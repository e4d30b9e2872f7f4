/*
 * Moves the player icon along the progress bar between the start and end marks in step with the
 * player's horizontal progress toward the goal. The full gap is measured once at Start, so the
 * icon shows what share of that first gap has been covered. Setting canUpdate to false holds the
 * icon still.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    [Tooltip("Reference to Start tick gameobject of progress bar")]
    public GameObject StartMark;
    [Tooltip("Reference to End tick gameobject of progress bar")]
    public GameObject EndMark;
    [Tooltip("Reference to player icon on progress bar")]
    public GameObject BipHead;
    [Tooltip("Reference to player")]
    public GameObject Player;
    [Tooltip("Reference to goal")]
    public GameObject Goal;
    [HideInInspector]
    public bool canUpdate;

    private float totalDistance;
    private float startXPos;
    private float endXPos;

    private void Start()
    {
        startXPos = StartMark.transform.position.x;
        endXPos = EndMark.transform.position.x;

        totalDistance = Goal.transform.position.x - Player.transform.position.x; 

        canUpdate = true;
    }

    private void Update()
    {
        if(canUpdate)
        {
            // Once the player reaches or passes the goal's x, the icon stops moving and stays
            // where it was last placed.
            if (Player.transform.position.x < Goal.transform.position.x)
            {
                // Suppose the goal is at 100 and the player starts at 20, so the total is 80. At x
                // 60 the gap is 40, so 40 is covered, the proportion is 0.5, and the icon sits
                // halfway between the marks.
                float currDistance = totalDistance - (Goal.transform.position.x - Player.transform.position.x);
                float distanceProportion = currDistance / totalDistance;
                BipHead.transform.position = new Vector2(startXPos + (distanceProportion * (endXPos - startXPos)), BipHead.transform.position.y);
            }
        }
    }
}
