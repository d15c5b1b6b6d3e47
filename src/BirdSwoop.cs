/*
 * Drives a bird enemy's "Swoop" animator trigger, checked at most once per timeInterval, and
 * spawns egg prefabs up to a cap. Start turns the component off for None; otherwise each Update
 * waits for nextCheck, picks a swoop by the chosen mode and schedules the next check.
 */
using UnityEngine;

public class BirdSwoop : EnemyBehaviour
{
	public enum SwoopType
	{
		None,
		Random,
		Timed,
		Proximity
	}

	public SwoopType swoopType;
	public float timeInterval = 1f;
	public float randomCheckValue = 0.2f;
	public float detectionDistance = 1f;

	private float nextCheck;
	private Animator birdAnimator;

	public float eggDropChance;
	/// <summary>
	/// Zero removes the cap.
	/// </summary>
	public int maxEggs = 1;
	private int eggCount;
	private bool eggDrop;
	[SerializeField] private GameObject eggPrefab;
	[SerializeField] private LayerMask playerLayer;

	public override void Awake()
	{
		base.Awake();

		birdAnimator = GetComponent<Animator>();
	}

	public override void Start()
	{
		base.Start();

		if( swoopType == SwoopType.None )
		{
			enabled = false;
			return;
		}

		nextCheck = Time.time + timeInterval;
	}

	public void DropEgg()
	{
		// Both the chance roll and the cap must pass; eggCount only grows on a drop, so with
		// maxEggs 1 no later call drops.
		eggDrop = Random.value < eggDropChance && ( maxEggs > eggCount || maxEggs == 0 );
		if( eggDrop )
		{
			eggDrop = false;
			Instantiate( eggPrefab, transform.position, Quaternion.identity );
			eggCount++;
		}
	}

	public override void Update()
	{
		base.Update();

		if( Time.time < nextCheck )
			return;

        bool swoop = false;

		if( swoopType == SwoopType.Random )
		{
			swoop = Random.value < randomCheckValue;
		}
		else if( swoopType == SwoopType.Proximity )
		{
			RaycastHit2D playerHit = Physics2D.CircleCast( transform.position, detectionDistance, Vector2.zero, 0f, playerLayer );
			if( playerHit.collider != null )
			{
                // Swoops only at a player below the bird and on its facing side: positive x scale
                // faces left, as EnemyMove sets it.
                swoop = ( playerHit.transform.position.y < transform.position.y ) && ( ( transform.localScale.x > 0 && playerHit.transform.position.x < transform.position.x ) || ( transform.localScale.x < 0 && playerHit.transform.position.x > transform.position.x ) );
			}
		}
        else
        {
            // Timed, and any other mode that reaches here, swoops at every check.
            swoop = true;
        }

        if (swoop)
        {
            birdAnimator.SetTrigger("Swoop");
            // Adds the length of the layer 0 state the animator reports right after the trigger,
            // pushing the next check past the swoop.
            nextCheck = Time.time + timeInterval + birdAnimator.GetCurrentAnimatorStateInfo(0).length;
        }
        else
        {
            nextCheck = Time.time + timeInterval;
        }
	}

} 
