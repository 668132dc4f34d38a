/*
 * Swaps two leaf piles for two hedgehogs once an object named "PuzzleObject" with matchID 4 enters
 * or stays in its trigger. Update applies the shown set from hasObject every frame, and nothing
 * here sets hasObject back to false.
 */
using UnityEngine;

public class HedgehogPuzzle : MonoBehaviour
{
    public GameObject leavesPileOne;
    public GameObject leavesPileTwo;
    public GameObject HedgehogOne;
    public GameObject HedgehogTwo;
    /// <summary>
    /// Static, so AiFollowMovement reads it directly; Start copies it from GameControl.
    /// </summary>
    public static bool isNight= false;
    public bool hasObject;
    private AudioSource source;

    // Start is called before the first frame update
    void Start()
    {
        source = GetComponent<AudioSource>();
        isNight = GameControl.isNight;
        if (isNight == false && hasObject == false)
        {
            leavesPileOne.SetActive(true);
            leavesPileTwo.SetActive(true);
            HedgehogOne.SetActive(false);
            HedgehogTwo.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (hasObject == false)
        {
            leavesPileOne.SetActive(true);
            leavesPileTwo.SetActive(true);
            HedgehogOne.SetActive(false);
            HedgehogTwo.SetActive(false);
        }
        if (hasObject == true)
        {
            leavesPileOne.SetActive(false);
            leavesPileTwo.SetActive(false);
            HedgehogOne.SetActive(true);
            HedgehogTwo.SetActive(true);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Nigel")
        {
            // Nigel entering only plays the sound; it does not change the puzzle state.
            source.Play();
        }
        if (other.gameObject.name == "PuzzleObject" && other.GetComponent<Interactables>().matchID == 4)
        {
            hasObject = true;
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.name == "PuzzleObject" && other.GetComponent<Interactables>().matchID == 4)
        {
            // Repeating the check on stay catches a piece already inside when this trigger starts.
            hasObject = true;
        }
    }
}
