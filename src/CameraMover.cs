using UnityEngine;

/// <summary>
/// Scrolls the main camera at a steady speed, for levels where the view moves on by itself.
/// </summary>
public class CameraMover : MonoBehaviour {

	// World units a second.
	[SerializeField]
	private Vector2 speed = new Vector2(0.5f, 0f);

	// Kept apart from the camera, so the scroll always starts from the place given to SetPos.
	private Vector3 position;
	private bool moving;

	public void SetPos(Vector3 pos) {
		position = pos;
	}

	public void Move() {
		moving = true;
	}

	public void Stop() {
		moving = false;
	}

	/// <summary>
	/// A respawn puts the camera back over the checkpoint. Only the scrolling axes go back, so a
	/// sideways scroll keeps its height.
	/// </summary>
	public void ReturnToCheckPoint(Transform checkpoint) {
		if(speed.x != 0)
			position.x = checkpoint.position.x;
		if(speed.y != 0)
			position.y = checkpoint.position.y;
		Camera.main.transform.position = position;
	}

	void LateUpdate() {
		if(!moving)
			return;

		position += (Vector3)speed * Time.deltaTime;
		Camera.main.transform.position = position;
	}

	// A restart replays the intro, which places the camera and starts the scroll again.
	void LevelReset() {
		Stop();
	}
}
