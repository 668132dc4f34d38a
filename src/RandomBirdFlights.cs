/*
 * Each frame, moves the object to its start position plus an offset computed from Time.time.
 * Pattern 0 swings along x by range times a cosine, pattern 1 along y by range times a sine, and
 * pattern 2 along x by Perlin noise.
 */
using UnityEngine;

public class RandomBirdFlights : MonoBehaviour {

    public int flightPatternID;
    public bool isBird;
    public float speed;
    public float range;

    private Rigidbody2D rb;
    private Vector2 velocity;
    private float horizontalInput;
    private float verticalInput;
    private Vector2 originalPos;
    private bool isLookingRight = true;
    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody2D>();
        originalPos = transform.position;
    }
	
	// Update is called once per frame
	void Update () {
        movement();
	}

    private void movement()
    {


        if(flightPatternID == 0)
        {
            horizontalInput = Mathf.Cos(Time.time * speed) * range;
            verticalInput = 0;
        }

        if (flightPatternID == 1)
        {
            horizontalInput = 0;
            verticalInput = Mathf.Sin(Time.time * speed) * range;
        }

        if(flightPatternID == 2)
        {
            horizontalInput = Mathf.PerlinNoise(Time.time,Time.time);
        }

        if (isBird)
        {
            // With range 2, a cosine peak gives an offset of 2, past 1.9, so the sprite faces
            // left, and a trough below -1.9 turns it back. At speed 1 a full swing takes 2π ≈ 6.3
            // s. Pattern 1 keeps x at 0, so it never flips.
            if (horizontalInput > 0.95f * range && isLookingRight)
            {
                transform.localScale = new Vector2(-1, 1);
                isLookingRight = false;
            }
            else if (horizontalInput < -0.95f * range && !isLookingRight)
            {
                transform.localScale = new Vector2(1, 1);
                isLookingRight = true;
            }
        }
        

        transform.position = new Vector2(horizontalInput + originalPos.x, verticalInput + originalPos.y);
    }
}
