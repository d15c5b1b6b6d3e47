/*
 * Empty virtual hook; EnemySpawner passes each spawned enemy here.
 */
using UnityEngine;

public class SetEnemyParameters : MonoBehaviour
{
	public virtual void SetParameters( GameObject enemyObject )
    {

    }
}
