/*
 * Wraps one credits card whose CanvasGroup is faded in and out by a FadeCanvasGroup using the
 * public fade times. Setup caches both components and sets the starting alpha, so it has to run
 * before FadeIn or FadeOut.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(FadeCanvasGroup))]
[RequireComponent(typeof(CanvasGroup))]
public class CreditTitleCard : MonoBehaviour
{
    private FadeCanvasGroup fadeCanvasGroup;
    private CanvasGroup canvasGroup;

    public float fadeInTime = 0.5f;
    public float fadeOutTime = 0.5f;
    public float duration = 5.0f;

    public void Setup(bool show)
    {
        fadeCanvasGroup = GetComponent<FadeCanvasGroup>();
        canvasGroup = GetComponent<CanvasGroup>();
        // This sets the alpha directly with no fade: 1 shows the card at once and 0 hides it.
        canvasGroup.alpha = show ? 1.0f : 0.0f;
    }

    public void FadeIn()
    {
        fadeCanvasGroup.FadeCanvas(1, fadeInTime);
    }

    public void FadeOut()
    {
        fadeCanvasGroup.FadeCanvas(0, fadeOutTime);
    }

    public void OnDisable()
    {
    }
}
