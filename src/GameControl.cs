/*
 * Runs the day cycle and the match count while WorldScene is active. DayTimer grows each frame and
 * wraps to 0 past MaxDayTime. Fixed windows of it change the camera background colour and switch
 * the static morning, afternoon and night flags. Each flag switch raises
 * PostProcessingController.hasChangedTime so that class reapplies its hue curve. matchAmount is
 * reset on Start and after each scene load, and the end-game fade runs once when it reaches 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameControl : MonoBehaviour {

    public static GameControl control;
    public float DayTimer;
    public float speed;
    public float MaxDayTime;
    public GameObject nigel;
    public GameObject endGame;

    private Camera myCamera;
    private bool gameHasEnded;

    //days
    public static bool isMorning;
    public static bool isAfternoon;
    public static bool isNight;

    //matching things
    public static int matchAmount = 4;

    public static bool sheepPuzzleDone;
    public static bool hedgehogPuzzleDone;
    public static bool kiwiPuzzleDone;
    public static bool penguinPuzzleDone;
    public static bool fishPuzzleDone;

    private Color currentCameraColor;
    public Color morningSkyColor;
    public Color afternoonSkyColor;
    public Color nightSkyColor;
    
    public bool showGUI = false;

    private float startTime;
    private float t;

    public GameObject ImageGO;

	private void Awake () {
        endGame.SetActive(false);
        myCamera = Camera.main;
        currentCameraColor = morningSkyColor;
	}

    private void Start()
    {
        endGame.SetActive(false);

        matchAmount = 0;
        sheepPuzzleDone = false;
        hedgehogPuzzleDone = false;
        kiwiPuzzleDone = false;
        penguinPuzzleDone = false;
        fishPuzzleDone = false;

        startTime = Time.time;
    }

    void Update()
    {
        if(SceneManager.GetActiveScene().name == "WorldScene")
        {
            // Color.Lerp clamps t to 1, so with speed 0.5 the blend is complete 2 s after Start,
            // and colour changes after that jump straight to their target.
            t = (Time.time - startTime) * speed;

            DayTimer += Time.deltaTime;

            if (DayTimer > MaxDayTime)
            {
                DayTimer = 0;

                myCamera.backgroundColor = Color.Lerp(currentCameraColor, morningSkyColor, t);
            }

            if (DayTimer > 25f && DayTimer < 38f)
            {
                myCamera.backgroundColor = Color.Lerp(currentCameraColor, afternoonSkyColor, t);
                // Because the target is stored at once, later frames in this window lerp from
                // afternoon to afternoon and so hold that colour.
                currentCameraColor = afternoonSkyColor;
            }

            if (DayTimer > 38f && DayTimer < 50f)
            {
                myCamera.backgroundColor = Color.Lerp(currentCameraColor, nightSkyColor, 1);
                currentCameraColor = nightSkyColor;
            }

            //post processing time set up
            if (DayTimer > 0 && DayTimer < 2f)
            {
                isNight = false;
                isMorning = true;
                PostProcessingController.hasChangedTime = true;
            }

            if (DayTimer > 25f && DayTimer < 28f)
            {
                isMorning = false;
                isAfternoon = true;
                PostProcessingController.hasChangedTime = true;
            }

            if (DayTimer > 38f && DayTimer < 41f)
            {
                isAfternoon = false;
                isNight = true;
                PostProcessingController.hasChangedTime = true;
            }

            // FadeIntoEndGame sets gameHasEnded before its first yield, so by the next frame this
            // check no longer passes.
            if (matchAmount == 5 && !gameHasEnded)
            {
                StartCoroutine(FadeIntoEndGame());
            }
        }
        
    }

    private void OnLevelWasLoaded()
    {
        endGame.SetActive(false);

        matchAmount = 0;
        sheepPuzzleDone = false;
        hedgehogPuzzleDone = false;
        kiwiPuzzleDone = false;
        penguinPuzzleDone = false;
        fishPuzzleDone = false;
    }

    IEnumerator FadeIntoEndGame()
    {
        gameHasEnded = true;

        // The float that beginFade returns is used as the wait, so the end-game objects switch on
        // only once that time has passed.
        float fadeInTime = ImageGO.GetComponent<FadeInFadeOut>().beginFade(1);

        yield return new WaitForSeconds(fadeInTime);

        endGame.SetActive(true);

        nigel.transform.position = new Vector3(0f, -2f, nigel.transform.position.z);
        ImageGO.GetComponent<FadeInFadeOut>().beginFade(-1);
    }
}
