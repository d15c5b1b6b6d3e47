/*
 * Polls the screen orientation every pauseBetweenPolling seconds. When it changes, it recomputes
 * the follow camera's bounds for the current level and then rebuilds the touch controls. Tablets
 * keep the level's initial bounds. Other devices widen the bounds by the level's mobile offset,
 * with the x offset doubled in portrait, and also get a new camera size, object offset and
 * margins.
 */
using UnityEngine;

public class OrientationManager : MonoBehaviour
{
    [SerializeField]
    private float pauseBetweenPolling = 0.5f;

    /// <summary>
    /// Time at which the next orientation check is due.
    /// </summary>
    private float nextPoll;
    private ScreenOrientation lastOrientation;

    private void Start()
    {
        // Recording the starting orientation means no setup runs until the orientation first
        // changes.
        lastOrientation = Screen.orientation;
        nextPoll        = Time.unscaledTime + pauseBetweenPolling;
    }

    private void SetupDevice()
    {
        // Nothing is adjusted while no level is loaded.
        if (GameManager.instance.level != null)
        {
            // Example: on a phone in portrait, with initial min x 0 and mobile offset x 5, min x
            // becomes 0 - 5 * 2 = -10. In landscape it is -5, and on a tablet it stays 0. The max
            // bound grows by the same amounts.
            GameManager.instance.cameraFollow.minXAndY = new Vector2(GameManager.instance.level.initialCameraMinXandY.x - (DeviceInfo.instance.isTablet() ? 0f : (GameManager.instance.level.mobileOffset.x * (Screen.orientation == ScreenOrientation.Portrait ? 2f : 1f))), GameManager.instance.level.initialCameraMinXandY.y - (DeviceInfo.instance.isTablet() ? 0f : GameManager.instance.level.mobileOffset.y));
            GameManager.instance.cameraFollow.maxXAndY = new Vector2(GameManager.instance.level.initialCameraMaxXandY.x + (DeviceInfo.instance.isTablet() ? 0f : (GameManager.instance.level.mobileOffset.x * (Screen.orientation == ScreenOrientation.Portrait ? 2f : 1f))), GameManager.instance.level.initialCameraMaxXandY.y + (DeviceInfo.instance.isTablet() ? 0f : GameManager.instance.level.mobileOffset.y));

            if (!DeviceInfo.instance.isTablet())
            {
                // On phones, the camera size is the level's mobile size, multiplied by the
                // portrait modifier in portrait. The modifier returned by SetCameraSize then
                // scales the object offset and both margins.
                float cameraSizeModifier = GameManager.instance.SetCameraSize(GameManager.instance.level.mobileCameraSize * (Screen.orientation == ScreenOrientation.Portrait ? GameManager.instance.level.portraitCameraSizeModifier : 1f), (Screen.orientation == ScreenOrientation.Portrait ? GameManager.instance.level.resizeBackgroundOnPortrait : GameManager.instance.level.resizeBackgroundCamera));

                GameManager.instance.cameraFollow.objectOffset = new Vector2(GameManager.instance.level.objectOffset.x * cameraSizeModifier, GameManager.instance.level.objectOffset.y * cameraSizeModifier);
                GameManager.instance.cameraFollow.xMargin      = GameManager.instance.level.cameraMargins.x * cameraSizeModifier;
                GameManager.instance.cameraFollow.yMargin      = GameManager.instance.level.cameraMargins.y * cameraSizeModifier;
            }

            // Rebuilding the touch controls makes them recompute their width ratio from the new
            // Screen.width.
            TouchscreenControls.instance.ResetControls();
        }
    }


    private void Update()
    {
        if (nextPoll > Time.unscaledTime)
        {
            return;
        }
        else
        {
            // The next check lands one pause after the previous due time. For example, a check due
            // at 2.0 that runs at 2.1 with a 0.5 pause gives 2.1 + 0.5 - 0.1 = 2.5.
            nextPoll = Time.time + pauseBetweenPolling - (Time.time - nextPoll);

            if (lastOrientation != Screen.orientation)
            {
                lastOrientation = Screen.orientation;
                SetupDevice();
            }
        }
    }
}
