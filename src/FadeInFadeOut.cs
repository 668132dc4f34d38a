using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen fade: a scene starts covered by the overlay image and fades clear. beginFade(1) covers
/// the screen again, beginFade(-1) clears it, and both return the fade's length in seconds.
/// </summary>
public class FadeInFadeOut : MonoBehaviour
{
    public Image fadeImage;
    public float fadeTime = 1f;
    private float alpha = 1f;
    private int fadeDirection = -1;

    void Update()
    {
        alpha = Mathf.Clamp01(alpha + fadeDirection * Time.deltaTime / fadeTime);
        fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, alpha);
    }

    public float beginFade(int direction)
    {
        fadeDirection = direction;
        return fadeTime;
    }
}
