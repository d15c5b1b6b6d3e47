/*
 * Moves the object up and down around its starting local height, following bobCurve over repeating
 * cycles of bobDuration seconds. Reset picks the starting phase and stores the base height. Start
 * then disables the component, and the visibility callbacks turn Update on only while a renderer
 * on the object is visible.
 */
using UnityEngine;

public class Bob : MonoBehaviour {

    public bool bobItem;
    public float bobAmplitude;
    public AnimationCurve bobCurve;
    public float bobDuration;
    public bool startBobFromValue;
    public float bobStartingValue;

    private float bobTimer;
    private float refYPosition;

    public void Start()
    {
        Reset();

        enabled = false;
    }

    public void Reset()
    {
        if (bobItem)
        {
            if (startBobFromValue)
            {
                // bobStartingValue is a fraction of the cycle, so 0.5 with a 2 s duration starts
                // the timer at 1 s, halfway through the curve.
                bobTimer = bobStartingValue * bobDuration;
            } else
            {
                bobTimer = Random.Range(0, bobDuration);
            }
            refYPosition = transform.localPosition.y;
            transform.localPosition = new Vector3(transform.localPosition.x, refYPosition + bobAmplitude * bobCurve.Evaluate(bobTimer / bobDuration), transform.localPosition.z);
        }
    }

    public void Update()
    {
        if (bobItem)
        {
            bobTimer += Time.deltaTime;
            transform.localPosition = new Vector3(transform.localPosition.x, refYPosition + bobAmplitude * bobCurve.Evaluate(bobTimer / bobDuration), transform.localPosition.z);

            if (bobTimer >= bobDuration)
            {
                // Subtracting keeps the overshoot, so a timer of 2.1 with a 2 s duration restarts
                // the cycle at 0.1 s.
                bobTimer = bobTimer - bobDuration;
            }
        }
    }

    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {
        enabled = false;
    }
}
