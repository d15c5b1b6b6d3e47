/*
 * Draws the player's carried items into a fixed set of Image slots, each with an optional child
 * Text for the count. HideAll clears and deactivates every slot. DrawSlot activates one slot,
 * assigns a sprite from the images array by index and writes the amount.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Visual representation of what the player is carrying
/// </summary>
public class InventoryBox : MonoBehaviour
{
    [SerializeField]
    private Image[] imageSlots;
    [SerializeField]
    private Sprite[] images;

    // Use this for initialization
    void Start()
    {
        HideAll();
    }

    public void HideAll()
    {
        foreach(Image image in imageSlots)
        {
            image.enabled = false;
            // The count label is optional here and only cleared if it exists, but DrawSlot writes
            // to it without checking.
            Text countText = image.transform.GetComponentInChildren<Text>();
            if (countText != null)
                countText.text = string.Empty;
            image.gameObject.SetActive(false);
        }
    }

    public void DrawSlot(int slot, int imageIndex)
    {
        DrawSlot(slot, imageIndex, 0);
    }
    public void DrawSlot(int slot, int imageIndex, int amount)
    {
        imageSlots[slot].gameObject.SetActive(true);
        imageSlots[slot].enabled = true;
        imageSlots[slot].sprite = images[imageIndex];
        // The slot is resized to the sprite's own pixel size, so item images of different sizes
        // keep their proportions.
        imageSlots[slot].SetNativeSize();
        Text countText = imageSlots[slot].GetComponentInChildren<Text>();
        // Counts of 1 or less show no number, e.g. 1 leaves the label empty and 3 shows "3".
        countText.text = amount > 1 ? amount.ToString() : string.Empty;
    }
}
