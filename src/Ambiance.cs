/*
 * Plays or stops the attached AudioSource on request and, each frame, moves its object to a
 * target's X and Y while keeping its own Z. Start caches the AudioSource, so play and stop calls
 * need it to have run.
 */
using UnityEngine;

public class Ambiance : MonoBehaviour
{
	[SerializeField]
	bool followAvatar;

	[SerializeField]
	bool followMainCamera;

	[SerializeField]
	bool dontFollowX;

	[SerializeField]
	bool dontFollowY;
	
	[SerializeField]
	bool registerWithGameManager;
	
	void Start()
	{
		audioSource = GetComponent<AudioSource>();
		if (registerWithGameManager)
			GameManager.instance.menuAmbiance = this;
	}


	public void AmbiancePlay() {
		Play(true);
	}

	public void AmbianceStop() {
		Play(false);
	}

	public void Play() {
		Play(true);
	}

	public void Stop() {
		Play(false);
	}
	
	public void Play(bool play) {
		if (play)
			audioSource.Play();
		else
			audioSource.Stop();
	}

	[SerializeField]
	Transform follow;

	AudioSource audioSource;

	void Update()
	{
		// Until a target exists, or when both axes are locked, it only tries to pick up the avatar
		// or main camera and never moves.
		if (follow == null || (dontFollowX && dontFollowY))
		{
			if (followAvatar && GameManager.instance.avatar != null)
				follow = GameManager.instance.avatar.transform;
			else if (followMainCamera )
				follow = Camera.main.transform;
			return;
		}

		// A locked axis keeps the object's own coordinate.
		transform.position = new Vector3(dontFollowX ? transform.position.x : follow.position.x, dontFollowY ? transform.position.y : follow.position.y, transform.position.z);
	}
}
