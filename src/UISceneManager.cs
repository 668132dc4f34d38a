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
        // Colour is set once to a tiny fraction of white, not animated, and no scene load follows
        // the wait.
        FadeInImage.color = Color.Lerp(Color.clear, Color.white, 1f * Time.deltaTime);
        yield return new WaitForSeconds(1f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            StartCoroutine(FadeInToNextScene());
        }
    }
}
