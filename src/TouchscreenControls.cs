/*
 * Turns touches into game input through TouchKit recognizers laid out over a 1280x768 design
 * space. The left half is a floating horizontal touch pad. The right half takes build taps, build
 * holds, and swipes for jump and crouch. A 256 by 128 box at the left edge, spanning y 640 to 768,
 * is a pause button. Each gesture sets public flags, mirrors them into CrossPlatformInputManager
 * axes and buttons, and shows, moves or hides the matching graphic. Start registers the
 * recognizers, and ResetControls removes them all and registers them again.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class TouchscreenControls : MonoBehaviour
{
    /// <summary>
    /// Hold time that separates a build tap from a build hold.
    /// </summary>
    public float timeBeforeRemovingGirder = 0.37f;

    [SerializeField]
    private float touchPadWidth = 160f;
    [SerializeField]
    private TouchControlGraphic touchPadGraphic;
    [SerializeField]
    private float minimumJumpSwipeDistance = 1f;
    [SerializeField]
    private float velocityRatio = 0.02f;
    [SerializeField]
    private BuildRemoveGraphic buildRemoveGraphic;
    [SerializeField]
    private TouchControlGraphic jumpCrouchGraphic;

    // public controls
    public float horizontalAxis;
    public bool buildButtonTapped;
    public bool holdingDownBuildButton;
    public bool jump;
    public bool firstFrameJump;
    public bool crouch;

    private TKSwipeRecognizer currentSwipe;

    public bool anyTouch;
    public bool pauseButtonTouched;

    /// <summary>
    /// Converts screen pixels into design units; on a 1920-pixel-wide screen it is 1280/1920, about
    /// 0.667.
    /// </summary>
    private float widthRatio;

    private bool touchPadActive;
    /// <summary>
    /// Screen position where the current pad touch began; the pad graphic's bar length is measured
    /// from it.
    /// </summary>
    private Vector2 touchPadOriginPos;

    [SerializeField]
    private bool useSwipeVelocity;

    private static TouchscreenControls _instance;


    /// <summary>
    /// Returns the cached instance, otherwise the first one found in the scene, otherwise a new
    /// GameObject created to carry one.
    /// </summary>
    public static TouchscreenControls instance
    {
        get
        {
            if (object.Equals(_instance, null))
            {
                Object[] objs = FindObjectsOfType(typeof(TouchscreenControls));

                if (objs != null && objs.Length > 0)
                {
                    _instance = objs[0] as TouchscreenControls;
                }
            }

            if (object.Equals(_instance, null))
            {
                var controlsObj  = new GameObject("TouchscreenControls", typeof(TouchscreenControls));
                _instance  = controlsObj.GetComponent<TouchscreenControls>();
            }
            return _instance;
        }
    }

    public void ResetControls()
    {
        ResetControls(0f);
    }

    /// <summary>
    /// A positive delay defers the rebuild through a coroutine; zero or a negative delay rebuilds
    /// at once.
    /// </summary>
    public void ResetControls(float delay)
    {
        if (delay > 0f)
        {
            StartCoroutine(DelayedReset(delay));
        }
        else
        {
            // Every recognizer is removed first, so running Start again does not register the
            // gestures twice.
            TouchKit.removeAllGestureRecognizers();
            Start();
        }
    }

    private IEnumerator DelayedReset(float delay)
    {
        yield return new WaitForSeconds(delay);
        ResetControls();
    }

    private void Start()
    {
        TouchKit.instance.designTimeResolution = new Vector2(1280, 768);
        // Fixed at setup, so a screen width change only takes effect after ResetControls.
        widthRatio = 1280f / Screen.width;

        TKAnyTouchRecognizer anyTouchRecognizer = new TKAnyTouchRecognizer(new TKRect(0f, 0f, 1280, 768));
        // anyTouch stays true while a touch is inside the full design area.
        anyTouchRecognizer.onEnteredEvent += delegate { this.anyTouch = true; };
        anyTouchRecognizer.onExitedEvent += delegate { this.anyTouch = false; };
        TouchKit.addGestureRecognizer(anyTouchRecognizer);

        // horizontal movement
        var recognizer = new TKTouchPadRecognizer(new TKRect(0, 0, 640, 768));
        recognizer.gestureRecognizedEvent += r => { ActivateTouchPad(r); };
        recognizer.gestureCompleteEvent += r => { ResetTouchPad(r); };
        TouchKit.addGestureRecognizer(recognizer);

        // build
        var buildTap = new TKTapRecognizer(timeBeforeRemovingGirder - 0.05f, 0.25f);
        buildTap.boundaryFrame = new TKRect(640, 0, 640, 768);
        buildTap.gestureRecognizedEvent += r => { BuildTap(r); };
        TouchKit.addGestureRecognizer(buildTap);

        var buildHold = new TKLongPressRecognizer(timeBeforeRemovingGirder, 0.25f, 1);
        buildHold.boundaryFrame = new TKRect(640, 0, 640, 768);
        buildHold.gestureRecognizedEvent += r => { BuildHold(r); };
        buildHold.gestureCompleteEvent += r => { BuildRelease(r); };
        TouchKit.addGestureRecognizer(buildHold);

        // jump / crouch
        var jumpCrouchSwipe = new TKSwipeRecognizer(minimumJumpSwipeDistance);
        jumpCrouchSwipe.boundaryFrame = new TKRect(640, 0, 640, 768);
        jumpCrouchSwipe.resetOnRecognize = false;
        jumpCrouchSwipe.gestureRecognizedEvent += r =>
        {
            // Up, up-left and up-right swipes jump, and only a straight down swipe crouches; any
            // other direction does nothing.
            if (r.completedSwipeDirection == TKSwipeDirection.Up || r.completedSwipeDirection == TKSwipeDirection.UpLeft || r.completedSwipeDirection == TKSwipeDirection.UpRight)
            {
                JumpSwipe(r);
            }
            else if (r.completedSwipeDirection == TKSwipeDirection.Down)
            {
                CrouchSwipe(r);
            }
        };
        jumpCrouchSwipe.gestureCompleteEvent += r => { EndSwipe(r); };
        TouchKit.addGestureRecognizer(jumpCrouchSwipe);

        // pause button
        var pauseButton = new TKButtonRecognizer(new TKRect(0, 640, 256, 128));
        // The pause box lies inside the left-half pad area and gets a zIndex of 1, while the other
        // recognizers keep their default.
        pauseButton.zIndex = 1;
        pauseButton.onTouchUpInsideEvent += r => { PauseButton(r); };
        TouchKit.addGestureRecognizer(pauseButton);
    }

    private void ActivateTouchPad(TKTouchPadRecognizer r)
    {
        if (!touchPadActive)
        {
            // On the first recognized update, the pad's frame is rebuilt around the touch:
            // touchPadWidth wide and 768 high, at the touch x converted by widthRatio and at
            // height 384.
            r.boundaryFrame  = new TKRect(touchPadWidth, 768, new Vector2(r.touchLocation().x * widthRatio, 768 / 2));
            touchPadActive   = true;
            touchPadGraphic.Show();
            touchPadOriginPos = r.touchLocation();
        }

        horizontalAxis   = r.value.x;
        CrossPlatformInputManager.SetAxis("Horizontal", horizontalAxis);
        // The graphic stays at the origin x but follows the finger's y. The x distance from the
        // origin sizes the bar, so a finger 60 pixels left of the origin gives a left bar 60 wide
        // before capping and scaling.
        touchPadGraphic.SetPosition(new Vector2(touchPadOriginPos.x, r.touchLocation().y), r.touchLocation().x - touchPadOriginPos.x);
    }

    private void ResetTouchPad(TKTouchPadRecognizer r)
    {
        // Restores the full left-half frame, so the next touch can start a new pad anywhere there.
        r.boundaryFrame  = new TKRect(0, 0, 640, 768);
        touchPadActive   = false;
        touchPadGraphic.Hide();
        horizontalAxis   = 0f;
        CrossPlatformInputManager.SetAxis("Horizontal", horizontalAxis);
    }

    private void BuildTap(TKTapRecognizer r)
    {
        buildButtonTapped = true;
        // A press and a release a frame later, which the avatar's control takes as a tap.
        CrossPlatformInputManager.SetButtonDown("Fire1");
        StartCoroutine(ReleaseBuildButton());
        buildRemoveGraphic.Show();
        buildRemoveGraphic.SetPosition(r.touchLocation(), true);
    }

    private void BuildHold(TKLongPressRecognizer r)
    {
        holdingDownBuildButton = true;
        CrossPlatformInputManager.SetButtonDown("Fire1");
        buildRemoveGraphic.Show();
        buildRemoveGraphic.SetPosition(r.touchLocation(), false);
    }

    private void BuildRelease(TKLongPressRecognizer r)
    {
        // Ends the hold begun in BuildHold by releasing Fire1 and hiding the graphic.
        holdingDownBuildButton = false;
        CrossPlatformInputManager.SetButtonUp("Fire1");
        buildRemoveGraphic.Hide();
        buildRemoveGraphic.SetPosition(r.touchLocation(), false);
    }

    private void JumpSwipe(TKSwipeRecognizer r)
    {
        jump             = true;
        // firstFrameJump is raised together with jump and cleared together with it, in EndSwipe or
        // VelocityJump.
        firstFrameJump   = true;
        CrossPlatformInputManager.SetButtonDown("Jump");
        currentSwipe     = r;
        jumpCrouchGraphic.Show();

        if (useSwipeVelocity)
        {
            // With swipe velocity on, Jump is released after velocity * velocityRatio seconds
            // instead of at swipe end; for example, 50 * 0.02 gives 1 second.
            StartCoroutine(VelocityJump(r.swipeVelocity));
        }
    }

    private void CrouchSwipe(TKSwipeRecognizer r)
    {
        crouch           = true;
        CrossPlatformInputManager.SetAxis("Vertical", -1f);
        currentSwipe     = r;
        jumpCrouchGraphic.Show();
    }

    private void EndSwipe(TKSwipeRecognizer r)
    {
        // With velocity timing on, the jump is left for VelocityJump to release. Crouch and the
        // Vertical axis are always cleared here.
        if (!useSwipeVelocity)
        {
            jump     = false;
            firstFrameJump = false;
            CrossPlatformInputManager.SetButtonUp("Jump");
        }

        crouch   = false;
        CrossPlatformInputManager.SetAxis("Vertical", 0f);
        jumpCrouchGraphic.Hide();
    }

    private void PauseButton(TKButtonRecognizer r)
    {
        pauseButtonTouched = true;
        CrossPlatformInputManager.SetButtonDown("Pause");

        // The pause touch also raises anyTouch. Both anyTouch and the Pause button are cleared at
        // the end of the frame.
        anyTouch = true;
        StartCoroutine(ResetAnyTouch());
    }

    private IEnumerator ResetAnyTouch()
    {
        yield return new WaitForEndOfFrame();
        anyTouch = false;
        CrossPlatformInputManager.SetButtonUp("Pause");
    }

    private IEnumerator VelocityJump(float velocity)
    {
        yield return new WaitForSeconds(velocity * velocityRatio);
        jump           = false;
        firstFrameJump = false;
        CrossPlatformInputManager.SetButtonUp("Jump");
    }

    private IEnumerator ReleaseBuildButton()
    {
        // Waits one frame, so the Fire1 press stays down until the next frame.
        yield return null;
        CrossPlatformInputManager.SetButtonUp("Fire1");
    }

    private IEnumerator HideBuildGraphic()
    {
        yield return new WaitForSeconds(1);
        buildRemoveGraphic.Hide();
    }

    private void Update()
    {
        if (jump || crouch)
        {
            // currentSwipe is the swipe that set jump or crouch. The graphic sits at its start
            // point, with the bar sized by the vertical distance travelled since then.
            jumpCrouchGraphic.SetPosition(currentSwipe.startPoint, currentSwipe.touchLocation().y - currentSwipe.startPoint.y);            
        }
    }
}
