/*
 * Runs the pause and options menus and the ending screen. Start fills the resolution dropdown from
 * Screen.resolutions and hides the menus and the cursor. Update toggles pause on Escape. Once any
 * static EndGame flag is true, it shows the ending UI with the picture for each raised flag. The
 * other public methods pass their argument on to the audio mixer, quality level, fullscreen or
 * resolution settings.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class PauseMenuManager : MonoBehaviour {

    public GameObject pauseMenu;
    public GameObject optionsMenu;

    public GameObject endGameUI;
    public GameObject endingPic1;
    public GameObject endingPic2;
    public GameObject endingPic3;

    public AudioMixer master;

    public static bool EndGame1 = false;
    public static bool EndGame2 = false;
    public static bool EndGame3 = false;

    public static bool isPaused;

    Resolution[] myRes;
    public Dropdown resDrop;
	// Use this for initialization
	void Start () {

        myRes = Screen.resolutions;

        resDrop.ClearOptions();

        Cursor.visible = false;

        List<string> resOption = new List<string>();

        int currentResIndex = 0;

        for (int i = 0; i < myRes.Length; i++)
        {
            string option = myRes[i].width + "x" + myRes[i].height;

            resOption.Add(option);

            // Screen.resolutions can list the same size at several refresh rates, and the loop
            // keeps the last match. If nothing matches, the index stays 0.
            if (myRes[i].width == Screen.currentResolution.width)
            {
                if(myRes[i].height == Screen.currentResolution.height)
                {
                    currentResIndex = i;
                }
            }
        }

        resDrop.AddOptions(resOption);
        // Options are added in myRes order, so a dropdown index is also a myRes index, which
        // updateResolution relies on.
        resDrop.value = currentResIndex;
        resDrop.RefreshShownValue();

        pauseMenu.SetActive(false);
        optionsMenu.SetActive(false);

        endGameUI.SetActive(false);
        endingPic1.SetActive(false);
        endingPic2.SetActive(false);
        endingPic3.SetActive(false);
	}

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isPaused)
            {
                ResumeGame();
            }
            else
            {
                PauseGame();
            }
        }

        if(EndGame1 || EndGame2 || EndGame3)
        {
            endGameUI.SetActive(true);
            EndGame();
        }
    }

    void EndGame()
    {
        if (EndGame1)
        {
            endingPic1.SetActive(true);
        }

        if (EndGame2)
        {
            endingPic2.SetActive(true);
        }

        if (EndGame3)
        {
            endingPic3.SetActive(true);
        }
    }

    void PauseGame()
    {
        pauseMenu.SetActive(true);
        Cursor.visible = true;
        // A time scale of 0 stops FixedUpdate and WaitForSeconds timers, while Update still runs,
        // so Escape can still resume.
        Time.timeScale = 0f;
        isPaused = true;
    }

    public void ResumeGame()
    {
        pauseMenu.SetActive(false);
        // The options panel is hidden here too, so resuming from it leaves no menu open.
        optionsMenu.SetActive(false);
        Cursor.visible = false;
        Time.timeScale = 1f;
        isPaused = false;
    }

    public void OpenOptions()
    {
        optionsMenu.SetActive(true);
        pauseMenu.SetActive(false);
    }

    public void Return()
    {
        optionsMenu.SetActive(false);
        pauseMenu.SetActive(true);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void Volume(float vol)
    {
        // AudioMixer.SetFloat returns false and changes nothing when no exposed parameter has this
        // name. The return value is ignored here.
        master.SetFloat("MasterVolume", vol);
    }

    public void SoundEffects (float vol)
    {
        master.SetFloat("SoundEffectsMaster", vol);
    }

    public void QualityLevel(int qualityInt)
    {
        QualitySettings.SetQualityLevel(qualityInt);
    }

    public void FullScreenMode(bool isFull)
    {
        Screen.fullScreen = isFull;
    }

    public void updateResolution(int resIndex)
    {
        Resolution curRes = myRes[resIndex];
        Screen.SetResolution(curRes.width, curRes.height, Screen.fullScreen);
    }
}
