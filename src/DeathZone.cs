/*
 * When the Player-tagged object enters this trigger, it starts the game manager's lose countdown
 * and plays the death sound.
 */
using UnityEngine;

public class DeathZone : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            FindObjectOfType<GameManager>().TryToLose();
            FindObjectOfType<SoundPlayer>().PlaySound("death");
        }
    }

    //  draws deathzone in editor
    private void OnDrawGizmos() {
        Gizmos.color = Color.red;
       // The cube's size is the zone's local scale.
       Gizmos.DrawCube(transform.position, transform.localScale);
    }
}
