/*
 * Hides both arrow hints at start, shows the first set 6 s later, waits for any of W, A, S or D,
 * then hides it and shows the second set 6 s after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowsFadeIn : MonoBehaviour {

    public GameObject arrows;
    public GameObject MoveOffScreenArrows;
	// Use this for initialization
	void Start () {
        arrows.SetActive(false);
        MoveOffScreenArrows.SetActive(false);

        StartCoroutine(startFade());
	}

    IEnumerator startFade()
    {
        yield return new WaitForSeconds(6f);

        arrows.SetActive(true);

        // Yielding null re-checks once per rendered frame, which matches the one-frame window that
        // GetKeyDown reports.
        while(!Input.GetKeyDown(KeyCode.W) && !Input.GetKeyDown(KeyCode.A) && !Input.GetKeyDown(KeyCode.S) && !Input.GetKeyDown(KeyCode.D))
        {
            yield return null;
        }

        StartCoroutine(startArrows());
        
        arrows.SetActive(false);
    }

    IEnumerator startArrows()
    {
        yield return new WaitForSeconds(6f);

        MoveOffScreenArrows.SetActive(true);
    }
}
