/*
 * A gate screen that mutes the jukebox and puts focus on an alphanumeric input field. When editing
 * ends, text matching GameManager's password unlocks the game, restores the music, opens the start
 * panel and can save a session flag. Any other text clears the field and refocuses it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PasswordScreen : MonoBehaviour {
    [SerializeField]
    private InputField passwordField;
    public Animator startPanel;

    private void Start() {
        GameManager.instance.jukebox.gameObject.SetActive(false);
        InputField.SubmitEvent submitEvent = new InputField.SubmitEvent();
        submitEvent.AddListener(SubmitCode);
        // Because it uses onEndEdit, the typed text is also submitted when the field loses focus.
        passwordField.onEndEdit = submitEvent;
        passwordField.characterValidation = InputField.CharacterValidation.Alphanumeric;
        passwordField.Select();
        passwordField.ActivateInputField();
    }

    private void SubmitCode(string code) {
        if(code == GameManager.instance.password) {
            GameManager.instance.unlocked = true;
            GameManager.instance.jukebox.gameObject.SetActive(true);
            PanelManager.instance.OpenPanel(startPanel);
			// "SessionOpen" is written only when keepSessionOpen is set.
			if(GameManager.instance.keepSessionOpen){
            	PlayerPrefs.SetInt("SessionOpen", 1);
			}
        }else {
            passwordField.text = string.Empty;
            if(code != GameManager.instance.password) {
                passwordField.Select();
            passwordField.ActivateInputField();
            }
        }
    }
}
