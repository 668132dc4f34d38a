/*
 * Changes the vignette and hue curve of the post-processing profile, driven by static flags that
 * other classes raise. Start sets a black vignette at 0.51 and picks the hue curve from
 * GameControl's time-of-day flags. Update starts ChangeToPink while startLoveSequence is set and
 * ChangeColorGrading while hasChangedTime is set. Each coroutine clears its flag when its wait
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

public class PostProcessingController : MonoBehaviour
{
    public PostProcessingProfile postProfile;

    private Color originalColor;
    private float originalIntensity;

    public Color pinkColor;

    //times
    public static bool isMorning;
    public static bool isAfterNoon;
    public static bool isNight;

    public static bool hasChangedTime = false;

    public static bool startLoveSequence = false;

    public ColorGradingCurve dayCurve;
    public ColorGradingCurve afterNoonCurve;
    public ColorGradingCurve nightCurve;

    // Use this for initialization
    void Start()
    {
        //vignette variables
        originalColor = Color.black;
        // ChangeToPink restores this intensity when its pink phase ends.
        originalIntensity = 0.51f;

        var settings = postProfile.vignette.settings;
        var grading = postProfile.colorGrading.settings;

        settings.color = originalColor;
        settings.intensity = originalIntensity;
        postProfile.vignette.settings = settings;

        //setting up color grading for time
        
        if (GameControl.isMorning)
        {
            grading.curves.hueVShue.curve = dayCurve.curve;
        }

        if(GameControl.isAfternoon)
        {
            grading.curves.hueVShue.curve = afterNoonCurve.curve;
        }

        if(GameControl.isNight)
        {
            grading.curves.hueVShue.curve = nightCurve.curve;
        }

        postProfile.colorGrading.settings = grading;
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame that a flag stays true starts another coroutine, so several can run at once
        // until the first one clears the flag.
        if (startLoveSequence)
        {
            StartCoroutine(ChangeToPink());
        }

        if (hasChangedTime)
        {
            StartCoroutine(ChangeColorGrading());
        }
    }

    public IEnumerator ChangeColorGrading()
    {
        var grading = postProfile.colorGrading.settings;


        // When several flags are true, the later check wins, so night overrides afternoon and
        // afternoon overrides morning.
        if (GameControl.isMorning)
        {
            grading.curves.hueVShue.curve = dayCurve.curve;
        }

        if (GameControl.isAfternoon)
        {
            grading.curves.hueVShue.curve = afterNoonCurve.curve;
        }

        if (GameControl.isNight)
        {
            grading.curves.hueVShue.curve = nightCurve.curve;
        }

        postProfile.colorGrading.settings = grading;

        yield return new WaitForSeconds(2f);

        hasChangedTime = false;
    }

    public IEnumerator ChangeToPink()
    {
        var Vsettings = postProfile.vignette.settings;
        var grading = postProfile.colorGrading.settings;
        
        Vsettings.color = pinkColor;
        Vsettings.intensity = 0.75f;
        postProfile.vignette.settings = Vsettings;

        // The 9 s matches the wait in LoveAreaManager.makeHeart, so the pink vignette lasts as
        // long as the heart.
        yield return new WaitForSeconds(9f);

        Vsettings.color = originalColor;
        Vsettings.intensity = originalIntensity;
        postProfile.vignette.settings = Vsettings;

        startLoveSequence = false;
    }
}
