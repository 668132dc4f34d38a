/*
 * Sets the inherited matchID at start, 6 until GameControl.penguinPuzzleDone and 1 afterwards, and
 * switches it to 1 when an object named "Pebble" touches it.
 */
using UnityEngine;

public class PenguinModifier : MonoBehaviour
{
    GameObject self;

    // Start is called before the first frame update
    void Start()
    {
        self = gameObject;

        if (GameControl.penguinPuzzleDone == false)
        {
            self.GetComponent<AiMovement>().matchID = 6;
        }
        else
        {
            self.GetComponent<AiMovement>().matchID = 1;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Pebble")
        {
            self.GetComponent<AiMovement>().matchID = 1;
        }
    }
}
