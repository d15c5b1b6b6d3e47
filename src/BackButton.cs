/*
 * Returns from a menu panel, either when called from the UI or when the cross-platform Back button
 * goes down in any frame. With directAccess it closes the current panel and restores play.
 * Otherwise it opens the panel manager's last panel, if useLastPanel is set and one exists, or
 * else its own fixed panel.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class BackButton : MonoBehaviour
{
    [SerializeField]
    private Animator panelToBackTo;
    [SerializeField]
    private bool useLastPanel;
    public bool directAccess;

    private void Update()
    {
        if (CrossPlatformInputManager.GetButtonDown("Back"))
        {
            Back();
        }
    }

    public void Back()
    {
        if (directAccess)
        {
            PanelManager.instance.CloseCurrent();

            GameManager.instance.canShowCursor = false;
            // Sets scaled time back to normal speed, so the game advances again once the panel is
            // gone.
            Time.timeScale = 1;
            GameManager.instance.UnlockControls();
        }
        else if (useLastPanel && PanelManager.instance.lastPanel != null)
        {
            PanelManager.instance.OpenPanel(PanelManager.instance.lastPanel);
        }
        else
        {
            PanelManager.instance.OpenPanel(panelToBackTo);
        }
    }
}
