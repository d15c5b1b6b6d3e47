/*
 * Each time it is enabled, lays out this RectTransform for the current portrait setting. In
 * portrait mode it is centered horizontally inside its parent, with a fixed width and full height.
 * Otherwise it stretches over the whole parent and gets its original size delta back.
 */
using UnityEngine;

public class SetDraggableWidth : MonoBehaviour
{
    [SerializeField]
    private RectTransform referenceRect;
    [SerializeField]
    private float portraitWidth = 512f;

    private RectTransform rectTransform;
    private Vector2       originalSizeDelta;


    private void Awake()
    {
        rectTransform     = GetComponent<RectTransform>();
        // The size delta captured here is restored when not in portrait mode, because the portrait
        // layout overwrites it.
        originalSizeDelta = rectTransform.sizeDelta;

        if (referenceRect == null)
        {
            referenceRect = transform.parent as RectTransform;
        }
    }


    private void OnEnable()
    {
        if (GameOptions.instance.portraitMode == 1)
        {
            rectTransform.anchorMin = new Vector2(0.5f, 0f);
            rectTransform.anchorMax = new Vector2(0.5f, 1f);
            // With both x anchors at 0.5, the x size delta is an absolute width, for example 512
            // units. The current y size delta is kept.
            rectTransform.sizeDelta = new Vector2(portraitWidth, rectTransform.sizeDelta.y);
        }
        else
        {
            rectTransform.anchorMin = new Vector2(0f, 0f);
            rectTransform.anchorMax = new Vector2(1f, 1f);
            rectTransform.sizeDelta = originalSizeDelta;
        }
    }
}
