using UnityEngine;

public class Bounce : MonoBehaviour
{

    [SerializeField] private float bounceForce = 300;

    void OnCollisionEnter2D(Collision2D col)
    {
        // When Player touches the bounce pad, apply an upwards force to the player in the form of a new Vector3
        if (col.collider.tag == "Feet")
        {
            // Bounces only when the feet are above the pad centre by 0.75 of its scale. Example: a
            // scale of 2 needs more than 1.5.
            if (col.collider.transform.position.y > transform.position.y + transform.lossyScale.y * 0.75f)
            {
                // The force goes on the feet's parent, so that parent must have a Rigidbody2D.
                Rigidbody2D parentBody = col.collider.transform.parent.GetComponent<Rigidbody2D>();
                parentBody.AddForce(new Vector3(0, bounceForce, 0));
            }
        }
    }
}
