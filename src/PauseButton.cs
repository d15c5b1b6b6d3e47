/*
 * Shows or hides a pause button by enabling its Button and setting its CanvasGroup alpha to 1 or
 * 0. Either component may be missing, and a missing one is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseButton : MonoBehaviour
{
    private CanvasGroup canvasGroup;
    private Button button;


    /// <summary>
    /// Counts as visible only at exactly full alpha, which is the value Show(true) sets.
    /// </summary>
    public bool isVisible { get { return canvasGroup.alpha == 1f; } }


    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        button = GetComponent<Button>();
    }


    public void Show()
    {
        Show(true);
    }


    public void Hide()
    {
        Show(false);
    }


    public void Show(bool show)
    {
        if (button != null)
        {
            button.enabled = show;
        }

        if (canvasGroup != null)
        {
            if (show)
            {
                canvasGroup.alpha = 1f;
            }
            else
            {
                canvasGroup.alpha = 0f;
            }
        }
    }
}
