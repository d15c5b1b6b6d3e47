using UnityEngine;

public class CameraFollowTrigger : BaseTrigger {

	//This is true if you want the camera to follow new boundary, false if you want the camera to unfollow
	public bool activate;

	//If true, the camera will revert to original boundary on exit
	public bool revertOnExit;

	//private fields to store old boundary values
	private CameraFollow followCam;
	private Vector2 originalObjectOffset;
	private Vector2 originalMaxXAndY;
	private Vector2 originalMinXAndY;
	private bool originallyEnabled;

	//New min and max bounds 
	public Vector2 newMinXAndY = new Vector2(-1,-1);
	public Vector2 newMaxXAndY = new Vector2(-1,-1);

	public Vector2 mobileOffset = new Vector2(1, 0.5f);

	//Offset for camera - if set, camera will shift by this much
	[SerializeField]
	private Vector2 objectOffset = new Vector2(.5f, .35f);
	
	public override void Start()
	{
		base.Start ();
		followCam = FindObjectOfType(typeof(CameraFollow)) as CameraFollow;
	}

	public override void OnTriggerEnter2D(Collider2D other)
	{
		// Returning before base means non-player contacts never use up a one-shot.
		if(other.tag != "Player" || followCam == null) {
			return;
		} 

		base.OnTriggerEnter2D(other);

		// Kept so exit can restore the camera's enabled state.
		originallyEnabled = followCam.enabled;
		followCam.enabled = activate;

		if(followCam.enabled == true)
		{
			// Bounds are saved only when they will be restored on exit.
			if(revertOnExit)
			{
				originalMaxXAndY = followCam.maxXAndY;
				originalMinXAndY = followCam.minXAndY;
				originalObjectOffset = followCam.objectOffset;
			}

			followCam.maxXAndY = newMaxXAndY;
			followCam.minXAndY = newMinXAndY;
			followCam.objectOffset = objectOffset;
		}
	}

	public override void OnTriggerExit2D(Collider2D other)
	{
		if(!revertOnExit || other.tag != "Player" || followCam == null) {
			return;
		} 

		base.OnTriggerExit2D(other);

		// When activate was false nothing was saved, so only the enabled state is restored.
		if(followCam.enabled == true)
		{
			followCam.maxXAndY = originalMaxXAndY;
			followCam.minXAndY = originalMinXAndY;
			followCam.objectOffset = originalObjectOffset;
		}

		followCam.enabled = originallyEnabled;
	}

	public override void LevelReset()
	{
		base.LevelReset();
		StopAllCoroutines();
	}
}
