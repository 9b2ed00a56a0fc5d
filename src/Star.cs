/*
 * A pickup that, once the player touches it, flies toward the player and, on reaching it, adds a
 * star to the level's count.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
    [SerializeField]
    private GameObject explosion;

    private Transform target;

    private void Update() {
        if (target != null)
            MoveToTarget();
    }


    private void OnTriggerEnter2D(Collider2D collision) {
            if (collision.gameObject.tag == "Player")
                target = collision.transform;
    }

    private void MoveToTarget()
    {
            // Covers 35% of the remaining gap each frame, so from 4 units away a still player is
            // reached in 5 frames.
            transform.position = Vector2.Lerp(transform.position, target.position, 0.35f);
            if (Vector2.Distance(transform.position, target.position) < 0.5f)
            {
                FindObjectOfType<SoundPlayer>().PlaySound("star");
                GameManager.instance.stars++;
                Instantiate(explosion, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
    }

}
