// Small replacement for the TouchKit gesture library: feeds Input.touches to the gesture recognizers each frame.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TouchKit : MonoBehaviour
{
    // Boundary frames are given in these units; zero means screen pixels.
    public Vector2 designTimeResolution;

    private static TouchKit _instance;
    private static readonly List<TKAbstractGestureRecognizer> recognizers = new List<TKAbstractGestureRecognizer>();
    private static readonly Dictionary<int, TKTouch> liveTouches = new Dictionary<int, TKTouch>();

    public static TouchKit instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("TouchKit");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<TouchKit>();
            }
            return _instance;
        }
    }

    public static void addGestureRecognizer(TKAbstractGestureRecognizer recognizer)
    {
        // Makes sure an instance exists, as its Update is what feeds the recognizers.
        TouchKit kit = instance;
        recognizers.Add(recognizer);
    }

    public static void removeAllGestureRecognizers()
    {
        recognizers.Clear();
    }

    // Screen pixels to design units, as the boundary frames use.
    internal static Vector2 ToDesign(Vector2 position)
    {
        if (_instance == null || _instance.designTimeResolution.x <= 0f || _instance.designTimeResolution.y <= 0f || Screen.width <= 0 || Screen.height <= 0)
        {
            return position;
        }
        return new Vector2(position.x * _instance.designTimeResolution.x / Screen.width,
                           position.y * _instance.designTimeResolution.y / Screen.height);
    }

    // Screen pixels to centimetres, for the movement thresholds; 160 dpi when the screen does not say.
    internal static float PixelsToCm(float pixels)
    {
        float dpi = Screen.dpi > 0f ? Screen.dpi : 160f;
        return pixels / dpi * 2.54f;
    }

    private void Update()
    {
        if (this != _instance)
        {
            return;
        }

        // Turn this frame's Input.touches into tracked touches with a phase each.
        List<TKTouch> frameTouches = new List<TKTouch>();
        HashSet<int> seen = new HashSet<int>();
        foreach (Touch touch in Input.touches)
        {
            if (!seen.Add(touch.fingerId))
            {
                continue;
            }
            TKTouch tracked;
            if (!liveTouches.TryGetValue(touch.fingerId, out tracked))
            {
                // A new finger always begins first; an end reported at once is taken next frame.
                tracked = new TKTouch(touch.fingerId, touch.position);
                liveTouches[touch.fingerId] = tracked;
            }
            else
            {
                TouchPhase phase = touch.phase;
                if (phase == TouchPhase.Began)
                {
                    // The same touch reported as beginning again is a held finger.
                    phase = touch.position == tracked.position ? TouchPhase.Stationary : TouchPhase.Moved;
                }
                tracked.phase = phase;
                tracked.position = touch.position;
            }
            frameTouches.Add(tracked);
        }
        // A finger that is no longer reported has been lifted.
        foreach (TKTouch tracked in liveTouches.Values)
        {
            if (!seen.Contains(tracked.fingerId))
            {
                tracked.phase = TouchPhase.Ended;
                frameTouches.Add(tracked);
            }
        }
        foreach (TKTouch tracked in frameTouches)
        {
            if (tracked.phase == TouchPhase.Ended || tracked.phase == TouchPhase.Canceled)
            {
                liveTouches.Remove(tracked.fingerId);
            }
        }

        // Higher zIndex first; a touch that a higher recognizer tracks is not given to lower ones,
        // while recognizers of the same zIndex share it. A copy, as events may add or remove recognizers.
        List<TKAbstractGestureRecognizer> ordered = recognizers.OrderByDescending(r => r.zIndex).ToList();
        int start = 0;
        while (start < ordered.Count)
        {
            int z = ordered[start].zIndex;
            int end = start;
            while (end < ordered.Count && ordered[end].zIndex == z)
            {
                end++;
            }
            for (int i = start; i < end; i++)
            {
                List<TKTouch> offered = frameTouches.Where(t => !t.claimed || t.claimedZ == z).ToList();
                ordered[i].Process(offered);
            }
            foreach (TKTouch tracked in frameTouches)
            {
                if (!tracked.claimed)
                {
                    for (int i = start; i < end; i++)
                    {
                        if (ordered[i].IsTracking(tracked))
                        {
                            tracked.claimed = true;
                            tracked.claimedZ = z;
                            break;
                        }
                    }
                }
            }
            start = end;
        }
    }

    internal static void ResetStatics()
    {
        _instance = null;
        recognizers.Clear();
        liveTouches.Clear();
    }
}

// One finger as the recognizers see it; positions in screen pixels.
public class TKTouch
{
    public int fingerId;
    public Vector2 position;
    public Vector2 startPosition;
    public float startTime;
    public TouchPhase phase;
    internal bool claimed;
    internal int claimedZ;

    public TKTouch(int fingerId, Vector2 position)
    {
        this.fingerId = fingerId;
        this.position = position;
        startPosition = position;
        startTime = Time.unscaledTime;
        phase = TouchPhase.Began;
    }
}

// A frame in design units, origin at the bottom left like screen positions.
public struct TKRect
{
    public float x;
    public float y;
    public float width;
    public float height;

    public TKRect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    public TKRect(float width, float height, Vector2 center)
    {
        x = center.x - width / 2f;
        y = center.y - height / 2f;
        this.width = width;
        this.height = height;
    }

    public Vector2 center
    {
        get { return new Vector2(x + width / 2f, y + height / 2f); }
    }

    public bool contains(Vector2 point)
    {
        return point.x >= x && point.x <= x + width && point.y >= y && point.y <= y + height;
    }
}

public abstract class TKAbstractGestureRecognizer
{
    // Null: the whole screen. A recognizer only begins on touches that start inside it.
    public TKRect? boundaryFrame;
    public int zIndex;

    protected readonly List<TKTouch> trackingTouches = new List<TKTouch>();
    private Vector2 lastLocation;

    // How many touches it follows at once.
    protected virtual int maxTouches
    {
        get { return 1; }
    }

    // The tracked touches' average position in screen pixels, or where the last one was.
    public Vector2 touchLocation()
    {
        if (trackingTouches.Count == 0)
        {
            return lastLocation;
        }
        Vector2 sum = Vector2.zero;
        foreach (TKTouch touch in trackingTouches)
        {
            sum += touch.position;
        }
        return sum / trackingTouches.Count;
    }

    internal bool IsTracking(TKTouch touch)
    {
        return trackingTouches.Contains(touch);
    }

    internal void Process(List<TKTouch> touches)
    {
        foreach (TKTouch touch in touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                if (trackingTouches.Count < maxTouches && IsInside(touch.position))
                {
                    trackingTouches.Add(touch);
                    lastLocation = touchLocation();
                    TouchBegan(touch);
                }
            }
            else if (trackingTouches.Contains(touch))
            {
                lastLocation = touchLocation();
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    TouchEnded(touch);
                    trackingTouches.Remove(touch);
                }
                else
                {
                    TouchMoved(touch);
                }
            }
        }
        FrameUpdate();
    }

    protected bool IsInside(Vector2 screenPosition)
    {
        return boundaryFrame == null || boundaryFrame.Value.contains(TouchKit.ToDesign(screenPosition));
    }

    // Stops following every touch, e.g. when the gesture has failed.
    protected void StopTracking()
    {
        lastLocation = touchLocation();
        trackingTouches.Clear();
    }

    protected abstract void TouchBegan(TKTouch touch);
    protected virtual void TouchMoved(TKTouch touch) { }
    protected abstract void TouchEnded(TKTouch touch);
    protected virtual void FrameUpdate() { }
}
