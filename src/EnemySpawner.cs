/*
 * Instantiates an enemy prefab at its position, configures its EnemyBehaviour and EnemyMove, and
 * keeps spawning every spawnRate seconds until numberToSpawn is reached, where zero means no
 * limit. ActivateSpawners arms it, directly or through a TriggerSpawner that Start registers with;
 * Update then calls Spawn once nextSpawn passes while spawn is set. Spawned enemies are parented
 * to the spawner and optionally added to an EnemyList.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
	public GameObject enemyPrefab;

	[SerializeField] private bool spawnOnActivate;
	[SerializeField] private float spawnRate;
	[SerializeField]	private int enemySize = 1;
	[SerializeField] private int numberToSpawn;
	private int numberSpawned;
	private float nextSpawn;
	[SerializeField] private float orientationInterval = -1;

	[SerializeField] private Transform[] patrolPoints;
	[SerializeField] private bool lockX;
	[SerializeField] private bool lockY;
	[SerializeField] private bool setMovement;
	public Vector2 movementVector;

	public Collider2D triggerBox;
	private bool spawn;

	private string gizmoName;
	public Vector3 gizmoOffset;

	private SetEnemyParameters setEnemyParameters;

    [SerializeField] private EnemyList enemyList;

	private void Start()
	{
		setEnemyParameters = GetComponent<SetEnemyParameters>();

		if(enemyPrefab == null)
		{
			Debug.Log("ERROR: no enemy prefab set");
			enabled = false;
		}
		else
		{
			gizmoName = enemyPrefab.name;
		}
		if(triggerBox != null)
		{
            TriggerSpawner triggerSpawner = triggerBox.GetComponent<TriggerSpawner>();
            triggerSpawner.spawners.Add(this);
        }
	}

	private void SetNextSpawn()
	{
		// With spawnRate zero or below, nextSpawn is left unchanged, so Update spawns one enemy on
		// the next frame past it and Spawn then clears spawn.
		if(spawnRate > 0)
		{
			nextSpawn = Time.time + spawnRate;
		}
		spawn = true;
	}

	public void Spawn()
	{
		GameObject spawnedEnemy = Instantiate(enemyPrefab, transform.position, Quaternion.identity);
		// The counter only advances under a limit, so unlimited spawners never accumulate a count.
		if(numberToSpawn > 0)
		{
			numberSpawned++;
		}
		EnemyBehaviour behaviour = spawnedEnemy.GetComponent<EnemyBehaviour>();
		if( behaviour == null )
		{
			behaviour = spawnedEnemy.AddComponent<EnemyBehaviour>();
		}

		behaviour.enemyPrefab = enemyPrefab;
		
		// Size is set before parenting, so the scale applies to the enemy in world space.
		behaviour.SetSize( enemySize );

		behaviour.enemyMove.orientationInterval = orientationInterval;

        if( enemyList != null )
		{
			behaviour.enemyList = enemyList;

            // Enabling the list lets it watch for the count to drop back to zero.
            enemyList.enemies.Add(behaviour);

            if (!enemyList.enabled)
            {
                enemyList.enabled = true;
            }
        }

		if(setEnemyParameters != null)
		{
			setEnemyParameters.SetParameters(spawnedEnemy);
		}
		spawnedEnemy.transform.parent = transform;

		// Patrol settings replace a direct vector; patrolSpeed takes only the vector's length.
		if(patrolPoints.Length > 0)
		{
			behaviour.enemyMove.patrolPoints = patrolPoints;
			behaviour.enemyMove.patrolSpeed = movementVector.magnitude;
			behaviour.enemyMove.lockX = lockX;
			behaviour.enemyMove.lockY = lockY;
		}
		else if(setMovement)
		{
			behaviour.enemyMove.movementVector = movementVector;
		}
		// Called last, so it aims at the patrol settings just assigned.
		behaviour.enemyMove.StartMoving( true );

		// continue spawning if it's a constant spawner
		if( spawnRate > 0 && (numberToSpawn == 0 || numberToSpawn > numberSpawned) )
		{
			SetNextSpawn();
		}
		else
		{
			spawn = false;
		}
	}

	public void LevelReset()
	{
		foreach(Transform child in transform)
		{
			// Matches the default "(Clone)" name Instantiate gives, so only unrenamed spawns are
			// destroyed.
			if(child.name == string.Format("{0}(Clone)", enemyPrefab.name))
			{
				Destroy(child.gameObject);
			}
		}
		spawn = false;
	}

	public void ActivateSpawners()
	{
		ActivateSpawners( false, true, numberToSpawn );
	}

	public void ActivateSpawners( bool triggered )
	{
		ActivateSpawners( triggered, true, numberToSpawn );
	}

	public void ActivateSpawners( bool triggered, bool resetCounter, int amount )
	{
		numberToSpawn = amount;

		if(resetCounter)
		{
			numberSpawned = 0;
		}

		// With a trigger box, only a triggered call can arm the spawner.
		if(triggerBox == null || triggered)
		{
			// Example: limit 3 with 3 already spawned and resetCounter false leaves it off.
			if(numberToSpawn == 0 || numberToSpawn > numberSpawned)
			{
				if(spawnOnActivate)
				{
					Spawn();
				}
				else
				{
					SetNextSpawn();
				}
			}
			else
			{
				spawn = false;
			}
		}
		else
		{
			spawn = false;
		}
	}

	public void StopSpawners()
	{
		TurnOff();
	}

	public void TurnOff()
	{
		spawn = false;
	}

	private void Update()
	{
		if(Time.time > nextSpawn && spawn)
		{
			Spawn();
		}
	}

	private void OnDrawGizmos()
	{
		if(enemyPrefab == null)
		{
			return;
		}
		if(gizmoName == string.Empty)
		{
			gizmoName = enemyPrefab.name;
		}
		Gizmos.DrawIcon( transform.position + gizmoOffset, gizmoName, true );
	}
}
