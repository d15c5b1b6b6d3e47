using UnityEngine;

/// <summary>
/// Sits on the main camera. The camera settles on objectToFollow plus objectOffset, then moves
/// toward it only while the target is beyond the margins, smoothed over smoothTime and kept
/// within the bounds.
/// </summary>
public class CameraFollow : MonoBehaviour {

	public Transform objectToFollow;

	// Bounds of the camera's position; GameManager sets them from the level on each start.
	public Vector2 minXAndY, maxXAndY;

	// The offset points ahead of the avatar, so it is mirrored in x when the avatar faces left.
	public Vector2 objectOffset;
	public bool facingRight = true;

	// How far the target may move from the camera on each axis before the camera follows.
	public float xMargin = 0.66f, yMargin = 0.85f;

	public float smoothTime = 0.3f;

	// Following in FixedUpdate keeps step with the avatar's physics; LateUpdate suits targets
	// moved by hand.
	public bool useFixedUpdate;

	// The camera's last move, so callers can tell when it has settled.
	[HideInInspector]
	public Vector3 nextPosDelta;

	private Vector3 velocity;

	// Once following is turned on, or the target changes, the camera settles on the target
	// before the margins apply, so callers waiting for it to arrive are not left short.
	private bool settling;
	private Transform lastTarget;

	void OnEnable() {
		settling = true;
	}

	void FixedUpdate() {
		if(useFixedUpdate)
			Track();
	}

	void LateUpdate() {
		if(!useFixedUpdate)
			Track();
	}

	/// <summary>
	/// Clears the smoothing state, so a camera that was placed by hand does not carry on with its
	/// old speed.
	/// </summary>
	public void Reset() {
		velocity = Vector3.zero;
		nextPosDelta = Vector3.zero;
	}

	private void Track() {
		if(objectToFollow == null)
			return;

		if(objectToFollow != lastTarget) {
			lastTarget = objectToFollow;
			settling = true;
		}

		Vector3 pos = transform.position;
		Vector2 target = new Vector2(
			objectToFollow.position.x + (facingRight ? objectOffset.x : -objectOffset.x),
			objectToFollow.position.y + objectOffset.y);

		// Within a margin the goal is the camera's own place, so it eases to a stop there.
		Vector3 goal = new Vector3(
			settling || Mathf.Abs(target.x - pos.x) > xMargin ? target.x : pos.x,
			settling || Mathf.Abs(target.y - pos.y) > yMargin ? target.y : pos.y,
			pos.z);
		goal.x = Mathf.Clamp(goal.x, minXAndY.x, maxXAndY.x);
		goal.y = Mathf.Clamp(goal.y, minXAndY.y, maxXAndY.y);

		if(Vector2.Distance(pos, goal) < 0.01f)
			settling = false;

		Vector3 next = Vector3.SmoothDamp(pos, goal, ref velocity, smoothTime);

		// Never further out of the bounds than it already is; a camera left outside by new
		// bounds is eased back in rather than jumping.
		next.x = Mathf.Clamp(next.x, Mathf.Min(pos.x, minXAndY.x), Mathf.Max(pos.x, maxXAndY.x));
		next.y = Mathf.Clamp(next.y, Mathf.Min(pos.y, minXAndY.y), Mathf.Max(pos.y, maxXAndY.y));

		nextPosDelta = next - pos;
		transform.position = next;
	}

	/// <summary>
	/// Sent by the crane exit: the avatar is lifted away while the camera stays.
	/// </summary>
	void StopFollowing() {
		objectToFollow = null;
	}

	/// <summary>
	/// Sent on the way back to the menu, where the avatar is destroyed.
	/// </summary>
	void LevelReset() {
		objectToFollow = null;
		Reset();
	}
}
