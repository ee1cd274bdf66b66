using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen image that fades the screen to black (fade) or clear (no fade).
/// </summary>
public class FadeCanvas : MonoBehaviour
{
    public static FadeCanvas instance;

    public Image fadeImage;
    // Alpha change per second.
    public float speed;
    // The screen starts black, until setFade(false) is called.
    public bool fade = true;

    void Awake()
    {
        instance = this;
    }

    public void setFade(bool fade)
    {
        this.fade = fade;
    }

    void Update()
    {
        Color color = fadeImage.color;
        color.a = Mathf.MoveTowards(color.a, fade ? 1 : 0, speed * Time.deltaTime);
        fadeImage.color = color;
    }
}
