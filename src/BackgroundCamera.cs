/*
 * Sets this camera's depth just above or below the main camera's, so it renders in front of or
 * behind it.
 */
using UnityEngine;

public class BackgroundCamera : MonoBehaviour
{
    Transform originalParent;
    Camera backgroundCamera;

    void Awake()
    {
        backgroundCamera = GetComponent<Camera>();
    }

    public void MoveInFrontOfMain()
    {
        MoveInFrontOfMain(true);
    }

    public void MoveBehindMain()
    {
        MoveInFrontOfMain(false);
    }

    public void MoveInFrontOfMain(bool infront)
    {
        // With the main camera at depth 0, this gives 1 in front or -1 behind.
        backgroundCamera.depth = infront ? Camera.main.depth + 1 : Camera.main.depth - 1;
    }
}
