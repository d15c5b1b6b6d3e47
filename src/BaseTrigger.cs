using UnityEngine;

///<summary>
///Base trigger class - sets isTrigger on inspector to true, thisTrigger is collider of object with script
///</summary>
[RequireComponent(typeof(Collider2D))]
public class BaseTrigger : MonoBehaviour {

	///<summary>If true, this trigger will deactivate on trigger enter </summary>
	public bool oneShot;

	///<summary>Returns the attached Collider2D</summary>
	public virtual Collider2D thisTrigger { get; set; }

	///<summary> Uses awake to set this trigger and turns isTrigger to true </summary>
	public virtual void Awake()
	{
		thisTrigger = GetComponent<Collider2D>();
		// Forces trigger mode so overlaps raise OnTrigger events instead of blocking movement.
		if(thisTrigger.isTrigger == false) {
			thisTrigger.isTrigger = true;
		}
	}
	public virtual void Start()
	{
	}

	///<summary> Method called when something enters this trigger, deactivates trigger if oneshot is true</summary>
	public virtual void OnTriggerEnter2D(Collider2D other)
	{
		if(oneShot) {
			// Only the collider is disabled, so this component's LevelReset still runs and re-arms
			// it.
			thisTrigger.enabled = false;
		}
	}

	public virtual void OnTriggerExit2D(Collider2D other)
	{
	}

	///<summary> On level reset, turns thisTrigger on</summary>
	public virtual void LevelReset()
	{
		thisTrigger.enabled = true;
	}
}
