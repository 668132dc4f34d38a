/*
 * Keeps the sheep pen closed until an object named "Key" enters this trigger. The key opens it by
 * disabling the pen collider, enabling the sheep's collider and swapping to the open sprite. Start
 * restores the open look when GameControl.sheepPuzzleDone is set.
 */
using UnityEngine;

public class SheepPuzzle : MonoBehaviour
{
    public GameObject Pen;
    public GameObject sheepInPen;
    public Sprite OpenSprite;
    public Sprite ClosedSprite;
    private SpriteRenderer penSR;
    private AudioSource source;

    // Start is called before the first frame update
    void Start()
    {
        penSR = Pen.GetComponent<SpriteRenderer>();
        source = GetComponent<AudioSource>();
        if (GameControl.sheepPuzzleDone == false)
        {
            sheepInPen.GetComponent<Collider2D>().enabled = false;
            Pen.GetComponent<Collider2D>().enabled = true;
            penSR.sprite = ClosedSprite;
        }
        else
        {
            // In the done state both colliders stay off, so the freed sheep cannot be released
            // again.
            sheepInPen.GetComponent<Collider2D>().enabled = false;
            Pen.GetComponent<Collider2D>().enabled = false;
            penSR.sprite = OpenSprite;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Key")
        {
            sheepInPen.GetComponent<Collider2D>().enabled = true;
            Pen.GetComponent<Collider2D>().enabled = false;
            source.Play();
            penSR.sprite = OpenSprite;
            // Lower sorting orders draw the open pen behind the sheep.
            penSR.sortingOrder = -2;
            sheepInPen.GetComponent<SpriteRenderer>().sortingOrder = -1;
            Debug.Log("Sheep now free");
        }
    }
}
