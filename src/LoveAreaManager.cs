using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A trigger zone that pairs things by ID. A creature area matches one Interactable whose matchID
/// equals PairID. An object area counts matchable Interactables entering and compares the first
/// two IDs.
/// </summary>
public class LoveAreaManager : MonoBehaviour {

    public int PairID;
    public bool isCreature = false;

    private int amount;
    private int firstID;
    private int secondID;
    private bool hasMatched;

    public GameObject heart;
    public GameObject heartParticles;

    private AudioSource source;

	void Start () {
        heart.SetActive(false);
        heartParticles.SetActive(false);
        source = GetComponent<AudioSource>();

        // The puzzle flags are cleared only when no match has been made yet, so an area starting
        // mid-game leaves progress as it is.
        if (GameControl.matchAmount == 0)
        {
            GameControl.sheepPuzzleDone = false;
            GameControl.hedgehogPuzzleDone = false;
            GameControl.kiwiPuzzleDone = false;
            GameControl.penguinPuzzleDone = false;
            GameControl.fishPuzzleDone = false;
        }
	}

    IEnumerator makeHeart()
    {
        // An area makes one pair, so an entry that comes again, or alongside, is not counted twice.
        if (hasMatched == true)
        {
            yield break;
        }
        hasMatched = true;

        AudioManager.isMatching = true;
        PostProcessingController.startLoveSequence = true;

        heart.SetActive(true);
        heartParticles.SetActive(true);
        source.Play();

        // The heart lasts 9 s, the same length as the pink vignette in PostProcessingController.
        // The match counts only once this wait ends.
        yield return new WaitForSeconds(9f);

        // GameControl ends the game when this reaches 5.
        GameControl.matchAmount += 1;

        AudioManager.isMatching = false;

        heart.SetActive(false);
        heartParticles.SetActive(false);
        source.Stop();
    }
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Interactable")
        {
            //if its a creature
            if (isCreature)
            {
                if (PairID == other.gameObject.GetComponent<Interactables>().matchID)
                {
                    StartCoroutine(makeHeart());
                }
                else
                {
                    Debug.Log("Has Not Matched");
                }
            }

            //if its an object
            if (!isCreature)
            {
                // Only a matchable item takes slot 1 or 2; another would leave its slot's ID unset.
                if (other.gameObject.GetComponent<Interactables>().IsMatchable)
                {
                    amount += 1;
                }

                if (amount == 1 && other.gameObject.GetComponent<Interactables>().IsMatchable)
                {
                    firstID = other.gameObject.GetComponent<Interactables>().matchID;
                }
                else if(amount == 2 && other.gameObject.GetComponent<Interactables>().IsMatchable)
                {
                    secondID = other.gameObject.GetComponent<Interactables>().matchID;
                }
            }
        }
        
        // && short-circuits, so GetComponent runs only on objects that carry the AI tag.
        if(other.gameObject.tag == "AiInteractable" && PairID == other.gameObject.GetComponent<AiFollowMovement>().matchID)
        {
            StartCoroutine(makeHeart());
        }

        if (other.gameObject.tag == "AiLover" && PairID == other.gameObject.GetComponent<AiMovement>().matchID)
        {
            StartCoroutine(makeHeart());
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Interactable" && isCreature == false)
        {
            if (amount == 2)
            {
                if (firstID == secondID)
                {
                    Debug.Log("We have a match");
                }
                else
                {
                    // A mismatched pair resets the count so the next two entries are compared
                    // afresh. firstID and secondID keep their old values until they are
                    // overwritten.
                    amount = 0;
                }
            }
        }
    }
}
