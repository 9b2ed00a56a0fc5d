/*
 * A platform the cat lands on; its first collision of any kind activates it once, swapping its
 * sprite, optionally starting motion, and scoring it in the GameManager.
 */
using UnityEngine;

public class Figure : MonoBehaviour
{
    public enum Type { Default, Moving};
    [SerializeField]
    private Sprite activeSprite;
    [SerializeField]
    private Color figureColor;
    [SerializeField]
    private GameObject particles;
    public Type type;
    public float movingSpeed = 14;

    private bool isActiveted;
    private SoundPlayer soundPlayer;
    private Rigidbody2D myRb;

    private void Awake() 
    {
        myRb = GetComponent<Rigidbody2D>(); 
    }
    private void Start() 
    {
        soundPlayer = FindObjectOfType<SoundPlayer>();
    }
    
    public Color FigureColor
    {
        get{return figureColor;}
    }

    private void OnTriggerExit2D(Collider2D collision) {
        // The cat makes this collider a trigger when jumping off, and leaving it restores a solid
        // collider.
        GetComponent<Collider2D>().isTrigger = false;
    }

    private void OnCollisionExit2D(Collision2D collision) {
        GetComponent<Collider2D>().isTrigger = false;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (isActiveted == false)
        {
            soundPlayer.PlaySound("figure");
            isActiveted = true;
            // Moving figures get a one-time velocity along their local right axis.
            if (type == Type.Moving)
                myRb.velocity = transform.right * movingSpeed;
            //  замена спрайта
            GetComponent<SpriteRenderer>().sprite = activeSprite;
            //  запуск партиклов
            if (particles != null)
                particles.SetActive(true);
            GameManager.instance.figures--;
            if (collision.gameObject.tag == "Player")
            {
                // A landing by the player scores 15, the same per-figure amount GameManager counts
                // into maxScore.
                GameManager.instance.score += 15;
            }
            else
            {
                // Activation by anything else scores 20 and raises maxScore by 5, so the progress
                // ratio stays proportional.
                GameManager.instance.score += 20;
                GameManager.instance.maxScore += 5;
            }
        }
    }
}
