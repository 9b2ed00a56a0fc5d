/*
 * Drives the player cat: the first click turns on gravity, each jump spends one of two charges,
 * and landing on a Figure sticks the cat to it and takes its color. While grounded, the cat is
 * parented to the figure and its recorded local pose is re-applied every frame, so it rides along.
 * A jump turns the last figure's collider into a trigger so the cat can leave through it. A
 * delayed check makes that collider solid again once the cat is clear.
 */
using System.Collections;
using UnityEngine;

public class Cat : MonoBehaviour
{
    public float jumpForce;
    public float sideForce;

    [SerializeField]
    private SpriteRenderer mySprite;
    [SerializeField]
    private Vector3 velocity;
    [SerializeField]
    private TrailRenderer tail;
    [SerializeField]
    private ParticleSystem jumpParticles;
    [SerializeField]
    private GameObject tapScreen;

    /// <summary>
    /// Set to 2 on landing and on respawn, so the cat can jump at most twice before touching a
    /// figure again.
    /// </summary>
    private int jumpCount;
    private bool grounded;
    private bool onTrigger;
    private Vector3 lastPos;
    private Vector3 startPos;
    private Quaternion lastRot;
    private Rigidbody2D myRB;
    private GameObject lastFigure;
    private Animator animator;
    bool freeze = true;

    void Start()
    {
        startPos = transform.position;
        myRB = GetComponent<Rigidbody2D>();
        animator = GetComponentInChildren<Animator>();
        tapScreen = GameObject.Find("Tap Screen");
        myRB.gravityScale = 0;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && freeze)
        {
            // This is the same gravity value PrepareToJump uses; until this click the cat hangs in
            // place.
            myRB.gravityScale = 8;
            freeze = false;
            tapScreen.SetActive(false);
        }
        // Holds the rigidbody velocity expressed in the cat's own axes, refreshed every frame.
        velocity = transform.InverseTransformDirection(myRB.velocity);
        Movement();
        animator.SetBool("grounded", grounded);
    }

    void Movement()
    {
        // Each frame this holds starts another check; a check restores the collider only if the
        // condition still holds 0.1 seconds later.
        if (grounded == false && onTrigger == false && lastFigure != null)
            StartCoroutine(DisableTrigger());
            
        // White marks that no jumps are left.
        if (jumpCount == 0)
        {
            tail.material.color = Color.white;
            mySprite.color = Color.white;
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            JumpLeft();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            JumpRight();
        }

        if (grounded)
        {
            // Re-applying the pose captured on landing keeps the cat fixed on the figure even
            // while the figure moves or rotates.
            transform.localPosition = lastPos;
            transform.localRotation = lastRot;
        }

    }

    private void PrepareToJump()
    {
        // Unparenting first means the jump is no longer carried by the figure's transform.
        transform.parent = null;
        if (lastFigure != null)
            lastFigure.GetComponent<Collider2D>().isTrigger = true;
        grounded = false;
        myRB.gravityScale = 8;
        transform.localRotation = Quaternion.identity;
        animator.SetTrigger("startJump");
        FindObjectOfType<SoundPlayer>().PlaySound("jump");
        jumpParticles.Play();
        //  reset Y velocity to make jump constant
        myRB.velocity = Vector2.zero;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Figure")
        {
            mySprite.color = collision.gameObject.GetComponent<Figure>().FigureColor;
            tail.material.color = collision.gameObject.GetComponent<Figure>().FigureColor;
            grounded = true;
            myRB.gravityScale = 0;
            ContactPoint2D hit = collision.contacts[0];
            // Aligns the cat's up axis with the surface normal at the first contact point.
            Quaternion rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
            transform.rotation = rotation;
            gameObject.transform.SetParent(collision.gameObject.transform);
            lastPos = transform.localPosition;
            lastRot = transform.localRotation;
            lastFigure = collision.gameObject;
            jumpCount = 2;
        }
    }

    private void OnTriggerStay2D(Collider2D collision) {
        onTrigger = true;
    }
    private void OnTriggerExit2D(Collider2D collision) {
        onTrigger = false;
    }

    IEnumerator DisableTrigger() {
        yield return new WaitForSeconds(0.1f);
        if (grounded == false && onTrigger == false && lastFigure != null)
            lastFigure.GetComponent<Collider2D>().isTrigger = false;
    }

    public void JumpLeft()
    {
        if (jumpCount > 0 && !FindObjectOfType<GameManager>().playerWon)
        {
            PrepareToJump();
            // A negative x scale mirrors the cat so it faces left.
            transform.localScale = new Vector3(-1, 1, 1);
            myRB.AddForce(new Vector2(-sideForce, jumpForce));
            jumpCount--;
        }
    }

    public void JumpRight()
    {
        if (jumpCount > 0 && !FindObjectOfType<GameManager>().playerWon)
        {
            PrepareToJump();
            transform.localScale = new Vector3(1, 1, 1);
            myRB.AddForce(new Vector2(sideForce, jumpForce));
            jumpCount--;
        }
    }

    public void Respawn()
    {
        transform.position = startPos;
        myRB.velocity = Vector2.zero;
        jumpCount = 2;
    }
}
