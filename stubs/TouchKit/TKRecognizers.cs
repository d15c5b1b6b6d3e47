// Small replacement for the TouchKit gesture library: the gesture recognizers that TouchscreenControls builds.
using System;
using UnityEngine;

// Entered when the first touch starts in the frame, exited when the last one lifts.
public class TKAnyTouchRecognizer : TKAbstractGestureRecognizer
{
    public event Action<TKAnyTouchRecognizer> onEnteredEvent;
    public event Action<TKAnyTouchRecognizer> onExitedEvent;

    public TKAnyTouchRecognizer(TKRect frame)
    {
        boundaryFrame = frame;
    }

    protected override int maxTouches
    {
        get { return int.MaxValue; }
    }

    protected override void TouchBegan(TKTouch touch)
    {
        if (trackingTouches.Count == 1 && onEnteredEvent != null)
        {
            onEnteredEvent(this);
        }
    }

    /// <summary>
    /// Only a lift or a cancel ends a touch here, because TouchMoved is not overridden. A finger
    /// that slides out of the frame stays tracked and never fires onExitedEvent until it lifts.
    /// TouchKit's own recognizer fires onExitedEvent and onEnteredEvent as the touch moves out of
    /// and back into the frame.
    /// </summary>
    protected override void TouchEnded(TKTouch touch)
    {
        if (trackingTouches.Count == 1 && onExitedEvent != null)
        {
            onExitedEvent(this);
        }
    }
}

// A virtual stick: value is the touch's offset from the frame's centre over half its size, -1..1 on each axis.
public class TKTouchPadRecognizer : TKAbstractGestureRecognizer
{
    public event Action<TKTouchPadRecognizer> gestureRecognizedEvent;
    public event Action<TKTouchPadRecognizer> gestureCompleteEvent;

    public TKTouchPadRecognizer(TKRect frame)
    {
        boundaryFrame = frame;
    }

    // Worked out on reading, so it follows a frame moved from within the event.
    public Vector2 value
    {
        get
        {
            if (trackingTouches.Count == 0 || boundaryFrame == null)
            {
                return Vector2.zero;
            }
            TKRect frame = boundaryFrame.Value;
            Vector2 offset = TouchKit.ToDesign(touchLocation()) - frame.center;
            return new Vector2(frame.width > 0f ? Mathf.Clamp(offset.x / (frame.width / 2f), -1f, 1f) : 0f,
                               frame.height > 0f ? Mathf.Clamp(offset.y / (frame.height / 2f), -1f, 1f) : 0f);
        }
    }

    protected override void TouchBegan(TKTouch touch)
    {
        if (gestureRecognizedEvent != null)
        {
            gestureRecognizedEvent(this);
        }
    }

    protected override void TouchMoved(TKTouch touch)
    {
        if (touch.phase == TouchPhase.Moved && gestureRecognizedEvent != null)
        {
            gestureRecognizedEvent(this);
        }
    }

    protected override void TouchEnded(TKTouch touch)
    {
        if (gestureCompleteEvent != null)
        {
            gestureCompleteEvent(this);
        }
    }
}

// A short touch that barely moves, recognized when it lifts.
public class TKTapRecognizer : TKAbstractGestureRecognizer
{
    public event Action<TKTapRecognizer> gestureRecognizedEvent;

    public float maxDurationForTapConsideration = 0.5f;
    public float maxDeltaMovementForTapConsideration = 1f; // centimetres

    public TKTapRecognizer(float maxDurationForTapConsideration, float maxDeltaMovementForTapConsideration)
    {
        this.maxDurationForTapConsideration = maxDurationForTapConsideration;
        this.maxDeltaMovementForTapConsideration = maxDeltaMovementForTapConsideration;
    }

    protected override void TouchBegan(TKTouch touch) { }

    protected override void TouchMoved(TKTouch touch)
    {
        if (TouchKit.PixelsToCm((touch.position - touch.startPosition).magnitude) > maxDeltaMovementForTapConsideration)
        {
            StopTracking();
        }
    }

    protected override void TouchEnded(TKTouch touch)
    {
        bool still = TouchKit.PixelsToCm((touch.position - touch.startPosition).magnitude) <= maxDeltaMovementForTapConsideration;
        if (still && Time.unscaledTime - touch.startTime <= maxDurationForTapConsideration && gestureRecognizedEvent != null)
        {
            gestureRecognizedEvent(this);
        }
    }
}

// Recognized once the touches have been held still for minimumPressDuration; complete when one lifts.
public class TKLongPressRecognizer : TKAbstractGestureRecognizer
{
    public event Action<TKLongPressRecognizer> gestureRecognizedEvent;
    public event Action<TKLongPressRecognizer> gestureCompleteEvent;

    public float minimumPressDuration = 0.5f;
    public float allowableMovementCm = 1f;
    public int requiredTouchesCount = 1;

    private bool recognized;
    private float beganTime;

    public TKLongPressRecognizer(float minimumPressDuration, float allowableMovementCm, int requiredTouchesCount)
    {
        this.minimumPressDuration = minimumPressDuration;
        this.allowableMovementCm = allowableMovementCm;
        this.requiredTouchesCount = requiredTouchesCount;
    }

