/*
 * Trigger that, on each player entry, moves a level section vertically by scrollAmplitude,
 * alternately up and back, and carries the player with it. Directions other than UpDown only flip
 * the state.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class LevelScroller : MonoBehaviour {

	public enum Direction {UpDown, RighLeft, DownUp, LeftRight};
	
	public Direction direction;

	public float scrollAmplitude;

	public float triggerOffset;

	public Collider2D trigger;

	private bool initialState;

	private void Awake() {

		initialState = true;

		// variables
		trigger = GetComponent<Collider2D>();
		trigger.isTrigger = true;

		// Reparenting one level up keeps the world position. The former grandparent becomes
		// transform.parent, which is the object Scroll moves, and this trigger now rides along as
		// its child.
		transform.parent = transform.parent.parent;
	}
	
	private void OnTriggerEnter2D(Collider2D other) {

		if(other.tag != "Player")
			return;

		// parent
		Transform tempParent = other.transform.parent;
		// Briefly parenting the player to the scrolled object makes the player move with it. The
		// old parent is then restored at the new world position.
		other.transform.parent = transform.parent;

		switch(direction) {

		case Direction.LeftRight:
			break;

		case Direction.DownUp:
			break;

		case Direction.RighLeft:
			break;

		case Direction.UpDown:
		default:
			Scroll(new Vector2(0f, scrollAmplitude * (initialState ? 1f : -1f)));
			trigger.offset = new Vector2(trigger.offset.x, initialState ? triggerOffset : 0f);
			break;
		}

		other.transform.parent = tempParent;

		initialState = !initialState;
	}

	private void Scroll(Vector2 scrollOffset) {

		transform.parent.localPosition = new Vector3(transform.parent.localPosition.x + scrollOffset.x,
		                                             transform.parent.localPosition.y + scrollOffset.y, 
		                                             transform.parent.localPosition.z);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
