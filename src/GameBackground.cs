/*
 * Collects the parallax elements under this object once at start and repositions each of them on
 * request, such as after the camera jumps.
 */
using UnityEngine;

public class GameBackground : MonoBehaviour {

	public Vector2 initialCameraPos;

	private ParralaxBackground[] backgroundElements;

	void Start() {
		backgroundElements = GetComponentsInChildren<ParralaxBackground>();
	}

	public void MoveBackgroundElements() {
		foreach(ParralaxBackground backgroundElement in backgroundElements) {
			backgroundElement.SetPosition();
		}
	}
}