    protected override int maxTouches
    {
        get { return requiredTouchesCount; }
    }

    protected override void TouchBegan(TKTouch touch)
    {
        // The press is timed from the last required finger.
        recognized = false;
        beganTime = Time.unscaledTime;
    }

    protected override void TouchMoved(TKTouch touch)
    {
        if (!recognized && TouchKit.PixelsToCm((touch.position - touch.startPosition).magnitude) > allowableMovementCm)
        {
            StopTracking();
        }
    }

    protected override void TouchEnded(TKTouch touch)
    {
        if (recognized)
        {
            recognized = false;
            if (gestureCompleteEvent != null)
            {
                gestureCompleteEvent(this);
            }
        }
        // One finger lifting ends the press for all.
        StopTracking();
    }

    protected override void FrameUpdate()
    {
        if (!recognized && trackingTouches.Count == requiredTouchesCount && Time.unscaledTime - beganTime >= minimumPressDuration)
        {
            recognized = true;
            if (gestureRecognizedEvent != null)
            {
                gestureRecognizedEvent(this);
            }
        }
    }
}

[Flags]
public enum TKSwipeDirection
{
    Left = 1 << 0,
    Right = 1 << 1,
    Up = 1 << 2,
    Down = 1 << 3,
    UpLeft = Up | Left,
    UpRight = Up | Right,
    DownLeft = Down | Left,
    DownRight = Down | Right,
    Horizontal = Left | Right,
    Vertical = Up | Down,
    All = Horizontal | Vertical
}

// Recognized once the touch has gone minimumDistance centimetres within timeToSwipe seconds.
public class TKSwipeRecognizer : TKAbstractGestureRecognizer
{
    public event Action<TKSwipeRecognizer> gestureRecognizedEvent;
    public event Action<TKSwipeRecognizer> gestureCompleteEvent;

    public float minimumDistance = 2f; // centimetres
    public float timeToSwipe = 0.5f;
    // False keeps following the touch after recognition, so gestureCompleteEvent comes when it lifts.
    public bool resetOnRecognize = true;

    public TKSwipeDirection completedSwipeDirection;
    public float swipeVelocity; // centimetres a second
    public Vector2 startPoint; // screen pixels

    private bool recognized;

    public TKSwipeRecognizer(float minimumDistanceCm)
    {
        minimumDistance = minimumDistanceCm;
    }

    protected override void TouchBegan(TKTouch touch)
    {
        recognized = false;
        startPoint = touch.position;
    }

    protected override void TouchMoved(TKTouch touch)
    {
        CheckSwipe(touch);
    }

    protected override void TouchEnded(TKTouch touch)
    {
        // A flick may only reach its distance in the frame it lifts.
        CheckSwipe(touch);
        if (recognized && trackingTouches.Contains(touch))
        {
            recognized = false;
            if (gestureCompleteEvent != null)
            {
                gestureCompleteEvent(this);
            }
        }
    }

    private void CheckSwipe(TKTouch touch)
    {
        if (recognized)
        {
            return;
        }
        float elapsed = Time.unscaledTime - touch.startTime;
        Vector2 delta = touch.position - startPoint;
        float distance = TouchKit.PixelsToCm(delta.magnitude);
        if (distance >= minimumDistance && elapsed <= timeToSwipe)
        {
            recognized = true;
            completedSwipeDirection = Direction(delta);
            swipeVelocity = distance / Mathf.Max(elapsed, 0.001f);
            if (gestureRecognizedEvent != null)
            {
                gestureRecognizedEvent(this);
            }
            if (resetOnRecognize)
            {
                recognized = false;
                StopTracking();
            }
        }
        else if (elapsed > timeToSwipe)
        {
            StopTracking();
        }
    }

    // One of eight directions, each a 45 degree sector.
    private static TKSwipeDirection Direction(Vector2 delta)
    {
        float angle = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;
        int sector = Mathf.RoundToInt(angle / 45f);
        switch (sector)
        {
            case 1: return TKSwipeDirection.UpRight;
            case 2: return TKSwipeDirection.Up;
            case 3: return TKSwipeDirection.UpLeft;
            case 4:
            case -4: return TKSwipeDirection.Left;
            case -3: return TKSwipeDirection.DownLeft;
            case -2: return TKSwipeDirection.Down;
            case -1: return TKSwipeDirection.DownRight;
            default: return TKSwipeDirection.Right;
        }
    }
}

// A button area: onTouchUpInsideEvent when a touch that started inside lifts inside.
public class TKButtonRecognizer : TKAbstractGestureRecognizer
{
    public event Action<TKButtonRecognizer> onTouchUpInsideEvent;

    public TKButtonRecognizer(TKRect frame)
    {
        boundaryFrame = frame;
    }

    protected override void TouchBegan(TKTouch touch) { }

    protected override void TouchEnded(TKTouch touch)
    {
        if (IsInside(touch.position) && onTouchUpInsideEvent != null)
        {
            onTouchUpInsideEvent(this);
        }
    }
}
