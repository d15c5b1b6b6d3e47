/*
 * Wires a yes/no prompt in Awake: yes starts the tutorial and no goes straight to the first level,
 * both through GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayTutorialButton : MonoBehaviour {
    [SerializeField]
    private Button yesButton;
    [SerializeField]
    private Button noButton;

    private void Awake() {
        yesButton.onClick.AddListener(() => GameManager.instance.PlayTutorial());
        noButton.onClick.AddListener(() => GameManager.instance.PlayFirstLevel());
    }
}
