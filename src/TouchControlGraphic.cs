/*
 * Draws the on-screen touch pad graphic: a main image plus left and right bars whose widths show
 * how far and which way the pad is pushed. Start computes a scale factor from screen height and
 * device type, then hides the graphic. Show applies that scale and enables the images only while
 * the avatar has an enabled SpriteCharacter2DUserControl. SetPosition moves the graphic and sizes
 * the bars.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchControlGraphic : MonoBehaviour
{
    [SerializeField]
    private float maxWidthRatio = 0.2f;
    [SerializeField]
    private float tabletResizeFactor = 0.66f;
    [SerializeField]
    private RectTransform touchPadGraphicLeft;
    [SerializeField]
    private RectTransform touchPadGraphicRight;

    private RectTransform rectTransform;
    private Image         mainGraphic;
    private Image         leftGraphic;
    private Image         rightGraphic;

    private SpriteCharacter2DUserControl controls;

    private float   maxWidth;
    private Vector2 originalSize;
    private float   sizeModifier;
    private bool    portraitMode;


    private void Awake()
    {
        // The starting scale is captured once, so every Show scales from it instead of
        // compounding.
        originalSize = transform.localScale;
    }


    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        mainGraphic   = GetComponent<Image>();
        leftGraphic   = touchPadGraphicLeft.GetComponent<Image>();
        rightGraphic  = touchPadGraphicRight.GetComponent<Image>();

        // The scale is screen height over a reference of 1280 in portrait or 768 otherwise, times
        // the tablet factor. For example, a 1536-pixel-high landscape tablet gives 0.66 * 1536/768
        // = 1.32.
        sizeModifier = (DeviceInfo.instance.isTablet() ? tabletResizeFactor : 1f) * (Screen.height / (GameOptions.instance.portraitMode == 1 ? 1280f : 768f));
        // Bar widths are capped at this share of the screen width; for example, 0.2 of 1920 is 384
        // pixels.
        maxWidth     = Screen.width * maxWidthRatio;
        portraitMode = GameOptions.instance.portraitMode == 1;

        Hide();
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
        // The controls component is looked up lazily and retried on later calls until an avatar
        // exists.
        if (controls == null && GameManager.instance.avatar != null)
        {
            controls = GameManager.instance.avatar.GetComponent<SpriteCharacter2DUserControl>();
        }

        // Hiding always goes through, but showing requires the controls to be found and enabled.
        show = show && controls != null && controls.enabled;

        if (show)
        {
            // If the portrait setting changed since the scale was last computed, the scale is
            // recomputed with the new reference height.
            if (portraitMode && GameOptions.instance.portraitMode != 1 || !portraitMode && GameOptions.instance.portraitMode == 1)
            {
                sizeModifier = (DeviceInfo.instance.isTablet() ? tabletResizeFactor : 1f) * (Screen.height / (GameOptions.instance.portraitMode == 1 ? 1280f : 768f));
                portraitMode = GameOptions.instance.portraitMode == 1;
            }
        }

        // The scale is reapplied from the original size on every call, whether showing or hiding.
        transform.localScale = new Vector2(originalSize.x * sizeModifier, originalSize.y * sizeModifier);
        mainGraphic.enabled  = show;
        leftGraphic.enabled  = show;
        rightGraphic.enabled = show;
    }


    public void SetPosition(Vector2 pos, float padValue)
    {
        // Subtracts half the screen size from the pixel position. For example, (100, 200) on a
        // 1280x768 screen becomes (-540, -184).
        rectTransform.anchoredPosition = new Vector2(pos.x - (Screen.width / 2), pos.y - (Screen.height / 2));

        // A positive value grows the right bar and zeroes the left; zero or a negative value grows
        // the left bar. Widths are capped at maxWidth and divided by the scale factor: 300 pixels
        // at scale 1.5 gives 200 units. Both bars keep the right bar's height.
        if (padValue > 0f)
        {
            touchPadGraphicRight.sizeDelta = new Vector2(Mathf.Min(padValue, maxWidth) / sizeModifier, touchPadGraphicRight.sizeDelta.y);
            touchPadGraphicLeft.sizeDelta  = new Vector2(0f, touchPadGraphicRight.sizeDelta.y);
        }
        else
        {
            touchPadGraphicLeft.sizeDelta  = new Vector2(Mathf.Min(Mathf.Abs(padValue), maxWidth) / sizeModifier, touchPadGraphicRight.sizeDelta.y);
            touchPadGraphicRight.sizeDelta = new Vector2(0f, touchPadGraphicRight.sizeDelta.y);
        }
    }
}
