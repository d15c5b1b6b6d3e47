/*
 * Hides a credits Text whenever its world-space y position falls outside the open range between
 * hideIfBelow and hideIfAbove. The check runs every second frame. A random start phase spreads the
 * work of many entries across both frames.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(LayoutElement))]
public class CreditEntry : MonoBehaviour
{
    [SerializeField]
    private float hideIfAbove = 1.0f;
    [SerializeField]
    private float hideIfBelow = -11f;

    private Text text;
    private RectTransform rectTransform;
    private float yPos;
    private bool altFrame;

    private void Awake()
    {
        text = GetComponent<Text>();
        text.raycastTarget = false;
        text.supportRichText = false;
        rectTransform = GetComponent<RectTransform>();
        // Random phase, so about half the entries check on even frames and half on odd ones.
        altFrame = Random.value < 0.5f;
    }

    private void Update()
    {
        if (altFrame)
        {
            yPos = rectTransform.TransformPoint(Vector2.zero).y;
            text.enabled = yPos > hideIfBelow && yPos < hideIfAbove;
        }
        altFrame = !altFrame;
    }

    private void OnDisable()
    {
        // Re-enables the text so an entry that was culled while scrolling does not stay invisible
        // when it is next enabled.
        text.enabled = true;
    }
}
