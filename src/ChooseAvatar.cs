/*
 * Stores the chosen avatar gender in the game options and, if a next panel is assigned, opens that
 * panel through the panel manager.
 */
using UnityEngine;

public class ChooseAvatar : MonoBehaviour
{
    [SerializeField]
    private Animator nextPanel;


    public void SetAvatar(bool female)
    {
        GameOptions.instance.femaleAvatar = female;

        if (nextPanel != null)
        {
            PanelManager.instance.OpenPanel(nextPanel);
        }
    }
}
