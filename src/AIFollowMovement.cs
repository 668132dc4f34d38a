/*
 * Each frame the animal either follows Nigel or runs the inherited Movement routine, then gets
 * gravity and is moved by velocity on its Rigidbody2D. A kiwi starts following after more than
 * three E presses made while Nigel is inside its trigger. A fish or hedgehog follows while Nigel's
 * EmptyMovement reports that he holds an object. Entering a "Lover" trigger whose PairID equals
 * matchID ends the chase by placing the animal at myEndingPos.
 */
using UnityEngine;

public class AiFollowMovement : AiMovement
{
    public GameObject Nigel;
    public GameObject importantObject;
    private Vector3 selfPos, objectToFollowPos;
    /// <summary>
    /// Follow only pulls the animal while its 3D distance to Nigel is above these 1.5 units.
    /// </summary>
    private float DistAmount;
    private bool NowFollowing;
    /// <summary>
    /// Counts E presses made while Nigel is near; this class only ever increases it.
    /// </summary>
    private int cawAmount;
    public bool isKiwi;
    public bool isFish;
    public bool isHedgehog;
    private bool isAwake;
    private bool isNigelNear;

    private void Start()
    {
        DistAmount = 1.5f;
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        randomTime = UnityEngine.Random.Range(2f, 3f);
        randomWaitTime = UnityEngine.Random.Range(2f, 4f);
        originalSpeed = speed;
        myScaleX = transform.localScale.x;
        myScaleY = transform.localScale.y;

        if (isKiwi == true)
        {
            // With no importantObject, a kiwi can pass Follow's gate only through cawAmount > 3.
            importantObject = null;
        }
    }

    void Update()
    {
        if (NowFollowing == true)
        {
            Follow();
        }
        else if (NowFollowing == false && isStopped == false)
        {
            Movement();
        }

        if (isStopped == true || isBeingHeld == true)
        {
            // Speed is forced to zero every frame while stopped or held, and the speed check below
            // then zeroes velocity.x.
            speed = 0f;
        }

        if (randomTime < 0 && isStopped == false)
        {
            StartCoroutine(Waiting());
        }

        // E lasts one rendered frame, which may have no physics step, so calls are counted here.
        if (isNigelNear == true && Input.GetKeyDown(KeyCode.E))
        {
            cawAmount += 1;
        }

        // The fourth press gives cawAmount 4, the first value above 3; from then on the kiwi
        // follows and takes matchID 2, which a Lover area's PairID must equal.
        if (cawAmount > 3 && hasMatched == false && isKiwi == true)
        {
            NowFollowing = true;
            matchID = 2;
        }

        if (cawAmount < 3 && hasMatched == false && isKiwi == true)
        {
            Movement();
        }

        // && binds tighter than ||, so each side is a whole fish or hedgehog test; with the next
        // check, NowFollowing tracks hasObject until the animal has matched.
        if (isFish == true  && hasMatched == false && Nigel.GetComponent<EmptyMovement>().hasObject == true || isHedgehog == true && hasMatched == false && Nigel.GetComponent<EmptyMovement>().hasObject == true)
        {
            NowFollowing = true;
        }

        if (isFish == true && hasMatched == false && Nigel.GetComponent<EmptyMovement>().hasObject == false || isHedgehog == true && hasMatched == false && Nigel.GetComponent<EmptyMovement>().hasObject == false)
        {
            NowFollowing = false;
        }

        if (HedgehogPuzzle.isNight == true)
        {
            isAwake = true;
        }

        if (speed == 0f)
        {
            velocity.x = 0;
        }

        // A grounded animal loses vertical speed, while an airborne unmatched one gains downward
        // speed, e.g. gravity 9.8 at 60 fps adds about -0.16 per frame; held or obstacle-touching
        // animals keep velocity.y.
        if (isGrounded == true && isHittingObstacle == false && isBeingHeld == false)
        {
                velocity.y = 0;
        }
        else if (isGrounded == false && isHittingObstacle == false && isBeingHeld == false && hasMatched == false)
        {
            velocity.y -= gravity * Time.deltaTime;
        }

        if (isFish == false)
        {
            DoAnimations();
        }

        // rb.position: Our current position
        // velocity: How much velocity we are adding to our position
        // Time.deltaTime: DeltaTime is the gap between each frame of the game
        rb.MovePosition(rb.position + velocity * Time.deltaTime);
    }

    private void DoAnimations()
    {
        // Animations work by using AnimationStates via our animator
        if (speed > 0f || NowFollowing == true)
        {
            // Follow moves the transform directly, so following counts as walking even at speed 0.
            anim.SetBool("Walking", true);
        }
        else
        {
            anim.SetBool("Walking", false);
        }
    }

    void Follow()
    {
        objectToFollowPos = new Vector3(Nigel.transform.position.x, Nigel.transform.position.y, Nigel.transform.position.z);
        selfPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);

        // Reads as (importantObject set and held) or (kiwi with more than three presses);
        // importantObject must carry an Interactables component.
        if (importantObject != null && importantObject.GetComponent<Interactables>().isBeingHeld == true || isKiwi == true && cawAmount > 3)
        {
            if (Nigel.GetComponent<EmptyMovement>().isLookingRight == true)
            {
                transform.localScale = new Vector2(myScaleX, myScaleY);
                if (Vector3.Distance(selfPos, objectToFollowPos) > DistAmount)
                {
                    // Lerp at 0.03 covers 3% of the gap per frame: with the target 10 units away
                    // on x, the animal moves 0.3 units, keeping its own y and z.
                    transform.position = Vector3.Lerp(new Vector3(selfPos.x, selfPos.y, selfPos.z), new Vector3(objectToFollowPos.x - 3, selfPos.y, selfPos.z), 0.03f);
                }
            }
            else
            {
                // Facing left, the sprite is mirrored and the target is 3 units to Nigel's right.
                transform.localScale = new Vector2(-myScaleX, myScaleY);
                if (Vector3.Distance(selfPos, objectToFollowPos) > DistAmount)
                {
                    transform.position = Vector3.Lerp(new Vector3(selfPos.x, selfPos.y, selfPos.z), new Vector3(objectToFollowPos.x + 3, selfPos.y, selfPos.z), 0.03f);
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Lover")
        {
            if (other.gameObject.GetComponent<LoveAreaManager>().PairID == matchID)
            {
                NowFollowing = false;
                // Disabling its own collider stops further trigger callbacks, so the match runs
                // once.
                GetComponent<Collider2D>().enabled = false;
                isBeingHeld = false;
                hasMatched = true;
                speed = 0f;
                transform.position = myEndingPos.position;
                GetComponent<SpriteRenderer>().flipX = true;
            }
            else
            {
                GetComponent<Collider2D>().enabled = true;
            }
        }

        if (other.gameObject.tag == "Ground")
        {
            isGrounded = true;
        }

        if (other.gameObject.tag == "Obstacle")
        {
            isHittingObstacle = true;
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.name == "Nigel")
        {
            // Holding randomTime at 1 while Nigel overlaps keeps Update from starting Waiting.
            speed = 0f;
            randomTime = 1;
            isStopped = false;
            GetComponent<SpriteRenderer>().color = Color.yellow;
            isNigelNear = true;
        }

        if (other.gameObject.tag == "Obstacle")
        {
            other.gameObject.SetActive(false);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.name == "Nigel")
        {
            GetComponent<SpriteRenderer>().color = Color.white;
            isNigelNear = false;
        }
    }
}
