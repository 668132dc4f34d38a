/*
 * Plays its sound when Space is pressed while Nigel overlaps it. It destroys itself on touching an
 * object whose name equals DestroyerTag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PuzzlePieceDestroyer : MonoBehaviour
{
    private AudioSource source;
    [Tooltip("This is the tag string, this object will be destoryed after touching the object with this string")]
    public string DestroyerTag;
    private bool isNigelNear;

    // Start is called before the first frame update
    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    // Space lasts one rendered frame, which may have no physics step, so it is read here.
    void Update()
    {
        if (isNigelNear == true && Input.GetKeyDown(KeyCode.Space))
        {
            source.Play();
        }
    }

    IEnumerator waitToDestroy()
    {
        source.Play();
        yield return new WaitForSeconds(source.clip.length);
        Destroy(this.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Compares the other object's name, not its Unity tag, with DestroyerTag.
        if (other.gameObject.name == DestroyerTag)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.name == "Nigel")
        {
            // Set on every step of overlap and cleared on exit, so Update sees Nigel's presence.
            isNigelNear = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.name == "Nigel")
        {
            isNigelNear = false;
        }
    }
}
