/*
 * Passes this object's AudioSource to the HUD level tally's ticker.
 */
using UnityEngine;

public class SetTicker : MonoBehaviour
{
	void Start()
	{
		AudioSource ticker = GetComponent<AudioSource>();
		HUDManager.instance.levelTally.ticker = ticker;
	}

}
