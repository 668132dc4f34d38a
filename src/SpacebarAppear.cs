/*
 * Shows the Spacebar prompt while Nigel is inside this trigger, unless this object is parented
 * under an object named "Nigel". Update recomputes that each frame and hides the prompt once it is
 * parented.
 */
using UnityEngine;

public class SpacebarAppear : MonoBehaviour
{
    public GameObject Spacebar;
    private bool hasBeenParented;
    private Vector2 myScale;
    // Start is called before the first frame update
    void Start()
    {
        Spacebar.SetActive(false);
        myScale = transform.localScale;

    }

    // Update is called once per frame
    void Update()
    {
        if (transform.parent != null && transform.parent.name == "Nigel")
        {
            hasBeenParented = true;
        }
        else
        {
            hasBeenParented = false;
        }

        if(hasBeenParented == true)
        {
            // Hides the prompt every frame while carried, even if Nigel is still overlapping.
            Spacebar.SetActive(false);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Nigel" && hasBeenParented == false)
        {
            Spacebar.SetActive(true);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.name == "Nigel" && hasBeenParented == false)
        {
            Spacebar.SetActive(false);
        }
    }
}
