using UnityEngine;

/// <summary>
/// An item, or a carriable animal, that Nigel picks up with Space: it becomes his child and is
/// held while he is its parent, so his DetachChildren drops it. matchID pairs it at a love area.
/// </summary>
public class Interactables : MonoBehaviour
{
    public int matchID;
    public bool IsMatchable;
    public bool isBeingHeld;
    private Collider2D nearNigel;

    void Update()
    {
        // hasGrabbed turns true 0.2 s after a grab and false 0.2 s after a drop, so the Space that
        // drops an item does not pick it up again. Space is read here, as a frame may have no
        // physics step.
        if (nearNigel != null && Input.GetKeyDown(KeyCode.Space) == true && nearNigel.GetComponent<EmptyMovement>().hasGrabbed == false)
        {
            transform.parent = nearNigel.transform;
        }

        isBeingHeld = transform.parent != null && transform.parent.name == "Nigel";
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.name == "Nigel")
        {
            nearNigel = other;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.name == "Nigel")
        {
            nearNigel = null;
        }
    }
}
