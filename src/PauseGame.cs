/*
 * Pauses and resumes the game by setting Time.timeScale to zero or one, opening the pause panel
 * and locking controls while paused. The panel shows the current level objective, which is
 * refreshed if the language changes during a pause. The HUD inventory, score and timer are raised
 * above the panel. Pause and Back inputs are handled each frame.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityStandardAssets.CrossPlatformInput;

public class PauseGame : MonoBehaviour {

	[SerializeField]
	private Animator pausePanel;

	[SerializeField]
	private PauseButton pauseButton;

	[SerializeField]
	private Text objective;

	[SerializeField]
	private string objectiveHeader;

	private string currentLanguage;

	private void Start() {

		currentLanguage = I2.Loc.LocalizationManager.CurrentLanguage;
	}

	// Update is called once per frame
	void Update () {

		if(Time.timeScale == 0  && currentLanguage != I2.Loc.LocalizationManager.CurrentLanguage) 
			SetObjective();

		if(CrossPlatformInputManager.GetButtonDown("Pause")) {

			// Pause opens only when no panel, or just the media notification, is showing. The same
			// button closes the pause panel.
			if(PanelManager.instance.CurrentPanel == null || PanelManager.instance.CurrentPanel == MediaManager.instance.notificationPanel)
				Pause();
			else if(PanelManager.instance.CurrentPanel == pausePanel)
				UnPause();
		}
		else if(CrossPlatformInputManager.GetButtonDown("Back") && PanelManager.instance.CurrentPanel == pausePanel){
				UnPause();
		}
	}

	public void Toggle() {
		Pause(Time.timeScale > 0f);
	}

	public void Pause() {
		Pause(true);
	}

	public void UnPause() {
		Pause(false);
	}

	public void Pause(bool pause) {
		
		Time.timeScale = pause ? 0f : 1f;

		if(pause) {

			PanelManager.instance.OpenPanel(pausePanel);

			SetObjective();

			// move hud
			PanelManager.instance.inventoryBox.transform.SetAsLastSibling();
			PanelManager.instance.inventoryBox.GetComponent<Image>().enabled = false;

			if(HUDManager.instance.scoreBox.enabled)
				HUDManager.instance.scoreBox.transform.SetAsLastSibling();

			CanvasGroup timer = HUDManager.instance.countdownTimer.GetComponent<CanvasGroup>();

			// A visible timer (non-zero alpha) is brought forward too, while a hidden one stays
			// behind the panel.
			if(timer.alpha != 0f) {

				HUDManager.instance.countdownTimer.transform.SetAsLastSibling();
			}
		}
		else {

			PanelManager.instance.CloseCurrent();
			PanelManager.instance.inventoryBox.GetComponent<Image>().enabled = true;
		}

		GameManager.instance.LockControls(pause, pause);
		GameManager.instance.canShowCursor = pause;
	}

	private void SetObjective() {

		objective.text = I2.Loc.ScriptLocalization.Get("Objective Label") + ": " + I2.Loc.ScriptLocalization.Get(GameManager.instance.level.levelObjective);

		currentLanguage = I2.Loc.LocalizationManager.CurrentLanguage;
	}

	public void RestartLevel() {

		// Unpausing first restores timeScale to one and closes the panel before the restart.
		UnPause();

		GameManager.instance.Restart();
	}

	public void QuitToMenu() {

		UnPause();

		GameManager.instance.QuitToMainMenu();
	}
}
