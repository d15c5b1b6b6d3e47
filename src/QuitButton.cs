/*
 * A main-menu quit button that opens a confirmation panel by default. It exits the application
 * only when called with confirm false or when no panel is assigned.
 */
using UnityEngine;

public class QuitButton : MainMenuButton {
    [SerializeField]
    private Animator quitPanel;

    public override void SetStatus() {
        base.SetStatus();
    }

    /// <summary>
    /// Parameterless overload for the UI button, which asks for confirmation.
    /// </summary>
    public void Quit() { Quit(true); }

    public void Quit(bool confirm) {
        if(!confirm || quitPanel == null) {
            Application.Quit();
        } else {
            PanelManager.instance.OpenPanel(quitPanel);
        }
    }
}
