/*
 * Sticking makes this body kinematic with zero gravity and parents it to the platform. Unsticking
 * restores the gravity scale and parent captured in Awake.
 */
using UnityEngine;

public class StickToMovingPlatform : MonoBehaviour {

    Rigidbody2D rb2D;
    float originalGravity;

    Transform originalParent;

    void Awake() {
        rb2D = GetComponent<Rigidbody2D>();
        originalGravity = rb2D.gravityScale;
        originalParent = transform.parent;
    }

    void Stick(Transform platform) {
        PlatformStick(platform, true);
    }

    void Unstick() {
        PlatformStick(null, false);
    }

    void PlatformStick(Transform platform, bool stick) {
        rb2D.isKinematic = stick;
        rb2D.gravityScale = stick ? 0f : originalGravity;
        transform.parent = stick ? platform : originalParent;
    }
		
}
