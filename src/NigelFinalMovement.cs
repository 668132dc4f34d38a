/*
 * FixedUpdate reads the input axes, builds a velocity from facing, acceleration, diving and
 * flapping, tilts the bird, and moves its Rigidbody2D with MovePosition. Update drives the
 * animator from the verticalValue stored by that step. Triggers with known names start a camera
 * fade and then load a scene. Ground collisions switch between air and walking rules.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NigelFinalMovement : MonoBehaviour
{
    private Rigidbody2D rb;
    private Vector2 velocity;
    /// <summary>
    /// Range only limits the inspector slider to 1–10; code can set other values.
    /// </summary>
    [Range(1, 10)]
    public float speed;
    public float maxSpeed;
    public float rotationSpeed;
    public float maxRotation;
    public float minRotation;
    public float gravity;
    public float acceleration;
    public float constantHorizontalSpeed;
    public float maxDivingSpeed;
    public float timeModifier;
    private Vector3 myRotation;
    private Animator anim;
    private float originalRotation;
    private float originalSpeed;
    private float originalGravity;
    private float divingSpeed;
    private bool isDiving;
    private bool isOnGround;
    private float horizontalValue;
    private float verticalValue;
    public bool isLookingRight;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        myRotation = transform.rotation.eulerAngles;
        originalRotation = myRotation.z;
        originalGravity = gravity;
        originalSpeed = speed;
        isLookingRight = true; 
    }

    private void FixedUpdate()
    {
        Movement();
    }

    private void Update()
    {
        HandleAnimations();
    }

    private void Movement()
    {
        horizontalValue = Input.GetAxisRaw("Horizontal");
        verticalValue = Input.GetAxisRaw("Vertical");

        if (isLookingRight && isDiving == false && isOnGround == false)
        {
            // In the air and not diving, the bird drifts toward its facing side even with no
            // input: speed 5, input 0, acceleration 2 and constantHorizontalSpeed 3 give
            // velocity.x 5 facing right, -5 facing left.
            velocity.x = horizontalValue * speed + acceleration + constantHorizontalSpeed;
        }
        else if (isLookingRight == false && isDiving == false && isOnGround == false)
        {
            velocity.x = horizontalValue * speed - acceleration - constantHorizontalSpeed;
        }
        else if(isOnGround == true)
        {
            velocity.x = horizontalValue * speed;
        }
        else
        {
            // Only a dive in the air reaches here, so horizontal motion stops while diving.
            velocity.x = 0f;
        }
        // A downward base value; flapping, Jump or ground contact below overwrite it.
        velocity.y = (gravity + divingSpeed) * -1f;

        // A turn resets acceleration and mirrors the sprite, but is blocked while diving;
        // velocity.x above already used the old facing, so the turn takes effect next step.
        if (horizontalValue == -1 && isLookingRight == true && isDiving == false)
        {
            acceleration = 0f;
            transform.localScale = new Vector2(-1, 1);
            isLookingRight = false;
        }
        else if (horizontalValue == 1 && isLookingRight == false && isDiving == false)
        {
            acceleration = 0f;
            transform.localScale = new Vector2(1, 1);
            isLookingRight = true;
        }

        if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) == 1)
        {
            // Acceleration rises by deltaTime per step while horizontal input is held and falls
            // timeModifier times faster otherwise; the clamp below keeps it in 0..5.
            acceleration += Time.deltaTime;
        }
        else
        {
            acceleration -= Time.deltaTime * timeModifier;
        }

        if (Input.GetAxisRaw("Vertical") == -1)
        {
            // Dive speed rises by 3 per second of holding down, capped at maxDivingSpeed below,
            // and drops to 0 on release.
            divingSpeed += Time.deltaTime * 3;
            acceleration = 0f;
            isDiving = true;
        }
        else
        {
            divingSpeed = 0f;
            isDiving = false;
        }

        if (acceleration > 5)
        {
            acceleration = 5f;
        }
        else if (acceleration < 0)
        {
            acceleration = 0;
        }

        if (verticalValue == 1)
        {
            // Flapping overrides the base value with a fixed 3 upward and zeroes gravity; gravity
            // returns from originalGravity once flapping stops.
            velocity.y = 3f;
            gravity = 0f;
            if (isOnGround == true)
            {
                // Flapping off the ground; walking off its end clears it in OnCollisionExit2D.
                isOnGround = false;
            }
        }
        else
        {
            gravity = originalGravity;
        }

        if (Input.GetButton("Jump"))
        {
            // Holding Jump cancels vertical motion this step, and ground contact does the same
            // below.
            velocity.y = 0f;
        }

        if (isOnGround == true)
        {
            velocity.y = 0f;
        }

        if (verticalValue == -1 && isLookingRight == true)
        {           
            // Holding down pitches the nose by rotationSpeed per step toward the facing side,
            // within the ±90 clamp below.
            myRotation.z -= rotationSpeed;
            
        }
        else if (verticalValue == -1 && isLookingRight == false)
        {
            myRotation.z += rotationSpeed;
        }
        else if (verticalValue == 0 && myRotation.z != originalRotation)
        {
            // With factor 2 × 0.02 = 0.04 per step, a tilt of -50 eases to -48 on the next step;
            // flapping keeps the current tilt.
            myRotation.z = Mathf.Lerp(myRotation.z, originalRotation, 2 * Time.deltaTime);
        }

        if (divingSpeed > maxDivingSpeed)
        {
            divingSpeed = maxDivingSpeed;
        }
        else if (divingSpeed < 0f)
        {
            divingSpeed = 0f;
        }

        if (myRotation.z > 90)
        {
            myRotation.z = 90;
        }
        else if (myRotation.z < -90)
        {
            myRotation.z = -90;
        }

        transform.rotation = Quaternion.Euler(myRotation);
        rb.MovePosition(rb.position + velocity * Time.deltaTime);
    }

    private void HandleAnimations()
    {
        // verticalValue is written in FixedUpdate, so it can trail the current frame's input by
        // one physics step.
        if (verticalValue == 1)
        {
            anim.SetBool("IsFlapping", true);
        }
        else
        {
            anim.SetBool("IsFlapping", false);
        }

        if (verticalValue == -1)
        {
            anim.SetBool("IsDiving", true);
        }
        else
        {
            anim.SetBool("IsDiving", false);
        }
    }

    IEnumerator transitionToKapiti()
    {
        // beginFade(1) returns the fade length; the camera must be named "Main Camera" and carry
        // FadeInFadeOut. After the wait the scene loads and this object is moved to the origin.
        float fadeInTime = GameObject.Find("Main Camera").GetComponent<FadeInFadeOut>().beginFade(1);
        yield return new WaitForSeconds(fadeInTime);
        SceneManager.LoadScene("Kapiti");
        transform.position = new Vector2(0f, 0f);
    }

    IEnumerator transitionToMana1()
    {
        float fadeInTime = GameObject.Find("Main Camera").GetComponent<FadeInFadeOut>().beginFade(1);
        yield return new WaitForSeconds(fadeInTime);
        SceneManager.LoadScene("Mana1");
        transform.position = new Vector2(0f, 0f);
    }

    IEnumerator transitionToMana2()
    {
        float fadeInTime = GameObject.Find("Main Camera").GetComponent<FadeInFadeOut>().beginFade(1);
        yield return new WaitForSeconds(fadeInTime);
        SceneManager.LoadScene("Mana2");
        transform.position = new Vector2(0f, 0f);
    }

    IEnumerator transitionToFlyingScene()
    {
        float fadeInTime = GameObject.Find("Main Camera").GetComponent<FadeInFadeOut>().beginFade(1);
        yield return new WaitForSeconds(fadeInTime);
        SceneManager.LoadScene("Scene1");
        transform.position = new Vector2(0f, 0f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "KapitiSM")
        {
            StartCoroutine(transitionToKapiti());
        }

        if (other.gameObject.name == "Mana1SM")
        {
            StartCoroutine(transitionToMana1());
        }

        if (other.gameObject.name == "Mana2SM")
        {
            StartCoroutine(transitionToMana2());
        }

        if (other.gameObject.name == "FlyingScene")
        {
            StartCoroutine(transitionToFlyingScene());
        }

        if (other.gameObject.tag == "Lover")
        {
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            isOnGround = true;
            // Landing snaps the tilt back to the starting angle at once.
            myRotation.z = originalRotation;
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            isOnGround = false;
        }
    }
}
