/*
 * Moves a background tile along x every physics step. Whenever no camera sees it, it gets a random
 * sprite and jumps by twice the gap to its matching tile, so the two tiles keep leapfrogging.
 */
using UnityEngine;

public class BackgroundScroll : MonoBehaviour
{
    public SpriteRenderer Renderer;

    public GameObject MatchingBackground;

    public float ScrollSpeed;

    public Sprite[] Sprites;

    private float moveDistance;

    [field: SerializeField]
    public bool allowedToScroll { get; set; }

    private void Start()
    {
        UpdateSprite();
        // The gap is measured once at start; twice this gap puts the tile past its partner.
        moveDistance = Mathf.Abs(MatchingBackground.transform.position.x - transform.position.x);
        allowedToScroll = true;
    }

    private void FixedUpdate()
    {
        if(allowedToScroll)
        {
            Vector2 pos = transform.position;
            pos.x += Time.deltaTime * ScrollSpeed;
            transform.position = pos;
        }
    }

    private void OnBecameInvisible()
    {
        UpdateSprite();
        Vector2 pos = transform.position;
        pos.x += 2 * moveDistance;
        transform.position = pos;
    }

    private void UpdateSprite()
    {
        var index = Random.Range(0, Sprites.Length);
        Renderer.sprite = Sprites[index];
    }
}
