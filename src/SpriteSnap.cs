using UnityEngine;

/// <summary>
/// Snaps the position to a grid of 1 / units world units, so sprites sit on whole pixels. While
/// enabled it snaps itself each LateUpdate; MovingPlatform and BuildPointPosition call it instead.
/// </summary>
public class SpriteSnap : MonoBehaviour {

	// One step a pixel at Unity's default of 100 pixels per unit.
	public float gridUnitPerWorldUnit = 100f;

	public Transform objectToFollow;
	public Vector2 offset;

	// The place before the last snap, so snapping again does not start from the rounded place.
	private Vector3 unsnappedLocal;
	private Vector3 snappedLocal;
	private bool snapped;

	void LateUpdate() {
		SnapToGrid(objectToFollow != null, gridUnitPerWorldUnit);
	}

	// Also sent by MovingPlatform to its passengers.
	public void SnapToGrid(float units) {
		SnapToGrid(false, units);
	}

	public void SnapToGrid(bool follow, float units) {
		if(units <= 0)
			return;

		if(follow && objectToFollow != null) {
			transform.position = new Vector3(objectToFollow.position.x + offset.x, objectToFollow.position.y + offset.y, transform.position.z);
		}
		else if(snapped && transform.localPosition == snappedLocal) {
			// Nothing moved this transform since the last snap, only perhaps its parent. Rounding
			// from the rounded place would leave it a step behind a moving parent for good.
			transform.localPosition = unsnappedLocal;
		}

		unsnappedLocal = transform.localPosition;
		Vector3 pos = transform.position;
		transform.position = new Vector3(Mathf.Round(pos.x * units) / units, Mathf.Round(pos.y * units) / units, pos.z);
		snappedLocal = transform.localPosition;
		snapped = true;
	}
}
