/*
 * Moves a platform either by playing an Animator state or, by default, along a waypoint list with
 * SmoothStep easing. Objects whose "Feet" child enters the trigger become passengers and are told
 * to stick, then to unstick on exit. Update advances progress along the current leg, and
 * FindNextWaypoint picks the next leg, wrapping around or, with pingpong, reversing at either end.
 * LateUpdate snaps the platform and its passengers to a grid when a SpriteSnap is present.
 * StartPlatform starts motion, and a speed of 0 stops it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovingPlatform : MonoBehaviour {

	public float initialSpeed = 1.0f;

	private float currentSpeed = 0;
	public bool controlledBySwitch = false;
	public bool moveAtStart = false;

	public Transform visuals;

	private List<GameObject> passengers;

	private SpriteSnap spriteSnap;
	private float snapUnits;

	
	[SerializeField]
	private float restickGracePeriod = 0.1f;
	[SerializeField]
	private bool useAnimation = false;
	private Animator animator;

	//Only used if animation is not used
	[SerializeField]
	private bool pingpong = false;
	[SerializeField]
	private Transform[] waypoints;

	[SerializeField]
	private float slowdownThreshold;

	private float progress = 0f;

	private float distanceToNextWaypoint;
	private Transform lastWaypoint;

	private int waypointIndex;

	private bool moving;
	private bool endPoint;
	private bool reverseDirection = false;

	private float restickGraceTime;

	[SerializeField]
	private AudioSource platformSound;

	void Awake()
	{
		spriteSnap = GetComponent<SpriteSnap>();

		if(spriteSnap != null)
		{
			snapUnits = spriteSnap.gridUnitPerWorldUnit;
			// Snapping is driven from LateUpdate instead, after Update has moved the platform.
			spriteSnap.enabled = false;
		}

		if(useAnimation == true)
		{
			animator = GetComponent<Animator>();
		}

		if(platformSound == null)
		{
			Debug.LogError("No audio source on moving platform - assing audio source in inspector");
		}
	}

	void Start() {
		if(useAnimation == false)
		{
			FindNextWaypoint();
		}

		if(visuals != null)
		{
			// Reparenting to the platform's parent means the visuals no longer inherit this
			// transform's movement.
			visuals.parent = transform.parent;
		}

		passengers = new List<GameObject> ();

		// start if we have moveAtStart toggled on
		if(moveAtStart) {
			StartPlatform(initialSpeed);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// A rider that has just left cannot restick until the grace period ends, e.g. leaving at
		// 5.0 s blocks re-entry until 5.1 s with the 0.1 s default.
		if(other.gameObject.tag == "Feet" && passengers.Contains(other.transform.parent.gameObject) == false && Time.time > restickGraceTime)
		{
			passengers.Add(other.transform.parent.gameObject);
			other.transform.parent.gameObject.SendMessage("Stick", transform, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if(other.gameObject.tag == "Feet" && passengers.Contains(other.transform.parent.gameObject) == true)
		{
			SpriteCharacter2D character =  other.transform.parent.GetComponent<SpriteCharacter2D>();
			if(character != null)
			{
				character.Unstick();
			}else{
				other.transform.parent.SendMessage("Unstick",SendMessageOptions.DontRequireReceiver);
			}

			passengers.Remove(other.transform.parent.gameObject);
			restickGraceTime = Time.time + restickGracePeriod;
		}
	}
	// Update is called once per frame
	void Update () {
		if(moving == false)
		{
			return;
		}

		// Progress is a fraction of the current leg: speed 2 over a 4-unit leg adds 0.5 per
		// second, so the leg takes 2 s.
		progress += Time.deltaTime * (currentSpeed / distanceToNextWaypoint);
		transform.position = new Vector3( Mathf.SmoothStep(lastWaypoint.position.x, waypoints[waypointIndex].position.x, progress),
		                                 Mathf.SmoothStep(lastWaypoint.position.y, waypoints[waypointIndex].position.y, progress),
		                                 0f
		                                 );

		if(progress >= 1f)
		{

			// The direction flips at either end waypoint before the next one is chosen; only
			// pingpong mode reads it.
			if(endPoint == true)
			{
				reverseDirection = !reverseDirection;
			}

			FindNextWaypoint();
		}

	}

	void LateUpdate()
	{
		if(spriteSnap == null)
		{
			return;
		}

		spriteSnap.SnapToGrid(snapUnits);

		// Passengers destroyed while riding stay in the list as null entries and are skipped.
		foreach(GameObject passenger in passengers) {
			if(passenger != null) {
			passenger.BroadcastMessage("SnapToGrid",snapUnits,SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void LevelReset()
	{
		// Switch-controlled platforms are reset by PlatformSwitch.LevelReset instead.
		if(controlledBySwitch == true)
		{
			return;
		}

		ResetPlatform();
		StartCoroutine(DelayedStart());
	}

	IEnumerator DelayedStart()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		StartPlatform(initialSpeed);
	}

	public void StartPlatform(float speed)
	{
		if(useAnimation == true)
		{
			animator.Play("MovingPlatform");
			animator.speed = speed;
		}else{
			// Any speed of 0 or less stops waypoint motion and the sound; in animation mode the
			// speed goes straight to the Animator, so 0 freezes it.
			moving = speed > 0;
			currentSpeed = speed;

			// ditch here if we don't have an audio source attached to the platform
			if(platformSound == null) {
				return;
			}

			if(moving == true) {
				platformSound.Play();
			} else {
				platformSound.Stop();
			}
		}
	}

	private void FindNextWaypoint()
	{
		// Trace with 3 waypoints: the non-pingpong order is 0→1→2→0; with pingpong it is 0→1→2,
		// then a flip, then 1→0, then a flip, then 1.
		lastWaypoint = waypoints[waypointIndex];
		if(pingpong == false)
		{
			waypointIndex += 1;
			if(waypointIndex == waypoints.Length)
			{
				waypointIndex = 0;
			}
		}else{
			waypointIndex += reverseDirection == true ? -1 : 1;
		}

		distanceToNextWaypoint = Vector3.Distance(lastWaypoint.position,waypoints[waypointIndex].position);
		endPoint = waypointIndex == 0 || waypointIndex == waypoints.Length - 1;
		progress = 0;
	}

	public void ResetPlatform()
	{
		if(useAnimation == true)
		{
			animator.Play("Reset");
		}else{
			// Puts the platform on the first waypoint and rebuilds the first leg toward waypoint
			// 1.
			transform.position = waypoints[0].position;
			reverseDirection = false;
			waypointIndex = 0;
			FindNextWaypoint();
		}
	}
}
