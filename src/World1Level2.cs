/*
 * Disables the camera follow and eases the camera itself through a list of objects and then back
 * to the start position. Because the follow is off, it moves the parallax background each frame.
 * Jump skips the tour. Afterwards the follow is set to track the avatar again, and play starts
 * when the follow's step size drops near zero or after 1.25 s. The follow's useFixedUpdate setting
 * is saved in Awake and put back when the intro ends, restarts or resets.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;

public class World1Level2 : GameLevel {
	
	[SerializeField]
	private Transform[]
		objectsToLookAt;
	
	[SerializeField]
	private float
		timeBeforeLookingAtFirstObject,
		timeToLookAtEachObject,
		smoothTime = 0.25f;
	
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

		// Disabled so that Update neither polls Jump nor moves the camera before the intro.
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

		if(!moveCamera || skip)
			return;

		GameManager.instance.cameraFollow.transform.position = Vector3.SmoothDamp(
			GameManager.instance.cameraFollow.transform.position, 
			currentTargetPos,
			ref refVelocity,
			smoothTime);

		// Background elements are repositioned after each manual camera step.
		GameManager.instance.background.MoveBackgroundElements();
	}
	
	protected override IEnumerator Intro() {
		
		customIntro = true;
		
		yield return StartCoroutine(base.Intro());
		
		HUDManager.instance.ShowSkipMessage();
		enabled = true;
		
		float 
			lookTime = Time.time + timeBeforeLookingAtFirstObject;

		GameManager.instance.cameraFollow.useFixedUpdate = false;
		
		GameManager.instance.cameraFollow.enabled = false;
		
		while(Time.time <= lookTime && !skip)
			yield return new WaitForEndOfFrame();
		
		if(!skip)
			moveCamera = true;

		// Runs one pass more than the object count. With two objects, passes 0 and 1 target them
		// for timeToLookAtEachObject each. Pass 2 returns to the start position for six smoothing
		// times, which is 1.5 s with the default 0.25.
		for(int i = 0; i < objectsToLookAt.Length + 1; i++) {

			if(i == objectsToLookAt.Length) {
				lookTime = Time.time + smoothTime * 6f;
				currentTargetPos = new Vector3(initialCameraPos.x, initialCameraPos.y, GameManager.instance.cameraFollow.transform.position.z);
			}
			else {
				lookTime = Time.time + timeToLookAtEachObject;
				currentTargetPos = new Vector3(objectsToLookAt[i].position.x, objectsToLookAt[i].position.y, GameManager.instance.cameraFollow.transform.position.z);
			}

			while(Time.time <= lookTime && !skip)
				yield return new WaitForEndOfFrame();
		}
		
		HUDManager.instance.HideMessage();
		HUDManager.instance.HideSkipMessage();
		
		skip = false;
		enabled = false;
		moveCamera = false;
		GameManager.instance.cameraFollow.useFixedUpdate = originalUseFixedUpdate;

		GameManager.instance.cameraFollow.objectToFollow = GameManager.instance.avatar.transform;
		GameManager.instance.cameraFollow.enabled = true;
		
		// Waits a frame after re-enabling the follow before its nextPosDelta is checked.
		yield return new WaitForEndOfFrame();

		// wait till camera stops moving
		float maxTimeBeforeStartPlay = Time.time + 1.25f;
		// The 1.25 s cap starts play even if the camera never settles.
		while(GameManager.instance.cameraFollow.nextPosDelta.magnitude > 0.001f && maxTimeBeforeStartPlay > Time.time)
			yield return new WaitForEndOfFrame();

		StartPlay();
	}

	public override void LevelRestart() {
		
		base.LevelRestart();
		
		StopAllCoroutines();
		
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
