using UnityEngine;

/// <summary>
/// A background layer seen by the still background camera. It shifts against the main camera's
/// travel from the background's initialCameraPos, by its own factor: 0 keeps it still, so it
/// looks far away, larger factors make it look nearer.
/// </summary>
public class ParralaxBackground : MonoBehaviour {

	[SerializeField]
	private float parallaxFactor = 0.1f;

	private Vector3 origin;
	private GameBackground background;

	void Awake() {
		origin = transform.position;
		background = GetComponentInParent<GameBackground>();
	}

	// Follows the camera by itself each frame; GameBackground also calls SetPosition after the
	// camera jumps.
	void LateUpdate() {
		SetPosition();
	}

	public void SetPosition() {
		if(Camera.main == null)
			return;

		Vector2 reference = background != null ? background.initialCameraPos : Vector2.zero;
		Vector2 travel = (Vector2)Camera.main.transform.position - reference;
		transform.position = new Vector3(
			origin.x - travel.x * parallaxFactor,
			origin.y - travel.y * parallaxFactor,
			origin.z);
	}
}
