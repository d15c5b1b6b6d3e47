/*
 * Instead of moving the camera itself, points the camera follow at each object in turn, using a
 * faster smoothing time and tight margins, and then back at the avatar. Play starts once the
 * camera is within one unit of the start position. Jump skips the tour. In that case the original
 * follow settings are restored at once rather than after the camera returns.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;

public class World1Level1 : GameLevel {

	[SerializeField]
	private Transform[]
		objectsToLookAt;
	
	[SerializeField]
	private float
		timeBeforeLookingAtFirstObject,
		timeToLookAtEachObject;
	
	private bool 
		skip;
	
	private float
		originalCameraSmooth,
		originalCameraXMargin,
		originalCameraYMargin;

	public override void Awake() {
		base.Awake();

		// Kept disabled so that Update watches for skipping only during the intro.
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
	
	protected override IEnumerator Intro() {
		
		customIntro = true;
		
		yield return StartCoroutine(base.Intro());
		
		HUDManager.instance.ShowSkipMessage();
		enabled = true;
		
		float 
			lookTime = Time.time + timeBeforeLookingAtFirstObject;

		while(Time.time <= lookTime && !skip)
			yield return new WaitForEndOfFrame();

		// The follow settings are saved here, after the first wait, and restored by
		// ResetCameraValues. When skipping, the loop below still sets each target, just without
		// waiting.
		originalCameraSmooth = GameManager.instance.cameraFollow.smoothTime;
		GameManager.instance.cameraFollow.smoothTime = 0.175f;
		
		originalCameraXMargin = GameManager.instance.cameraFollow.xMargin;
		GameManager.instance.cameraFollow.xMargin = 0.05f;
		
		originalCameraYMargin = GameManager.instance.cameraFollow.yMargin;
		GameManager.instance.cameraFollow.yMargin = 0.05f;

		for(int i = 0; i < objectsToLookAt.Length; i++) {

			lookTime = Time.time + timeToLookAtEachObject;
			GameManager.instance.cameraFollow.objectToFollow = objectsToLookAt[i];

			while(Time.time <= lookTime && !skip)
				yield return new WaitForEndOfFrame();
		}

		HUDManager.instance.HideMessage();
		HUDManager.instance.HideSkipMessage();

		if(skip)
			ResetCameraValues();
		
		skip = false;
		enabled = false;

		GameManager.instance.cameraFollow.objectToFollow = GameManager.instance.avatar.transform;
		
		// A loose one-unit check before the normal smoothing and margins are restored.
		while(Vector2.Distance(Camera.main.transform.position, initialCameraPos) > 1f)
			yield return new WaitForEndOfFrame();

		ResetCameraValues();

		StartPlay();
	}

	private void ResetCameraValues() {
		
		GameManager.instance.cameraFollow.smoothTime = originalCameraSmooth;
		GameManager.instance.cameraFollow.xMargin = originalCameraXMargin;
		GameManager.instance.cameraFollow.yMargin = originalCameraYMargin;
	}
}
