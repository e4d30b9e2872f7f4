using UnityEngine;

public class DestroyableWallPlayer : MonoBehaviour {

    public GameObject BrokenWall;
    public CameraShake MainCamera;

    private SpriteRenderer spriteRenderer;

    private void Awake() {
        spriteRenderer = this.GetComponent<SpriteRenderer>();
    }

    private void OnCollisionEnter2D(Collision2D collision) {

        Collider2D collider = collision.collider;

        if (collider.tag == "Player") {
            MainCamera.Shake(0.15f, 0.25f);
            // Debris copies this wall's position and rotation to appear where it stood; the copy is
            // activated, not the original, which may be an inactive object or a prefab.
            Instantiate(BrokenWall, transform.position, transform.rotation).SetActive(true);
            // Deactivating hides the wall and ends its collisions, so no further debris spawns
            // from it.
            gameObject.SetActive(false);
        }
    }

}
