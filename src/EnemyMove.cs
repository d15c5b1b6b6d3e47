/*
 * Moves an enemy each frame by movementVector times speedFactor, optionally cycling through patrol
 * points. Arriving at the current point's trigger, or a periodic re-aim, points the vector at a
 * target and flips the x scale to match. StartMoving enables the component and advances to the
 * next point, so patrol settings must be set before it is called.
 */
using UnityEngine;

public class EnemyMove : MonoBehaviour
{

	public float speedFactor = 1f; //! exaggerate the x and y velocity

	public Vector2 movementVector; //! units per second

	public Transform[] patrolPoints; //! if set, the enemy will move between these patrol points
	public bool lockX;
	public bool lockY;
	public float patrolSpeed;
	private int currentPatrolPoint;

	private Vector3 originalPos;

	public float orientationInterval;
	private float nextOrientation;

	[SerializeField] private AudioSource movementAudio;

	private void Start()
	{
		originalPos = transform.position;
	}

	private void Update()
	{
		transform.position = new Vector3( transform.position.x + Time.deltaTime * movementVector.x * speedFactor, transform.position.y + Time.deltaTime * movementVector.y * speedFactor, transform.position.z );
		
		// A negative interval, such as the spawner's default of -1, turns off periodic re-aiming;
		// movement itself continues.
		if(patrolPoints.Length == 0 || orientationInterval < 0)
        {
            return;
        }

        if (Time.time > nextOrientation)
        {
        	nextOrientation = Time.time + orientationInterval;
			SetVectorToCurrentPatrolPoint();
			SetOrientation();
        }
		
	}

	public void StartMoving()
	{
		StartMoving( true );
	}

	public void StopMoving()
	{
		StartMoving( false );
	}

	public void StartMoving( bool move )
	{
		enabled = move;

		if( !move ) 
			return;

		if( patrolPoints.Length > 0 )
		{
			SetVectorToNextPatrolPoint();
		}

		SetOrientation();
	}

	private void SetVectorToNextPatrolPoint()
	{
		// Wraps the index: with 3 points, index 2 goes to 0.
		if( ( currentPatrolPoint += 1 ) == patrolPoints.Length )
			currentPatrolPoint = 0;

		SetVectorToCurrentPatrolPoint();
	}

	private void SetVectorToCurrentPatrolPoint()
	{
		movementVector = new Vector2( lockX ? 0 : ( patrolPoints[currentPatrolPoint].position.x - transform.position.x ), lockY ? 0 : ( patrolPoints[currentPatrolPoint].position.y - transform.position.y ) );
		// Only the direction is kept: a point at offset (3,4) gives (0.6,0.8) times patrolSpeed,
		// and a locked axis is zeroed before normalizing.
		movementVector = movementVector.normalized * patrolSpeed; 
	}

	private void SetOrientation()
	{
		// Positive x scale means facing left, so moving right with positive scale, or left with
		// negative scale, flips it; zero x movement leaves it alone.
		if( ( movementVector.x > 0 && transform.localScale.x > 0 ) || ( movementVector.x < 0 && transform.localScale.x < 0 ) )
		{
			Vector3 scale = transform.localScale;
			scale.x *= -1f;
			transform.localScale = scale;
		}
	}

	private void OnTriggerEnter2D( Collider2D other )
	{
		// Only the point being headed for counts; touching any other patrol point is ignored.
		if( patrolPoints.Length > 0 && other.transform == patrolPoints[currentPatrolPoint] )
		{
			SetVectorToNextPatrolPoint();
			SetOrientation();
		}
	}

	public void LevelReset()
	{
		currentPatrolPoint = 0;
		// Rewinds the index and position but leaves movementVector and the enabled state as they
		// are.
		transform.position = originalPos;
	}

	public void PlayMovementAudio()
	{
		if ( movementAudio != null )
		{
			movementAudio.Play();
		}
	}
}
