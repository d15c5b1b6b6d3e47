using UnityEngine;

public class FadeCanvasGroup : MonoBehaviour
{
    private float fadeStartTime;
    private float fadeDuration;
    private float startAlphaValue;
    private float targetAlphaValue;

    private CanvasGroup canvasGroup;
    private bool fade;

    void Awake()
    {
        // Update runs only while a fade is in progress, and FadeCanvas turns it on.
        enabled = false;
    }

    /// <summary>
    /// Fades the alpha of the canvas group component to the given value over a given time.
    /// </summary>
    /// <param name="targetAlpha">Target alpha of the component.</param>
    /// <param name="time">Time until the alpah reaches the target value.</param>
    public void FadeCanvas(float targetAlpha, float time)
    {
        if (canvasGroup == null)
            canvasGroup = GetComponent<CanvasGroup>();

        // A zero duration sets the alpha at once and skips the per-frame fade.
        if (time == 0f)
        {
            canvasGroup.alpha = targetAlpha;
            enabled = false;
            return;
        }

        targetAlphaValue = Mathf.Clamp01(targetAlpha);
        fadeDuration = time;
        startAlphaValue = canvasGroup.alpha;
        // Unscaled time keeps the fade running even when Time.timeScale is 0.
        fadeStartTime = Time.unscaledTime;
        enabled = true;
    }

    void Update()
    {
        // Example: from 0 to 1 over 2 s, after 0.5 s the progress is 0.25 and the alpha is 0.25.
        float fadeProgress = Mathf.Clamp01((Time.unscaledTime - fadeStartTime) / fadeDuration);

        canvasGroup.alpha = Mathf.Lerp(startAlphaValue, targetAlphaValue, fadeProgress);

        // The lerp lands exactly on the target once progress reaches 1, so this check ends the
        // fade.
        if (canvasGroup.alpha == targetAlphaValue)
            enabled = false;

    }
}
