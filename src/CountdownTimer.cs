/*
 * Shows a countdown in a Text component and ends the round when it runs out. StartTimer turns a
 * duration into an absolute deadline on Time.time. Update only redraws when the whole-second part
 * of the remaining time changes. When time runs out, OutOfTime locks controls, stops the avatar's
 * animation, shows two localized messages and stops the level. DelayedRestart then blinks the
 * display before restarting the game. AddTime moves the deadline. StopTimer either clears the
 * display or keeps the seconds left in finalTime. Update only runs while enabled, which StartTimer
 * sets and StopTimer and OutOfTime clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownTimer : MonoBehaviour
{
    [SerializeField]
    private float displayAlphaValue = 1.0f;
    [SerializeField]
    private GameObject stopwatchIcon;
    [SerializeField]
    private string[] outOfTimeMessage = new string[] { "Out of Time 1", "Out of Time 2" };
    [SerializeField]
    private float timeBeforeRestart = 5.0f;

    private Text timerDisplay;
    private float timeLimit;
    private CanvasGroup canvasGroup;
    public float finalTime;
    private Animator animator;
    private int roundedTime;

    private void Awake()
    {
        timerDisplay = GetComponent<Text>();
        canvasGroup = GetComponent<CanvasGroup>();
        animator = GetComponent<Animator>();
    }

    private void Start()
    {
        enabled = false;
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
        // Hiding uses the CanvasGroup's alpha and leaves the component active, so the countdown
        // keeps running while hidden.
        canvasGroup.alpha = show ? displayAlphaValue : 0;
    }

    public void StartTimer(float duration)
    {
        // The deadline is absolute, so later time checks only compare it against Time.time.
        timeLimit = Time.time + duration;
        RefreshDisplay(timeLimit - Time.time);
        enabled = true;
        // This caches the starting whole second, e.g. a duration of 10.7 gives 10, so Update skips
        // work until the remaining time drops below 10.
        roundedTime = (int)Mathf.Floor(timeLimit - Time.time);
    }

    public void AddTime(float timeToAdd)
    {
        AddTime(timeToAdd, true);
    }

    public void AddTime(float timeToAdd, bool grow)
    {
        timeLimit += timeToAdd;
        if (grow)
            animator.SetTrigger("Bump");
    }

    public void StopTimer()
    {
        StopTimer(true);
    }

    public void StopTimer(bool reset)
    {
        enabled = false;
        if (reset)
        {
            timeLimit = Time.time;
            RefreshDisplay(0);
        }
        else
        {
            // Remaining seconds at the moment of stopping, taken before the deadline is touched.
            finalTime = timeLimit - Time.time;
        }

        // This also cancels a pending DelayedRestart, so stopping during the out-of-time blink
        // prevents the restart.
        StopAllCoroutines();
    }

    private void Update()
    {
        //Quit if it's not time to refresh
        if ((int)Mathf.Floor(timeLimit - Time.time) == roundedTime)
            return;

        // This is reached only when the whole second changed, so the end is detected within the
        // frame the floor value drops.
        if (Time.time >= timeLimit)
        {
            OutOfTime();
        }
        else
        {
            RefreshDisplay(timeLimit - Time.time);
            roundedTime = (int)Mathf.Floor(timeLimit - Time.time);
        }
    }

    private void RefreshDisplay(float timeToDisplay)
    {
        timerDisplay.text = StringUtils.TimeFormat(timeToDisplay);
    }

    private void OutOfTime()
    {
        enabled = false;
        RefreshDisplay(0);
        GameManager.instance.LockControls(true, true);
        GameManager.instance.avatar.GetComponentInChildren<Animator>().SetFloat("Speed", 0.0f);
        HUDManager.instance.DisplayMessage(true, I2.Loc.ScriptLocalization.Get(outOfTimeMessage[0]));
        HUDManager.instance.DisplayMessage(I2.Loc.ScriptLocalization.Get(outOfTimeMessage[1]));
        GameManager.instance.level.LevelStop();
        StartCoroutine(DelayedRestart());
    }

    private System.Collections.IEnumerator DelayedRestart()
    {
        float restartTime = Time.time + timeBeforeRestart;
        // Blinking runs on real time, so it continues even if the time scale is zero, while the
        // restart delay itself follows scaled Time.time.
        float blinkTime = Time.realtimeSinceStartup + 0.25f;

        Hide();

        while (Time.time < restartTime)
        {
            if (Time.realtimeSinceStartup >= blinkTime)
            {
                // Toggles visibility: when the alpha is 0 it shows the display, otherwise it hides
                // it.
                Show(canvasGroup.alpha == 0.0f);
                // The lateness is carried over, e.g. a check 0.03 s past blinkTime schedules the
                // next blink 0.22 s later, which keeps the period near 0.25 s.
                blinkTime = Time.realtimeSinceStartup + 0.25f - (Time.realtimeSinceStartup - blinkTime);
            }
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Back"))
            {
                // Holding Back ends the wait on the next loop check and restarts right away.
                restartTime = Time.time;
            }
            yield return new WaitForEndOfFrame();
        }

        // This makes the display visible again whatever blink state the loop stopped in.
        Show();

        GameManager.instance.Restart();
    }
}
