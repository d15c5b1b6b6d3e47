/*
 * Lets an external caller, such as an animation event or a UI hook, trigger the assigned
 * BackButton. If the reference is unset, it logs an error instead.
 */
using UnityEngine;

public class CreditsEnd : MonoBehaviour
{
    [SerializeField]
    private BackButton backButton;

    public void ActivateBackButton()
    {
        if (backButton == null)
        {
            Debug.LogError("No backButton reference");
            return;
        }
        backButton.Back();
    }
}
