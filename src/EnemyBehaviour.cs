/*
 * Base enemy holding the references spawners fill in, and scaling itself from the scale captured
 * in Awake.
 */
using UnityEngine;

public class EnemyBehaviour : MonoBehaviour
{


	public virtual EnemyMove enemyMove { get; set; }
	public virtual int enemySize { get; set; }
	public virtual GameObject enemyPrefab { get; set; }
	public virtual EnemyList enemyList { get; set; }

	private Vector3 originalScale;

	public virtual void Awake()
	{
		enemySize = Mathf.Clamp( enemySize, 1, 4 );

		enemyMove = GetComponent<EnemyMove>();
		originalScale = transform.localScale;
	}

	public virtual void Start()
	{

	}

	//! Set the size of the creature.
	public virtual void SetSize( int size )
	{
		enemySize = size;
		// Scales from the Awake scale, so size 2 on (1,1,1) gives (2,2,2) on every call.
		transform.localScale = originalScale * enemySize;
	}

	public virtual void Update()
	{
		
	}
}
