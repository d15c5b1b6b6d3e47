/*
 * When a player-tagged collider enters, each listed SpewRivets is either disabled, when deactivate
 * is set, or has ActivateSpawners(true) called; base one-shot handling applies first.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerRivetHeater : BaseTrigger {

	public List<SpewRivets> rivetHeaters;
	public bool deactivate;
	
	
	public override void LevelReset () {
		base.LevelReset ();
	}
	
	public override void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag != "Player") {
			return;
		} 
		
		base.OnTriggerEnter2D (other);
		
		foreach(SpewRivets rivetHeater in rivetHeaters) {
			if(deactivate == true)
			{
				rivetHeater.enabled = false;
			}else{
				rivetHeater.ActivateSpawners(true);
			}
		}
	}
}
