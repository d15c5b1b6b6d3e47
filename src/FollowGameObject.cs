using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Changes GameObject's position to match a position on screen
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class FollowGameObject : MonoBehaviour
{
    private RectTransform canvasRect;

    private RectTransform thisRect;

    public Transform transformToFollow;
    public Vector2 offset;

    private float canvasScale;

    // Use this for initialization
    void Start()
    {
        canvasRect = HUDManager.instance.mainCanvas.GetComponent<RectTransform>();
        thisRect = GetComponent<RectTransform>();
        // Converts screen pixels to canvas units using height only, so it assumes the canvas
        // scales by height.
        canvasScale = canvasRect.sizeDelta.y / Screen.height;
    }

    // Update is called once per frame
    void Update()
    {
        if (transformToFollow == null)
            return;

        Vector2 screenPosition = Camera.main.WorldToScreenPoint(transformToFollow.position + new Vector3(offset.x, offset.y, 0));
        // anchoredPosition is measured from the canvas center. For example, 1080 px on a 1080-high
        // screen with a 540-unit canvas gives 540 - 270 = 270.
        thisRect.anchoredPosition = new Vector2(
        screenPosition.x * canvasScale - canvasRect.sizeDelta.x * 0.5f,
        screenPosition.y * canvasScale - canvasRect.sizeDelta.y * 0.5f);
    }
}
