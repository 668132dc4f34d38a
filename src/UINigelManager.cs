using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Title-screen bird: after 10 seconds it flies in (state 3) for one second, then rests (state 1).
/// </summary>
public class UINigelManager : MonoBehaviour
{
    public Animator anim;
    private bool isResting;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(IntroWaitTime());
    }

    // Update is called once per frame
    void Update()
    {
        // State 1 is reasserted every frame while resting, overriding other states until play is
        // pressed.
        if (isResting == true)
        {
            anim.SetInteger("AnimState", 1);
        }
    }

    public void PlayerPressedPlay()
    {
        // A press before the intro ends stops it from bringing the bird back to rest.
        StopAllCoroutines();
        isResting = false;
        anim.SetInteger("AnimState", 2);
    }

    IEnumerator InComingNigel()
    {
        isResting = false;
        anim.SetInteger("AnimState", 3);
        yield return new WaitForSeconds(1f);
        isResting = true;
    }

    IEnumerator IntroWaitTime()
    {
        yield return new WaitForSeconds(10f);
        StartCoroutine(InComingNigel());
    }
}
