/*
 * Adds one click listener to this object's Button in Awake. The listener starts the first level
 * when loadFirstLevel is set and the current level otherwise, both through GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPlayButton : MonoBehaviour {
    private Button button;
    [SerializeField]
    private bool loadFirstLevel;

    private void Awake() {
        button = GetComponent<Button>();
        if(loadFirstLevel) {
            button.onClick.AddListener(() => GameManager.instance.PlayFirstLevel());
        } else {
            button.onClick.AddListener(() => GameManager.instance.PlayCurrentLevel());
        }
    }
}
