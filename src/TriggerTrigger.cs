/*
 * Switches a set of other colliders on or off when the player enters, optionally playing their
 * MessageTrigger and reverting them on exit. Start replaces the serialized array with every
 * Collider2D under triggerGroup when that is assigned; if there is neither, the object deactivates
 * itself. With setAtStart, Start puts each collider into the opposite of the state that entry will
 * give it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Collider2D))]
public class TriggerTrigger : BaseTrigger {

	[SerializeField]
	private Collider2D[] triggers;

	[SerializeField]
	private Transform triggerGroup;

	[SerializeField]
	private bool revertOnExit;

	[SerializeField]
	private bool playMessageTriggers;

	[SerializeField]
	private bool activate = true;

	[SerializeField]
	private bool setAtStart = true;

	public override void Start()
	{
		base.Start ();
		if(triggers.Length < 1 && triggerGroup == null)
		{
			gameObject.SetActive(false);
			return;
		}

		if(triggerGroup != null)
		{
			triggers = triggerGroup.GetComponentsInChildren<Collider2D>();
		}

		if(setAtStart == true)
		{
			foreach(Collider2D trigger in triggers) {
				if(trigger.enabled == activate) {
					trigger.enabled = !activate;
				}
			}
		}
	}


	public override void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag != "Player") {
			return;
		}

		// Entries from a kinematic player body are ignored entirely, so a one-shot trigger is not
		// used up.
		if(other.GetComponent<Rigidbody2D>().isKinematic == true) {
			return;
		}


		base.OnTriggerEnter2D(other);

		foreach(Collider2D trigger in triggers) {
			trigger.enabled = activate;
			if(playMessageTriggers == true)
			{
				MessageTrigger messageTrigger = trigger.GetComponent<MessageTrigger>();
				if(messageTrigger != null)
				{
					messageTrigger.Play();
				}
			}
		}
	}

	public override void OnTriggerExit2D(Collider2D other)
	{
		if(!revertOnExit || other.tag != "Player") {
			return;
		}

		base.OnTriggerExit2D(other);

		foreach(Collider2D trigger in triggers) {
			// Exit always sets the opposite state, whatever state the colliders had before entry.
			trigger.enabled = !activate;
		}
	}
}
