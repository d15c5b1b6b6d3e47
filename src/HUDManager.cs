/*
 * Central HUD access point. It holds the message boxes, score, inventory, countdown timer, pause
 * button, skip message, loading screen and level-end panels. Most members are show/hide pairs that
 * pass a bool to a single worker method. DisplayMessage writes to the normal or big text box and
 * may start a coroutine that hides both boxes after a set time. StopAllCoroutines cancels any
 * pending hide whenever a new message, a hide or a Reset comes in. LevelTally clears the gameplay
 * HUD and opens the tally panel through PanelManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HUDManager : MonoBehaviour
{
    public Canvas mainCanvas;

    public RectTransform inventoryBox;
    public Image[] inventoryElements;

    [SerializeField]
    private Text messageBox;
    [SerializeField]
    private Text bigMessageBox;
    [SerializeField]
    private GameObject skipMessage;

    public Text scoreBox;

    public CountdownTimer countdownTimer;

    public PauseButton pauseButton;

    [SerializeField]
    private GameObject loadingScreen;

    public LevelTally levelTally;
    public LevelComplete levelComplete;

    [SerializeField]
    private GameObject timeBonusFeedback;

    private static HUDManager _instance;

    public static HUDManager instance
    {
        get
        {
            // object.Equals compares references, skipping Unity's overloaded null check, so an
            // instance that was destroyed but is still referenced is returned as it is.
            if (object.Equals(_instance, null))
            {
                Object[] objs = FindObjectsOfType(typeof(HUDManager));

                if (objs != null && objs.Length > 0)
                    _instance = objs[0] as HUDManager;
            }
            if (object.Equals(_instance, null))
            {
                GameObject gameObj = new GameObject("HUDManager", typeof(HUDManager));
                _instance = gameObj.GetComponent<HUDManager>();
            }

            return _instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        HideMessage();
        // The pause button starts deactivated until something calls ShowPauseButton.
        pauseButton.gameObject.SetActive(false);
    }

    public void Reset()
    {
        UpdateInventoryBox();

        // This also stops any DelayedHideMessage that is still pending.
        StopAllCoroutines();
        bigMessageBox.enabled = false;
        messageBox.enabled = false;
    }

    // Loading
    public void ShowLoadingScreen()
    {
        ShowLoadingScreen(true);
    }
    public void HideLoadingScreen()
    {
        ShowLoadingScreen(false);
    }
    public void ShowLoadingScreen(bool show)
    {
        loadingScreen.SetActive(show);
    }

    // Inventory
    public void ShowInventoryBox()
    {
        ShowInventoryBox(true);
    }
    public void HideInventoryBox()
    {
        ShowInventoryBox(false);
    }
    public void ShowInventoryBox(bool show)
    {
        inventoryBox.gameObject.SetActive(show);
    }
    public void UpdateInventoryBox()
    {
        if (!inventoryBox.gameObject.activeInHierarchy)
            return;
    }

    // Score
    public void ShowScoreBox()
    {
        ShowScoreBox(true);
    }
    public void HideScoreBox()
    {
        ShowScoreBox(false);
    }
    public void ShowScoreBox(bool show)
    {
        scoreBox.enabled = show;
        // The text is refreshed on both show and hide, so the next reveal never shows an old
        // score.
        UpdateScoreBox();
    }
    public void UpdateScoreBox()
    {
        // "N0" adds the culture's digit grouping and no decimals, e.g. 12345 shows as 12,345 in an
        // English culture.
        scoreBox.text = GameManager.instance.score.ToString("N0");
    }

    // Timer
    public void ShowTimer()
    {
        ShowTimer(true);
    }
    public void HideTimer()
    {
        ShowTimer(false);
    }
    public void ShowTimer(bool show)
    {
        countdownTimer.Show(show);
    }
    public void StartTimer(float duration)
    {
        countdownTimer.StartTimer(duration);
    }
    public void StopTimer()
    {
        StopTimer(true);
    }
    public void StopTimer(bool reset)
    {
        countdownTimer.StopTimer(reset);
    }

    public void ShowPauseButton()
    {
        ShowPauseButton(true);
    }
    public void HidePauseButton()
    {
        ShowPauseButton(false);
    }
    public void ShowPauseButton(bool show)
    {
        pauseButton.Show(show);
    }

    // Skip Message
    public void ShowSkipMessage()
    {
        ShowSkipMessage(true);
    }
    public void HideSkipMessage()
    {
        ShowSkipMessage(false);
    }
    public void ShowSkipMessage(bool show)
    {
        skipMessage.SetActive(show);
    }
    public void SetSkipMessageHint(bool joystick)
    {
        // The hint is changed only while the skip message is visible, because the
        // GameHintBoxSetter picks the input source again each time it is enabled.
        if (skipMessage.activeInHierarchy)
        {
            skipMessage.GetComponent<GameHintBoxSetter>().SelectHintBox(joystick);
        }
    }

    //Messages
    public void DisplayMessage(string textToShow)
    {
        DisplayMessage(false, textToShow, 0);
    }
    public void DisplayMessage(string textToShow, float duration)
    {
        DisplayMessage(false, textToShow, duration);
    }
    public void DisplayMessage(string textToShow, float duration, float opacity)
    {
        DisplayMessage(false, textToShow, duration, opacity);
    }

    public void DisplayMessage(bool bigMessage, string textToShow)
    {
        DisplayMessage(bigMessage, textToShow, 0);
    }
    public void DisplayMessage(bool bigMessage, string textToShow, float duration)
    {
        DisplayMessage(bigMessage, textToShow, duration, 1.0f);
    }
    public void DisplayMessage(bool bigMessage, string textToShow, float duration, float opacity)
    {
        // This cancels the previous message's hide timer, so a new message is not cut short by an
        // older duration.
        StopAllCoroutines();
        if (bigMessage == true)
        {
            bigMessageBox.text = textToShow;
            // A zero-duration CrossFadeAlpha sets the opacity at once. This also undoes any
            // earlier fade on the same box.
            bigMessageBox.CrossFadeAlpha(opacity, 0, true);
            bigMessageBox.enabled = true;
            // Moving the box to the last sibling position draws it above the other children of its
            // parent.
            bigMessageBox.transform.SetAsLastSibling();
        }
        else
        {
            messageBox.text = textToShow;
            messageBox.CrossFadeAlpha(opacity, 0, true);
            messageBox.enabled = true;
            messageBox.transform.SetAsLastSibling();
        }

        // With a duration of 0 or less, the message stays until HideMessage, Reset or another call
        // replaces it.
        if (duration > 0)
        {
            StartCoroutine(DelayedHideMessage(duration));
        }
    }
    public void HideMessage()
    {
        messageBox.enabled = false;
        bigMessageBox.enabled = false;
        StopAllCoroutines();
    }
    private System.Collections.IEnumerator DelayedHideMessage(float duration)
    {
        yield return new WaitForSeconds(duration);
        // Both boxes are hidden, whichever one showed the message.
        messageBox.enabled = false;
        bigMessageBox.enabled = false;
    }

    public void SpawnTimeBonus(Transform spawner, int bonusValue)
    {
        if (timeBonusFeedback != null)
        {
            GameObject newTimeBonusFeedback = Instantiate(timeBonusFeedback, new Vector3(spawner.position.x, spawner.position.y, 0), Quaternion.identity);
            // Passing false keeps the prefab's local layout values instead of converting its world
            // position into canvas space.
            newTimeBonusFeedback.transform.SetParent(mainCanvas.transform, false);
            // FollowGameObject then repositions the feedback each frame over the spawner on
            // screen.
            newTimeBonusFeedback.GetComponent<FollowGameObject>().transformToFollow = spawner;
            Text bonusText = newTimeBonusFeedback.GetComponentInChildren<Text>();
            // This builds the label, e.g. a bonusValue of 5 gives "+5s".
            bonusText.text = "+" + bonusValue + "s";
        }
    }

    public void LevelTally()
    {
        LevelTally(true);
    }
    public void LevelTally(bool loadNextLevelOnExit)
    {
        HideMessage();
        HideInventoryBox();
        HideScoreBox();
        HideTimer();
        // This flag is set before the panel opens, so the tally knows what to do when it closes.
        levelTally.loadNextLevelOnExit = loadNextLevelOnExit;
        PanelManager.instance.OpenPanel(levelTally.GetComponent<Animator>());
    }
}
