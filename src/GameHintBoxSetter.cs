/*
 * Keeps parallel arrays of keyboard, joystick and mobile hint objects, each with a FadeCanvasGroup
 * and a CanvasGroup. On enable, the set matching InputSourceDetection.usingJoystick is shown.
 * SelectHintBox starts a coroutine that, for each index in turn, fades out the visible box of the
 * other input type. It waits for that fade to finish before deactivating the box, then activates
 * and fades in the matching box. HideAll clears every box instantly, and it runs on Awake and on
 * disable together with stopping any running sequence.
 */
using UnityEngine;

/// <summary>
/// Toggles between two gameobject sets of hints (i.e. a message about using the keyboard and the same hint for the joystick)
/// </summary>
public class GameHintBoxSetter : MonoBehaviour
{
    [SerializeField]
    private GameObject[] keyboardHintBox;
    [SerializeField]
    private GameObject[] joystickHintBox;
    [SerializeField]
    private GameObject[] mobileHintBox;
    private FadeCanvasGroup[] mobileCanvasGroup;
    [SerializeField]
    private float fadeSpeed = 0.2f;

    private InputSourceDetection sourceDetection;
    private FadeCanvasGroup[] keyboardCanvasGroup;
    private FadeCanvasGroup[] joystickCanvasGroup;

    void Awake()
    {
        // Every per-box loop runs over the keyboard count, so the joystick array has to be at
        // least that long. The mobile array may be shorter and is bounds-checked.
        keyboardCanvasGroup = new FadeCanvasGroup[keyboardHintBox.Length];
        joystickCanvasGroup = new FadeCanvasGroup[joystickHintBox.Length];
        mobileCanvasGroup = new FadeCanvasGroup[mobileHintBox.Length];

        for (int i = 0; i < keyboardHintBox.Length; i++)
        {
            keyboardCanvasGroup[i] = keyboardHintBox[i].GetComponent<FadeCanvasGroup>();
            joystickCanvasGroup[i] = joystickHintBox[i].GetComponent<FadeCanvasGroup>();
            if(i < mobileCanvasGroup.Length)
                mobileCanvasGroup[i] = mobileHintBox[i].GetComponent<FadeCanvasGroup>();
        }

        HideAll();
    }
    void OnEnable()
    {
        sourceDetection = HUDManager.instance.GetComponent<InputSourceDetection>();
        // Whichever input source is current when the object is enabled decides which set fades in.
        SelectHintBox(sourceDetection.usingJoystick);
    }

    void OnDisable()
    {
        HideAll();
        StopAllCoroutines();
    }

    public void HideAll()
    {
        for (int i = 0; i < keyboardHintBox.Length; i++)
        {
            // A fade time of zero hides each box at once instead of animating it.
            keyboardCanvasGroup[i].FadeCanvas(0, 0);
            // Raycast blocking is turned off so hidden boxes cannot catch pointer input.
            keyboardCanvasGroup[i].GetComponent<CanvasGroup>().blocksRaycasts = false;
            keyboardHintBox[i].SetActive(false);

            joystickCanvasGroup[i].FadeCanvas(0, 0);
            joystickCanvasGroup[i].GetComponent<CanvasGroup>().blocksRaycasts = false;
            joystickHintBox[i].SetActive(false);

            if (i < mobileCanvasGroup.Length)
            {
                mobileCanvasGroup[i].FadeCanvas(0, 0);
                mobileCanvasGroup[i].GetComponent<CanvasGroup>().blocksRaycasts = false;
                mobileHintBox[i].SetActive(false);
            }
        }
    }

    public void SelectHintBox(bool joystick)
    {
        StartCoroutine(SetHintBoxSequence(joystick));
    }

    /// <summary>
    /// Boxes are handled one index at a time, and each fade-out is awaited before the next index
    /// starts.
    /// </summary>
    private System.Collections.IEnumerator SetHintBoxSequence(bool joystick)
    {
        if (joystick)
        {
            for (int i = 0; i < keyboardHintBox.Length; i++)
            {
                if (keyboardHintBox[i].activeInHierarchy)
                {
                    // Boxes fade out at half of fadeSpeed and fade in at double it, e.g. 0.1 s out
                    // and 0.4 s in for a fadeSpeed of 0.2.
                    keyboardCanvasGroup[i].FadeCanvas(0, fadeSpeed * 0.5f);
                    // A first frame passes before the enabled flag is polled, and the loop below
                    // waits while the FadeCanvasGroup stays enabled, which it treats as the fade
                    // still running.
                    yield return new WaitForEndOfFrame();
                    while (keyboardCanvasGroup[i].enabled)
                        yield return new WaitForEndOfFrame();
                    keyboardHintBox[i].GetComponent<CanvasGroup>().blocksRaycasts = false;
                    keyboardHintBox[i].SetActive(false);
                }
                if (joystickHintBox[i].activeInHierarchy == false)
                {
                    // The box is made clickable and activated before its fade starts. This branch
                    // does not wait for the fade-in to finish.
                    joystickHintBox[i].GetComponent<CanvasGroup>().blocksRaycasts = true;
                    joystickHintBox[i].SetActive(true);
                    joystickCanvasGroup[i].FadeCanvas(1, fadeSpeed * 2);
                }
            }
        }
        else
        {
            for (int i = 0; i < keyboardHintBox.Length; i++)
            {
                if (joystickHintBox[i].activeInHierarchy)
                {
                    joystickCanvasGroup[i].FadeCanvas(0, fadeSpeed * 0.5f);
                    yield return new WaitForEndOfFrame();
                    while (joystickCanvasGroup[i].enabled)
                        yield return new WaitForEndOfFrame();
                    joystickHintBox[i].GetComponent<CanvasGroup>().blocksRaycasts = false;
                    joystickHintBox[i].SetActive(false);
                }
                if (keyboardHintBox[i].activeInHierarchy == false)
                {
                    keyboardHintBox[i].GetComponent<CanvasGroup>().blocksRaycasts = true;
                    keyboardHintBox[i].SetActive(true);
                    keyboardCanvasGroup[i].FadeCanvas(1, fadeSpeed * 2);
                }
            }
        }
    }
}
