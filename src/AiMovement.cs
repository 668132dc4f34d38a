using System.Collections;
using UnityEngine;

/// <summary>
/// Animal that wanders: it walks the way it faces, stops for a random wait, turns round and walks
/// again, and falls until it touches Ground. Nigel carries it as his child; at a Lover area with
/// its pair ID it leaves him and stays at its ending place.
/// </summary>
public class AiMovement : MonoBehaviour
{
    protected Rigidbody2D rb;
    protected Animator anim;
    protected Vector2 velocity;
    public float speed;
    protected float originalSpeed;
    public float gravity;
    protected float randomTime;
    protected float randomWaitTime;
    protected float myScaleX;
    protected float myScaleY;
    protected bool isStopped;
    protected bool isBeingHeld;
    protected bool isGrounded;
    protected bool isHittingObstacle;
    protected bool hasMatched;
    public int matchID;
    public Transform myEndingPos;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        randomTime = UnityEngine.Random.Range(2f, 3f);
        randomWaitTime = UnityEngine.Random.Range(2f, 4f);
        originalSpeed = speed;
    }

    void Update()
    {
        // Nigel carries an animal by making it his child.
        isBeingHeld = transform.parent != null && transform.parent.name == "Nigel";

        if (isBeingHeld == true || hasMatched == true)
        {
            // Carried or matched, it neither walks nor falls.
            velocity = Vector2.zero;
        }
        else
        {
            if (isStopped == false)
            {
                Movement();
            }

            if (randomTime < 0 && isStopped == false)
            {
                StartCoroutine(Waiting());
            }

            if (speed == 0f)
            {
                velocity.x = 0;
            }

            if (isGrounded == true)
            {
                velocity.y = 0;
            }
            else
            {
                velocity.y -= gravity * Time.deltaTime;
            }
        }

        rb.MovePosition(rb.position + velocity * Time.deltaTime);
    }

    /// <summary>
    /// Walks the way the animal faces (the sign of its x scale) and counts the walk time down. A
    /// matched animal stays where it is.
    /// </summary>
    protected void Movement()
    {
        if (hasMatched == true)
        {
            return;
        }

        if (transform.localScale.x < 0)
        {
            velocity.x = -speed;
        }
        else
        {
            velocity.x = speed;
        }

        randomTime -= Time.deltaTime;
    }

    /// <summary>
    /// Stops at once, so that Update starts no second wait, then turns round, restores the speed
    /// and draws new times before walking again.
    /// </summary>
    protected IEnumerator Waiting()
    {
        isStopped = true;
        speed = 0f;

        yield return new WaitForSeconds(randomWaitTime);

        transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
        speed = originalSpeed;
        randomTime = UnityEngine.Random.Range(2f, 3f);
        randomWaitTime = UnityEngine.Random.Range(2f, 4f);
        isStopped = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Lover" && other.gameObject.GetComponent<LoveAreaManager>().PairID == matchID)
        {
            // As with AiFollowMovement, the collider goes off so that the match is final.
            transform.parent = null;
            GetComponent<Collider2D>().enabled = false;
            hasMatched = true;
            speed = 0f;
            transform.position = myEndingPos.position;
        }

        if (other.gameObject.tag == "Ground")
        {
            isGrounded = true;
        }
    }
}
