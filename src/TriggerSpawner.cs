/*
 * When a player-tagged collider enters, activates every listed spawner. A positive numberToSpawn
 * is passed as the count; zero or less uses the single-argument ActivateSpawners(true).
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerSpawner : BaseTrigger {

	public List<EnemySpawner> spawners;
	[SerializeField]
	private int numberToSpawn;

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
			if(numberToSpawn > 0)
			{
				spawner.ActivateSpawners(true,true,numberToSpawn);
			}else{
				spawner.ActivateSpawners(true);
			}
		}
	}
}
