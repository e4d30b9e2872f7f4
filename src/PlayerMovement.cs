using UnityEngine;

/// <summary>
/// Sits on the player and on the camera target; stops and restarts their bodies for pause and
/// turns the colliders back on after a respawn.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    private Rigidbody2D body;
    private Vector2 velocityBeforeFreeze;

    void Awake()
    {
        body = GetComponent<Rigidbody2D>();
    }

    public void EnableColliders()
    {
        foreach (var collider in GetComponents<Collider2D>())
        {
            collider.enabled = true;
        }
    }

    /// <summary>
    /// Keeps the velocity the body had, so UnfreezeMovement can give it back.
    /// </summary>
    public void FreezeMovement()
    {
        velocityBeforeFreeze = body.velocity;
        body.velocity = Vector2.zero;
        body.simulated = false;
    }

    public void UnfreezeMovement()
    {
        body.simulated = true;
        body.velocity = velocityBeforeFreeze;
    }
}
