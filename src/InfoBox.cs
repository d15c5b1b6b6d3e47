using UnityEngine;

/// <summary>
/// Opens a UI panel while an object tagged Player is inside this 2D trigger and closes it on exit.
/// It freezes the child Animator's pulse while the panel is open.
/// </summary>
public class InfoBox : MonoBehaviour
{
    public Animator panel;
    Animator boxAnim;
    public float pulseSpeed = 1;

    void Awake()
    {
        boxAnim = GetComponentInChildren<Animator>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            panel.SetBool("Open", true);
            // A speed of 0 holds the pulse on its current frame. Exiting the trigger resumes it at
            // pulseSpeed.
            boxAnim.speed = 0;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            panel.SetBool("Open", false);
            boxAnim.speed = pulseSpeed;
        }
    }
}
