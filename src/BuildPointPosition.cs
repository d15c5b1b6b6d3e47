/*
 * Keeps this object trailing the player avatar through its SpriteSnap: Start detaches it, then
 * each physics step offsets the snap by the avatar's movement since the last step and snaps it.
 */
using UnityEngine;

public class BuildPointPosition : MonoBehaviour {
	[SerializeField]
	float jumpOffset = 0;
	
	// Track how much the avatar is moving
	Vector3 lastPos;
	public Vector2 speedFactor = Vector2.one;
	SpriteCharacter2D spriteCharacter2D;
	[SerializeField]
	Animator spriteAnimator;
	SpriteSnap spriteSnap;

	void Awake()
	{
		// Runs before Start detaches the object, so the object must begin as a child of the
		// character.
		spriteCharacter2D = transform.parent.GetComponent<SpriteCharacter2D>();
		spriteSnap = GetComponent<SpriteSnap>();
	}

	void Start ()
	{
		if (spriteSnap == null) {
			Debug.LogError("No SpriteSnap on buildpoint object");
			this.enabled = false;
			return;
		}
		spriteSnap.enabled = false;
		spriteSnap.objectToFollow = GameManager.instance.avatar.transform;
		transform.parent = null;
		lastPos = GameManager.instance.avatar.transform.position;
	}

	void FixedUpdate ()
	{
		if (GameManager.instance.avatar == null) {
			Destroy(gameObject);
			return;
		}
		if (!GameManager.instance.avatar.activeSelf)
		{
			return;
		}
		// Off the ground, with jumpOffset 2 and speedFactor.y 1, falling 0.5 gives a y offset of
		// -2.5, while rising is capped at -2.
		spriteSnap.offset = new Vector2((GameManager.instance.avatar.transform.position.x - lastPos.x) * speedFactor.x,
			(spriteAnimator.GetBool("Ground") || spriteCharacter2D.jumpGraceTimeLimit > Time.time) ?
			-jumpOffset * 0.25f
			: -jumpOffset + Mathf.Min((GameManager.instance.avatar.transform.position.y - lastPos.y) * speedFactor.y, 0));
		spriteSnap.SnapToGrid(true, 4f);
		lastPos = GameManager.instance.avatar.transform.position;
	}
}
