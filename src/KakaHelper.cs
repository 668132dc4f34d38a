/*
 * Shows a speech bubble whose hint sprite is picked from GameControl.matchAmount when Nigel enters
 * its trigger. The bubble is kept shown while he stays and is hidden three seconds after he
 * leaves. Re-entering stops that pending hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KaKaHelper : MonoBehaviour
{
    public GameObject Bubble;
    public GameObject hintImage;
    public Sprite penguinHint;
    public Sprite sheepHint;
    public Sprite KiwiHint;
    public Sprite FishHint;
    public Sprite hedgeHogHint;
    public Sprite EndHeart;
    private SpriteRenderer hintImageSr;
    private AudioSource source;

    // Start is called before the first frame update
    void Start()
    {
        // hintImage must carry a SpriteRenderer, since hints swap its sprite.
        hintImageSr = hintImage.GetComponent<SpriteRenderer>();
        source = GetComponent<AudioSource>();
        Bubble.SetActive(false);
        hintImage.SetActive(false);
    }

    void hintDecision()
    {
        // Maps the match count to the next hint: 1 kiwi, 2 penguin, 3 fish, 4 hedgehog, 5 the end
        // heart, and 0 or any other value the sheep; e.g. matchAmount 3 shows FishHint.
        switch (GameControl.matchAmount)
        {
            case 5:
                hintImageSr.sprite = EndHeart;
                Bubble.SetActive(true);
                hintImage.SetActive(true);
                break;
            case 4:
                hintImageSr.sprite = hedgeHogHint;
                Bubble.SetActive(true);
                hintImage.SetActive(true);
                break;
            case 3:
                hintImageSr.sprite = FishHint;
                Bubble.SetActive(true);
                hintImage.SetActive(true);
                break;
            case 2:
                hintImageSr.sprite = penguinHint;
                Bubble.SetActive(true);
                hintImage.SetActive(true);
                break;
            case 1:
                hintImageSr.sprite = KiwiHint;
                Bubble.SetActive(true);
                hintImage.SetActive(true);
                break;
            default:
                hintImageSr.sprite = sheepHint;
                Bubble.SetActive(true);
                hintImage.SetActive(true);
                break;
        }
    }

    IEnumerator hint()
    {
        // Hides both objects after three seconds unless StopAllCoroutines runs first.
        yield return new WaitForSeconds(3f);
        Bubble.SetActive(false);
        hintImage.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Nigel" && (other.gameObject.name != "Key" || other.gameObject.name != "Pebble"))
        {
                source.Play();
                hintDecision();
                // The hint is the only coroutine here, so this stops a hide already waiting.
                StopAllCoroutines();
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.name == "Nigel" && (other.gameObject.name != "Key" || other.gameObject.name != "Pebble"))
        {
            // Re-shown on every physics step of overlap, so the bubble stays up while Nigel
            // remains.
            Bubble.SetActive(true);
            hintImage.SetActive(true); 
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.name == "Nigel" && (other.gameObject.name != "Key" || other.gameObject.name != "Pebble"))
        {
            StartCoroutine(hint());
        }
    }
}
