/*
 * In every frame where nothing is selected in the current EventSystem, selects its first selected
 * object again, so navigation input always has a target.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class ControllerRefocus : MonoBehaviour
{
    private void Update()
    {
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            Debug.Log("Reselecting first input");
            EventSystem.current.SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);
        }
    }
}
