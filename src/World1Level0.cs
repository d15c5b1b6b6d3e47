/*
 * After the base intro, takes the camera away from its follow script and eases it toward the
 * sandwich and then back to the start position. It then hands the camera back to the avatar and
 * starts play once the camera has settled. Pressing Jump skips the camera moves. The camera
 * follow's useFixedUpdate setting is saved in Awake and restored when the intro ends, restarts or
 * resets.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;

public class World1Level0 : GameLevel {
	
	[SerializeField]
	private Transform
		sandwich;

	[SerializeField]
	private float
		timeBeforeLookingAtSandwich,
		timeToLookAtSandwich,
		smoothTime = 0.5f;
	
	private bool 
		skip,
		originalUseFixedUpdate,
		moveCamera;

	private Vector3
		currentTargetPos,
		refVelocity;

	public override void Awake() {

		base.Awake();

		originalUseFixedUpdate = GameManager.instance.cameraFollow.useFixedUpdate;

		// Disabled until the intro needs it, so Update and LateUpdate neither poll for skipping
		// nor move the camera earlier.
		enabled = false;
	}
	
	// Use this for initialization
	public override void Start () {
		
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!skip && CrossPlatformInputManager.GetButtonDown("Jump")) {

			skip = true;
			HUDManager.instance.HideSkipMessage();
		}
	}

	void LateUpdate() {

		if(!moveCamera || skip)
			return;
		
		GameManager.instance.cameraFollow.transform.position = Vector3.SmoothDamp(
				GameManager.instance.cameraFollow.transform.position, 
				currentTargetPos,
				ref refVelocity,
				smoothTime);
	}

	protected override IEnumerator Intro() {

		customIntro = true;
		
		yield return StartCoroutine(base.Intro());
			
		HUDManager.instance.ShowSkipMessage();
		enabled = true;

		float 
			lookTime = Time.time + timeBeforeLookingAtSandwich;

		GameManager.instance.cameraFollow.useFixedUpdate = false;
		
		GameManager.instance.cameraFollow.enabled = false;
		
		while(Time.time <= lookTime && !skip)
			yield return new WaitForEndOfFrame();

		if(!skip)
			moveCamera = true;
		
		lookTime = Time.time + timeToLookAtSandwich;
		currentTargetPos = new Vector3(sandwich.position.x, sandwich.position.y, GameManager.instance.cameraFollow.transform.position.z);

		while(Time.time <= lookTime && !skip)
			yield return new WaitForEndOfFrame();

		// The return leg waits six smoothing times, which is 3 s with the default 0.5.
		lookTime = Time.time + smoothTime * 6f;
		currentTargetPos = new Vector3(initialCameraPos.x, initialCameraPos.y, GameManager.instance.cameraFollow.transform.position.z);
		
		while(Time.time <= lookTime && !skip)
			yield return new WaitForEndOfFrame();

		HUDManager.instance.HideMessage();
		HUDManager.instance.HideSkipMessage();
		
		skip = false;
		enabled = false;
		moveCamera = false;
		
		GameManager.instance.cameraFollow.useFixedUpdate = originalUseFixedUpdate;
		GameManager.instance.cameraFollow.objectToFollow = GameManager.instance.avatar.transform;
		GameManager.instance.cameraFollow.enabled = true;
	
		// Play waits until the camera is within 0.025 units of the start position in x and y. The
		// conversion to Vector2 drops z.
		while(Vector2.Distance(Camera.main.transform.position, initialCameraPos) > 0.025f)
			yield return new WaitForEndOfFrame();

		StartPlay();
	}

	public override void LevelRestart() {

		base.LevelRestart();

		StopAllCoroutines();
		
		// Only a restart during the camera move needs the follow settings put back.
		if(moveCamera) {
			GameManager.instance.cameraFollow.useFixedUpdate = originalUseFixedUpdate;
			GameManager.instance.cameraFollow.objectToFollow = GameManager.instance.avatar.transform;
			
			moveCamera = false;
		}
		
		skip = false;
	}

	public void LevelReset() {

		GameManager.instance.cameraFollow.useFixedUpdate = originalUseFixedUpdate;

		moveCamera = false;

		skip = false;
	}
}
