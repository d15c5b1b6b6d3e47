using UnityEngine;

/// <summary>
/// Spins a falling object; its Rigidbody2D does the falling. HotRivet removes this on landing.
/// </summary>
public class SpinAndFall : MonoBehaviour {

	// Degrees a second; negative spins clockwise.
	public float rotationSpeed;

	void Update() {
		transform.Rotate(0f, 0f, rotationSpeed * Time.deltaTime);
	}
}
