/*
 * When a player-tagged collider enters, turns off every listed spawner, after the base class has
 * disabled the trigger if it is one-shot.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeactivateSpawner : BaseTrigger {

	public List<EnemySpawner> spawners;
	
	
	public override void LevelReset () {
		base.LevelReset ();
	}
	
	public override void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag != "Player") {
			return;
		} 
		
		base.OnTriggerEnter2D (other);
		
		foreach(EnemySpawner spawner in spawners) {
			spawner.TurnOff();
		}
	}
}
