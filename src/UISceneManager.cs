using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Title fade overlay.
/// </summary>
public class UISceneManager : MonoBehaviour
{

    public Image FadeInImage;

    private GameObject ImageGO;
    bool timeToFade;
    bool startFade;


    // Start is called before the first frame update
    void Start()
    {
        timeToFade = false;
        FadeInImage.color = Color.clear;
        ImageGO = FadeInImage.gameObject;
        ImageGO.SetActive(false);
    }

    public void PressedStart()
    {
        StartCoroutine(FadeInToNextScene());
    }

    IEnumerator FadeInToNextScene()
    {
        ImageGO.SetActive(true);
        // The overlay fades from clear to white over one second, then the next scene in build
        // order loads.
        float fadeTime = 0f;
        while (fadeTime < 1f)
        {
            fadeTime += Time.deltaTime;
            FadeInImage.color = Color.Lerp(Color.clear, Color.white, fadeTime);
            yield return null;
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            StartCoroutine(FadeInToNextScene());
        }
    }
}
