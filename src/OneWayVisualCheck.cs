/*
 * Runs the OneWayPlatform's per-frame check only while this sprite, or any listed other renderer,
 * is visible to a camera. Otherwise the platform script is disabled and its edge is left in a
 * fixed solid or passable state.
 */
using UnityEngine;

public class OneWayVisualCheck : MonoBehaviour {

	[SerializeField]
	private OneWayPlatform oneWayPlatformScript;
	[SerializeField]
	private SpriteRenderer[] otherRenderers;

	[SerializeField]
	private bool makeSolidByDefault = true;



	void Start () {
		if(GetComponent<SpriteRenderer>().isVisible)
		{
			oneWayPlatformScript.enabled = true;
		}else{
			oneWayPlatformScript.enabled = false;
			oneWayPlatformScript.MakeSolid(makeSolidByDefault);
		}
	}

	public void LevelReset()
	{
		// A level reset repeats Start's visibility check.
		Start ();
	}
	
	void OnBecameVisible()
	{
		oneWayPlatformScript.enabled = true;
	}
	
	void OnBecameInvisible()
	{
		// With no other renderers, becoming invisible always disables the script; otherwise it
		// stays enabled while any of them is still visible.
		if(otherRenderers.Length == 0) {
			oneWayPlatformScript.enabled = false;
		}else{
			bool visible = false;

			foreach(SpriteRenderer rend in otherRenderers) {
				if(rend.isVisible == true) {
					visible = true;
					break;
				}
			}

			oneWayPlatformScript.enabled = visible;
		}

		// As in Start, an edge left without its script takes the default state.
		if(!oneWayPlatformScript.enabled)
			oneWayPlatformScript.MakeSolid(makeSolidByDefault);
	}
}
