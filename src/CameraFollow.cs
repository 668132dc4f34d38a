/*
 * Moves the camera after the player object Nigel on each physics step. When the camera is farther
 * than windDist from Nigel, it eases toward a point 2 units ahead of him, on the side that
 * EmptyMovement.isLookingRight gives. Then, if both Y bounds are set, GameControl.matchAmount
 * decides the rest: below 5 the camera is pulled toward whichever maxX, minX, maxY or minY line
 * Nigel has crossed, and from 5 on it is pinned at the origin. OnLevelWasLoaded refills the Y
 * bounds by tag after a scene change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public static CameraFollow myCamera;

    public GameObject Nigel;
    public float camSpeed;
    public float windDist;
    public Transform maxY;
    public Transform minY;
    public Transform maxX;
    public Transform minX;

    private Vector3 camPos2D;
    private Vector3 playerPos2D;

    private bool IsInArea;
    public static bool MatchWasMade;
    public Transform[] CameraPositions;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void FixedUpdate () {

        otherCameraMove();
    }

    void CameraMovement()
    {
        playerPos2D = new Vector2(Nigel.transform.position.x, Nigel.transform.position.y);
        camPos2D = new Vector2(transform.position.x, transform.position.y);

        if (Vector2.Distance(camPos2D, playerPos2D) > windDist)
        {
            camPos2D = Vector2.Lerp(camPos2D, playerPos2D, 1);
            transform.position = new Vector3(Nigel.transform.position.x, transform.position.y, transform.position.z);
        }

    }
    
    /// <summary>
    /// Unity calls this after a new scene loads. FindGameObjectWithTag returns null when no object
    /// has the tag, and reading .transform from that null throws.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        if (maxY == null || minY == null)
        {
            maxY = GameObject.FindGameObjectWithTag("maxY").transform;
            minY = GameObject.FindGameObjectWithTag("minY").transform;
        }
        
        
    }

    void otherCameraMove()
    {
        playerPos2D = new Vector3(Nigel.transform.position.x, Nigel.transform.position.y, Nigel.transform.position.z);
        camPos2D = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        
        // Lerp clamps camSpeed to 0..1 and moves that fixed fraction of the gap each step. For
        // example, with camSpeed 0.1, camera x at 0 and Nigel at x 10 facing right, the target x
        // is 12 and the camera moves to 1.2.
        if (!IsInArea && Vector3.Distance(camPos2D, playerPos2D) > windDist)
        {
            if (Nigel.GetComponent<EmptyMovement>().isLookingRight == true)
            {
                transform.position = Vector3.Lerp(new Vector3(camPos2D.x, camPos2D.y, camPos2D.z), new Vector3(playerPos2D.x + 2.0f, playerPos2D.y, camPos2D.z), camSpeed);
            }

            if (Nigel.GetComponent<EmptyMovement>().isLookingRight == false)
            {
                transform.position = Vector3.Lerp(new Vector3(camPos2D.x, camPos2D.y, camPos2D.z), new Vector3(playerPos2D.x - 2.0f, playerPos2D.y, camPos2D.z), camSpeed);
            }
            
        }
        
        // If either Y bound is missing, every clamp below is skipped, and so is the fixed end-game
        // position, even when the X bounds are set.
        if (maxY == null || minY == null)
        {
            return;
        }
        else
        {
            // At 5 matches GameControl also starts its end-game fade, and from then on the camera
            // stays at the origin with z at -10.
            if (GameControl.matchAmount < 5)
            {
                // Each crossed bound replaces the position set above, starting again from
                // camPos2D, so the last matching check wins. The aimed point keeps Nigel's other
                // coordinate.
                if (Nigel.transform.position.x >= maxX.position.x)
                {
                    transform.position = Vector3.Lerp(new Vector3(camPos2D.x, camPos2D.y, camPos2D.z), new Vector3(maxX.position.x, Nigel.transform.position.y, camPos2D.z), camSpeed);
                }

                if (Nigel.transform.position.x <= minX.position.x)
                {
                    transform.position = Vector3.Lerp(new Vector3(camPos2D.x, camPos2D.y, camPos2D.z), new Vector3(minX.position.x, Nigel.transform.position.y, camPos2D.z), camSpeed);
                }

                if (Nigel.transform.position.y >= maxY.position.y)
                {
                    transform.position = Vector3.Lerp(new Vector3(camPos2D.x, camPos2D.y, camPos2D.z), new Vector3(Nigel.transform.position.x, maxY.position.y, camPos2D.z), camSpeed);
                }

                if (Nigel.transform.position.y <= minY.position.y)
                {
                    transform.position = Vector3.Lerp(new Vector3(camPos2D.x, camPos2D.y, camPos2D.z), new Vector3(Nigel.transform.position.x, minY.position.y, camPos2D.z), camSpeed);
                }
            }
            else
            {
                transform.position = new Vector3(0f, 0f, -10f);
            }
        }
    }

    IEnumerator DoCameraZoom()
    {
        yield return new WaitForSeconds(3f);


    }
}
