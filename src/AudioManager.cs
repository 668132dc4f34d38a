using UnityEngine;

/// <summary>
/// Plays the music, muted while LoveAreaManager shows a heart.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static bool isMatching;
    private AudioSource source;

    void Start()
    {
        source = GetComponent<AudioSource>();
        source.Play();
    }

    void Update()
    {
        source.mute = isMatching;
    }
}
