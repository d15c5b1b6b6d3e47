/*
 * Level whose camera is driven by a CameraMover, started after the intro message, and bounded by
 * an edge wall. On respawns after the start, the wall is made passable and the mover returns to
 * the last checkpoint. The wall turns solid again 0.5 s later. levelStart marks the level start,
 * so the first respawn at that point is ignored.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;

public class World2Level1 : GameLevel {
	
	[SerializeField]
	private CameraMover
		cameraMover;

	[SerializeField]
	private CameraEdgeWall
		cameraEdgeWall;
	
	private bool 
		skip;

	public bool
		levelStart;

	public override void Awake() {
		base.Awake();
	}

	// Use this for initialization
	public override void Start () {
		base.Start();

		levelStart = true;
	}

	// Update is called once per frame
	void Update () {
		if(!skip && CrossPlatformInputManager.GetButtonDown("Jump")) {
			
			skip = true;
			HUDManager.instance.HideSkipMessage();
		}
	}

	protected override IEnumerator Intro() {

		levelStart = true;

		customIntro = true;
		
		yield return StartCoroutine(base.Intro());

		// Syncs the mover to the camera position that the base intro set.
		cameraMover.SetPos(Camera.main.transform.position);
			
		HUDManager.instance.ShowSkipMessage();
		enabled = true;
		
		float 
			waitTime = Time.time + timeToDisplayMessage;
		
		while(Time.time <= waitTime && !skip)
			yield return new WaitForEndOfFrame();

		HUDManager.instance.HideMessage();
		HUDManager.instance.HideSkipMessage();
		
		skip = false;
		enabled = false;

		cameraMover.Move();

		levelStart = false;

		StartPlay();
	}

	public override void AvatarRespawn() {

		base.AvatarRespawn();

		// The respawn at the start of play, or after a restart, only clears the flag and leaves
		// the wall and mover alone.
		if(levelStart) {

			levelStart = false;
			return;
		}
		
		Collider2D col = cameraEdgeWall.GetComponent<Collider2D>();
		col.isTrigger = true;

		cameraMover.ReturnToCheckPoint(GameManager.instance.lastCheckpoint);
		
		StartCoroutine(ReactivateWall(0.5f));
	}
	
	private IEnumerator ReactivateWall(float pause) {

		yield return new WaitForSeconds(pause);

		Collider2D invisibleWallCollider = cameraEdgeWall.GetComponent<Collider2D>();
		
		if(invisibleWallCollider != null) {
			invisibleWallCollider.isTrigger = false;
		}
	}

	public override void LevelStop() {

		base.LevelStop();

		cameraMover.Stop();
	}

	public override void LevelRestart() {
		
		base.LevelRestart();

		levelStart = true;
	}
}
