using UnityEngine;
using UnityEngine.UI;

public class DialogBubble : MonoBehaviour {
    [SerializeField]
    GameObject bubble;

    public Sprite[] icons;

    [SerializeField]
    SpriteRenderer iconRenderer;

    [SerializeField]
    Text amountLabel;

    int iconIndex;

    [SerializeField]
    SpriteRenderer checkMark;

    [SerializeField]
    float checkMarkOffset;

    float originalXposition;

    int originalIconIndex;

    public int originalAmount;

    float originalLabelXPos;

    bool preset;
    bool reload;

	// Use this for initialization
	void Start () {
        // ShowCheckmark places the icon and label relative to these values, so they must be
        // captured before any checkmark is shown.
        originalXposition = iconRenderer.transform.position.x;
        originalIconIndex = iconIndex;
        originalLabelXPos = amountLabel.transform.position.x;
        HideCheckmark();
        // If LoadInfo already ran, preset keeps that content when hiding.
        Hide();
    }

    #region Show Overloads
    public void Show() {
        Show(true, 0, 1);
    }

    public void Show(int index) {
        Show(true, index, 1);
    }

    public void Show(int index, int amount) {
        Show(true, index, amount);
    }
    #endregion

    // Hide the bubble
    public void Hide() {
        // reload is false, so hiding never replaces loaded content.
        Show(false, iconIndex, 1);
    }

    #region Show/Hide
    /// <summary>
    /// Show the dialog bubble with amount and reload info overload.
    /// </summary>
    public void Show(int index, int amount, bool reload) {
        Show(true, index, amount, reload);
    }

    /// <summary>
    /// Show the dialog bubble with amount but no reload info overload. Hides if false is passed in
    /// </summary>
    public void Show(bool show, int index, int amount) {
        Show(show, index, amount, false);
    }
    #endregion

    #region Core Show Method
    public void Show(bool show, int index, int amount, bool reload) {
        // After the first LoadInfo, shows keep the current icon and amount unless reload is true,
        // e.g. Show() won't overwrite a preloaded request.
        if (!preset || reload) {
            LoadInfo(index, amount);
        }

        // Display Info
        bubble.SetActive(show);
    }

    /// <summary>
    /// Load info into the bubble
    /// </summary>
    public void LoadInfo(int index, int amount) {
        // Show Image
        iconRenderer.sprite = icons[index];

        // Show number
        if (amount > 1) {
            amountLabel.text = amount.ToString();
        } else {
            amountLabel.text = string.Empty;
        }

        preset = true;
    }
    #endregion

    #region Checkmark
    public void ShowCheckmark() {
        ShowCheckmark(true);
    }

    public void HideCheckmark() {
        ShowCheckmark(false);
    }

    public void ShowCheckmark(bool show) {
        checkMark.enabled = show;

        // Shift the rest down
        iconRenderer.transform.position = new Vector2(show ? originalXposition + checkMarkOffset : originalXposition, iconRenderer.transform.position.y);
        amountLabel.transform.position = new Vector2(show ? originalLabelXPos + checkMarkOffset : originalLabelXPos, amountLabel.transform.position.y);
    }
    #endregion

    public void LevelReset() {
        // preset is not cleared, so the loaded request survives a reset.
        iconIndex = originalIconIndex;
        HideCheckmark();
        Hide();
    }
}
