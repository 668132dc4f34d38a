/*
 * Free-flight controller run in FixedUpdate: both input axes move the bird directly, facing flips
 * when horizontal input reverses, and holding Jump forces a tilted dive. Velocity is applied with
 * MovePosition on the Rigidbody2D. Named triggers load their scenes immediately, with no fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NigelMovement: MonoBehaviour
{
    private Vector2 velocity;
    public float speed;
    public float maxSpeed;
    public float rotationSpeed;
    public float maxRotation;
    public float minRotation;
    private Rigidbody2D rb;
    private Vector2 dir;
    private Vector3 myRotation;
    private float originalRotation;
    private float originalSpeed;
    private float acceleration;
    private bool isLookingRight;
    private Animator anim;
    //Timer Variables
    public float timer;
    public float TimeModifier;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        myRotation = transform.rotation.eulerAngles;
        originalRotation = myRotation.z;
        originalSpeed = speed;
        isLookingRight = true;
    }

    private void FixedUpdate()
    {
        otherMovement();
    }

    IEnumerator TurnAroundLeft()
    {
        speed = 0f;
        yield return new WaitForSeconds(1f);
        transform.localScale = new Vector2(-1, 1);
        isLookingRight = false;
    }

    IEnumerator TurnAroundRight()
    {
        speed = 0f;
        yield return new WaitForSeconds(1f);
        transform.localScale = new Vector2(1, 1);
        isLookingRight = true;
    }

    void otherMovement()
    {
        float x = Input.GetAxisRaw("Horizontal");
        float y = Input.GetAxisRaw("Vertical");

        if (isLookingRight)
        {
            // Horizontal velocity is input times speed, pushed toward the facing side by
            // acceleration; vertical is input times speed.
            velocity.x = x * speed + acceleration;
        }
        else if (isLookingRight == false)
        {
            velocity.x = x * speed - acceleration;
        }

        velocity.y = y * speed;

        // Reversing direction resets acceleration and mirrors the sprite with localScale.
        if (x == -1 && isLookingRight == true)
        {
            acceleration = 0f;
            transform.localScale = new Vector2(-1, 1);
            isLookingRight = false;

        }
        else if (x == 1 && isLookingRight == false)
        {
            acceleration = 0f;
            transform.localScale = new Vector2(1, 1);
            isLookingRight = true;

        }

        if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) == 1 || Mathf.Abs(Input.GetAxisRaw("Vertical")) == 1)
        {
            // Acceleration grows while either axis is fully held and decays TimeModifier times
            // faster otherwise, then is clamped to 0..5.
            acceleration += Time.deltaTime;
        }
        else
        {
            acceleration -= Time.deltaTime * TimeModifier;
        }

        if (acceleration > 5)
        {
            acceleration = 5f;
        }
        else if (acceleration < 0)
        {
            acceleration = 0;
        }

        if (Input.GetButton("Jump") && isLookingRight)
        {
            anim.SetBool("IsDiving", true);
            // The dive replaces the input-based velocity with speed 8: facing right at
            // acceleration 2 gives (10, -8). The nose tilts by rotationSpeed per step within ±90.
            speed = 8f;
            myRotation.z -= rotationSpeed;
            velocity.x = 1f * speed + acceleration;
            velocity.y = -1f * speed;

        }
        else if (Input.GetButton("Jump") && isLookingRight == false)
        {
            anim.SetBool("IsDiving", true);
            speed = 8f;
            myRotation.z += rotationSpeed;
            velocity.x = -1f * speed - acceleration;
            velocity.y = -1f * speed;
        }
        else
        {
            anim.SetBool("IsDiving", false);
            // Releasing Jump snaps rotation back and restores the inspector speed.
            myRotation.z = originalRotation;
            speed = originalSpeed;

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

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "KapitiSM")
        {
            // Loads the scene on contact.
            SceneManager.LoadScene("Kapiti");
        }

        if (other.gameObject.name == "Mana1SM")
        {
            SceneManager.LoadScene("Mana1");
        }

        if (other.gameObject.name == "Mana2SM")
        {
            SceneManager.LoadScene("Mana2");
        }
    }
}
