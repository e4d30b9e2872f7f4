using UnityEngine;

public class CameraMovement : MonoBehaviour 
{
    public Transform ObjectToFollowX;
    public Transform ObjectToFollowY;  // give X and Y in case we need them seperated
    
    public float XOffset;
    public float YOffset;

    void Update () 
    {
        // Y follows without YOffset; z -10 keeps the camera in front of the 2D scene.
        transform.position = new Vector3(   ObjectToFollowX.position.x + XOffset,
                                            ObjectToFollowY.position.y,
                                            -10);
    }
}
