/*
 * Drives the player. Each physics step reads the movement axes and moves the Rigidbody2D, while
 * Update handles the call sound and Space to pick up or drop. Picking up only sets hasObject and
 * then, 0.2 s later, hasGrabbed. Movement is frozen for the first 23 s. Touching an object named
 * endGame1, endGame2 or endGame3 raises the matching PauseMenuManager flag and loads that ending
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class EmptyMovement : MonoBehaviour {

    private Rigidbody2D rb;
    private Vector2 velocity;
    public float speed;
    public bool isLookingRight;
    public bool hasGrabbed;
    public bool hasObject;

    private bool hasCalled;
    private bool isNearItem;

    private AudioSource source;

	// Use this for initialization
	void Start () {
        source = GetComponent<AudioSource>();
        
        rb = GetComponent<Rigidbody2D>();
        isLookingRight = true;

        StartCoroutine(waitInBeginning());
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        // Set again by OnTriggerStay2D in this physics step while an item is in reach.
        isNearItem = false;
        Movement();
	}

    // A key press lasts one rendered frame, which may have no physics step, so keys are read here.
    void Update () {
        // The drop check runs before the pick-up check; in the other order, a pick-up would set
        // hasObject and the same Space press would drop the item at once.
        if (Input.GetKeyDown(KeyCode.Space) == true && hasObject == true)
        {
            StartCoroutine(noMoreObject());
        }

        if(Input.GetKeyDown(KeyCode.E) && !hasCalled)
        {
            source.Play();
            // hasCalled blocks further E presses until waitToSquak clears it 0.5 s later, so the
            // clip cannot restart more often than that.
            hasCalled = true;
            StartCoroutine(waitToSquak());
        }

        if (Input.GetKeyDown(KeyCode.Space) == true && hasObject == false && isNearItem == true)
        {
            hasObject = true;
            StartCoroutine(WaitToDrop());
        }
    }

    void Movement()
    {
        float horizInput = Input.GetAxisRaw("Horizontal");

        float verInput = Input.GetAxisRaw("Vertical");

        // Raw keyboard axes are -1, 0 or 1, so with speed 7 a diagonal gives (7, 7), about 9.9
        // units per second, which is faster than moving straight.
        velocity.x = horizInput * speed;
        velocity.y = verInput * speed;

        //to flip the sprite
        if(horizInput == -1 && isLookingRight)
        {
            transform.localScale = new Vector2(-1, 1);
            isLookingRight = false;
        }
        else if(horizInput == 1 && !isLookingRight)
        {
            transform.localScale = new Vector2(1, 1);
            isLookingRight = true;
        }

        // Time.deltaTime read during FixedUpdate is the fixed step, so with the default 0.02 s
        // each step moves 7 × 0.02 = 0.14 units.
        rb.MovePosition(rb.position + velocity * Time.deltaTime);
    }

    IEnumerator waitToSquak()
    {
        yield return new WaitForSeconds(0.5f);

        hasCalled = false;
    }

    IEnumerator WaitToDrop()
    {
        yield return new WaitForSeconds(0.2f);
        hasGrabbed = true;
    }

    IEnumerator noMoreObject()
    {
        // Unparents every child of the player. hasObject stays true for 0.2 s, so the same Space
        // press cannot grab again.
        transform.DetachChildren();

        yield return new WaitForSeconds(0.2f);

        hasGrabbed = false;
        hasObject = false;
    }

    IEnumerator waitInBeginning()
    {
        // speed is overwritten here and set to 7 after the wait, so any Inspector value for speed
        // is replaced.
        speed = 0;

        yield return new WaitForSeconds(23f);

        speed = 7;
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Interactable" || other.gameObject.tag == "AiLover")
        {
            isNearItem = true;
        }

        if (other.gameObject.name == "PuzzleObject")
        {
            isNearItem = true;
        }
    }
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.name == "endGame1")
        {
            PauseMenuManager.EndGame1 = true;
            // Static flags survive the scene load, so a PauseMenuManager in the ending scene reads
            // them in its Update.
            SceneManager.LoadScene("Ending1");
        }

        if (other.gameObject.name == "endGame2")
        {
            PauseMenuManager.EndGame2 = true;
            SceneManager.LoadScene("Ending2");
        }

        if (other.gameObject.name == "endGame3")
        {
            PauseMenuManager.EndGame3 = true;
            SceneManager.LoadScene("Ending3");
        }
    }
}
