using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Calls Exit once the list is empty. It is disabled again afterwards until a spawner adds an enemy
/// and re-enables it.
/// </summary>
public class EnemyList : MonoBehaviour
{
    public List<EnemyBehaviour> enemies;

    [SerializeField] private ExitTrigger exitTrigger;

    private void Start()
	{
		if(exitTrigger == null)
		{
			exitTrigger = GetComponent<ExitTrigger>();
		}

		// Spawners add their enemies later, so an empty list waits for them.
		enabled = enemies.Count > 0;
	}

	public void LevelReset()
	{
		enabled = false;
	}

	private void Update()
	{
		if(enemies.Count == 0 && exitTrigger != null)
		{
			exitTrigger.Exit();
			enabled = false;
		}
	}
}
