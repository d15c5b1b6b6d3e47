/*
 * On enable, when an EventSystem is assigned, clears its selection 0.1 seconds later through a
 * coroutine. Disabling the object stops that pending clear.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;


public class ControlsScreen : MonoBehaviour
{
    [SerializeField]
    private EventSystem eventSystem;
    [SerializeField]
    private FadeCanvasGroup landScapeControls;
    [SerializeField]
    private FadeCanvasGroup portraitControls;

    private void OnEnable()
    {
        if (eventSystem != null)
        {
            StartCoroutine(DelayedSet());
        }
    }

    private IEnumerator DelayedSet()
    {
        // The clear happens only after this 0.1 second wait, not in the same frame as OnEnable.
        yield return new WaitForSeconds(0.1f);
        eventSystem.SetSelectedGameObject(null);
    }

    private void OnDisable()
    {
        // Stops the delayed clear if the screen is disabled before the 0.1 second wait ends.
        StopAllCoroutines();
    }
}
