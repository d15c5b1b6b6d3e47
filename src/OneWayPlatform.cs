/*
 * Makes a platform that can be jumped up through and stood on. Its edge collider is a trigger, and
 * so passable, while the avatar is at or below the edge plus clearOffset or is dropping, and solid
 * otherwise. Show and Hide toggle the sprites and all colliders together. LevelReset destroys
 * platforms marked built and shows removable ones again.
 */
using UnityEngine;

public class OneWayPlatform : MonoBehaviour {

	private EdgeCollider2D edge;
	private BoxCollider2D[] overlapCollider;
	private SpriteRenderer[] renderers;

	public bool built = false;
	public bool removable = false;

	private SpriteCharacter2D avatar;
	
	[SerializeField]
	private float clearOffset = -0.05f;

	// Use this for initialization
	void Awake () {
		edge = GetComponentInChildren<EdgeCollider2D>();
		edge.isTrigger = true;
		overlapCollider = GetComponentsInChildren<BoxCollider2D>();
		renderers = GetComponentsInChildren<SpriteRenderer>();
	}

	void Update()
	{
		if(avatar == null) {
			if(GameManager.instance.avatar == null) {
				return;
			}
			avatar = GameManager.instance.avatar.GetComponent<SpriteCharacter2D>();
		}
		
		// Example: with the edge at y=2 and a clearOffset of -0.05, an avatar at 1.96 makes the
		// edge solid, while one at 1.9 passes through.
		edge.isTrigger = avatar.transform.position.y <= edge.transform.position.y + clearOffset || avatar.dropping;
	}
	
	public void MakeSolid()
	{
		MakeSolid(true);
	}
	
	public void MakeSolid(bool solid)
	{
		edge.isTrigger = !solid;
	}
	
	//Show & hide sprites and box triggers
	public void Show()
	{
		Show(true);
	}
	
	public void Hide()
	{
		Show(false);
	}
	
	public void Show(bool show)
	{
		foreach(SpriteRenderer rend in renderers)
		{
			rend.enabled = show;
		}
		
		edge.enabled = show;
		foreach(BoxCollider2D box in overlapCollider)
		{
			box.enabled = show;
		}
	}
	
	public void LevelReset()
	{
		if(built)
		{
			Destroy(gameObject);
		}else if(removable){
			Show();
		}
	}
}
