using System;
using UnityEngine;

/// <summary>
/// Drives the hero's physics body: ground and wall checks run in FixedUpdate, and input arrives
/// through Move, which the user control script calls once per frame.
/// </summary>
public class SpriteCharacter2D : MonoBehaviour
{
	private const float k_WallCheckWidth = 0.01f;
	private const float k_GroundedRadius = 0.05f;
	private const float k_CeilingRadius = 0.01f;

	[SerializeField] private float m_MaxSpeed = 10f;                    // The fastest the player can travel in the x axis.
	[SerializeField] private float m_JumpForce = 400f;                  // Amount of force added when the player jumps.
	[SerializeField] private float airSpeedDeceleration = 0.1f;			// Amount of horizontal speed lost every frame when jumping out of a running start.
	[Range(0, 1)][SerializeField] private float m_CrouchSpeed = .36f;	// Amount of maxSpeed applied to crouching movement. 
	[SerializeField] private float crouchJumpModifier = 0.66f;			// Amount of jumpForce applied when jumping out of a crouch.
	[SerializeField] private float jumpGraceDuration = 0.1f;			// How long after leaving the ground the player has to jump without penalty.
	[SerializeField] private float verticalVelocityThreshold = 1.5f;	// Upward speed above which the jump force is reduced.
	[SerializeField] private float verticalVelocityJumpForceModifier = 0.5f;   // Amount of jumpForce applied when jumping while already moving upward faster than the threshold.
	[SerializeField] private float airControlDampener = 0.1f;			// How restricted the player's control is when air bouncing.
	[SerializeField] private float maxWallHangYVelocity = 1f;			// The highest speed the player can have when they hang on a wall.
	[SerializeField] private float wallHangDuration = 1f;				// How long the player can hang on a wall before dropping off.
	[SerializeField] private float wallBounceVelocity = 3.5f;			// How far the player is bounced away from a spikey wall.
	[SerializeField] private float wallHangJumpGraceDuration = 0.1f;	// grace time for wall jumps
	[SerializeField] private float gravityMultiplier = 0.5f;

	private float previousFrameAirSpeed;
    public bool dropping;
    private float dropTimeLimit;
	[SerializeField] private float dropTimeDuration = 0.25f; 

    [SerializeField] private bool m_AirControl = false;					// Whether or not a player can steer while jumping;
	[SerializeField] private LayerMask m_WhatIsGround;					// A mask determining what is ground to the character
	[SerializeField] private LayerMask m_WhatIsCeiling;					// A mask determining what is a ceiling to the character

	public float jumpGraceTimeLimit;
	private bool dampenAirControl;
	[SerializeField] private LayerMask m_WhatIsWall;
	private Transform m_WallCheck;

	private bool can_Wallhang;
	private bool m_WallHang;
	private bool wallHangToTheRight;
	private float wallHangTimeLimit;
	private bool noHang;
	private bool jumpedFromHang;
	[SerializeField] private AnimationCurve wallBounceCurve;
	[SerializeField] private float wallBounceDuration;
	private float wallBounceTimeLimit;
    private float wallHangJumpGraceTimeLimit;
	private float originalGravity;
	private bool lowGravity;
	private bool cancelLowGravity;

	private Transform previousParent;
	private bool stickToPlatform;
	private SpriteSnap spriteSnap;
	private bool usingSpriteSnap;

	private Inventory inventory;

	private Collider2D[] colliders;
	private BoxCollider2D bodyCollider;
	private float bodyColliderYScale;
	private float bodyColliderYOffset;

	private Transform m_GroundCheck;									// A position marking where to check if the player is grounded.
	private bool m_Grounded;											// Whether or not the player is grounded.
	private Transform m_CeilingCheck;									// A position marking where to check for ceilings
	private bool m_Crouching;											// Whether or not the player is crouching.
	public PhysicsMaterial2D groundMaterial;
	private Animator[] m_Anim;											// Reference to the player's animator component.
	private Rigidbody2D m_Rigidbody2D;

	private AudioSource audioSource;
	[SerializeField] private AudioClip jumpSound;
	[SerializeField] private AudioClip hangSound;

	public bool m_FacingRight = true;									// For determining which way the player is currently facing.


	public bool grounded { get { return m_Grounded; } }
	public bool crouching { get { return m_Crouching; } }

	private void Awake ()
	{
		m_GroundCheck = transform.Find("GroundCheck");
		m_CeilingCheck = transform.Find("CeilingCheck");
        m_WallCheck = transform.Find("WallCheck");

		m_Anim = GetComponentsInChildren<Animator>();
		m_Rigidbody2D = GetComponent<Rigidbody2D>();

		colliders = new Collider2D[10];
		bodyCollider = GetComponent<BoxCollider2D>();
		bodyColliderYScale = bodyCollider.size.y;
		bodyColliderYOffset = bodyCollider.offset.y;

		originalGravity = m_Rigidbody2D.gravityScale;
		previousParent = transform.parent;
		spriteSnap = GetComponentInChildren<SpriteSnap>();
		usingSpriteSnap = spriteSnap.enabled;
		inventory = GetComponent<Inventory>();
		audioSource = GetComponent<AudioSource>();
	}

	private void FixedUpdate()
	{
		// Gravity drops to gravityMultiplier times its original value only while the jump button
		// is held and no ground contact has cancelled it. Wall hang owns gravity while it lasts,
		// so it is left alone during a hang.
		if(m_Rigidbody2D.gravityScale == originalGravity && lowGravity && !cancelLowGravity)
		{
			m_Rigidbody2D.gravityScale = originalGravity * gravityMultiplier;
		}
		else if(m_Rigidbody2D.gravityScale != originalGravity && ((!lowGravity || cancelLowGravity) && !m_WallHang))
		{
			m_Rigidbody2D.gravityScale = originalGravity;
		}

        if( dropping && Time.time > dropTimeLimit )
        {
            dropping = false;
        }

        bool wasGrounded = m_Grounded;
		m_Grounded = false;
		bool grounded = false;

		// The player is grounded if a circlecast to the groundcheck position hits anything designated as ground
		// This can be done using layers instead but Sample Assets will not overwrite your project settings.
		System.Array.Clear(colliders, 0, colliders.Length);
		Physics2D.OverlapCircleNonAlloc(m_GroundCheck.position, k_GroundedRadius, colliders, m_WhatIsGround);
		for(int i = 0; i < colliders.Length; i++)
		{
			if(colliders[i] != null)
			{
				if( !m_Grounded )
				{
					m_Grounded = true;
				}
				// Trigger colliders on the ground layers set m_Grounded but do not reset the grace
				// timers or the ground material. Only a solid collider counts as landing for the
				// "Ground" animation.
				if(!colliders[i].isTrigger)
				{
					cancelLowGravity = false;
					// Setting these limits to the current time ends every pending grace and bounce
					// window. Their "Time.time < limit" checks then fail from this frame on.
					jumpGraceTimeLimit = Time.time;
					wallHangTimeLimit = jumpGraceTimeLimit;
					wallBounceTimeLimit = jumpGraceTimeLimit;
					wallHangJumpGraceTimeLimit = jumpGraceTimeLimit;
					noHang = false;
					if(m_AirControl)
					{
						dampenAirControl = false;
					}
					groundMaterial = colliders[i].sharedMaterial;
					grounded = true;
					break;
				}
			}
		}
		foreach(Animator anim in m_Anim)
		{
			anim.SetBool("Ground", grounded);
		}
		
		// Set the vertical animation
		foreach(Animator anim in m_Anim)
		{
			anim.SetBool("Crouch", m_Crouching);
		}

		// While airborne, the horizontal speed is saved as the reference that Move eases down
		// from, so a running jump keeps its momentum.
		if(!m_Grounded)
		{
			previousFrameAirSpeed = m_Rigidbody2D.velocity.x;
            colliders[0] = null;
            colliders[0] = Physics2D.OverlapCircle(m_WallCheck.position, k_WallCheckWidth, m_WhatIsWall);
            if(colliders[0] != null && !colliders[0].isTrigger)
            {
            	dampenAirControl = true;
            	if(inventory.spudwrench)
            	{
            		// Hanging is only offered while falling slower than maxWallHangYVelocity. For
            		// example, with the default 1, a fall speed of -0.5 qualifies and -2 does not.
            		// The actual hang starts in Move, and only if the input pushes toward the
            		// wall.
            		if(m_Rigidbody2D.velocity.y < 0 && m_Rigidbody2D.velocity.y > -maxWallHangYVelocity && !noHang && colliders[0].tag != "NoHanging")
	            	{
	            		can_Wallhang = true;
		            }
	            }
            }
            else if(m_WallHang)
            {
            	WallHang(false);
            }
		}

		if(m_WallHang && Time.time > wallHangTimeLimit)
		{
			WallHang(false);
			// noHang stops an immediate re-hang after the hang time runs out, until the next solid
			// ground contact clears it.
			noHang = true;
		}

		// The vertical animation
		foreach(Animator anim in m_Anim)
		{
			anim.SetFloat("vSpeed", m_Rigidbody2D.velocity.y);
		}
		
		// If we have left the ground...
		if( wasGrounded && !m_Grounded && m_Rigidbody2D.velocity.y <= 0 )
		{
			// Start the Jump Grace
			jumpGraceTimeLimit = Time.time + jumpGraceDuration;
		}
	}

	void OnCollisionEnter2D( Collision2D collision )
	{
		// Layers 8 and 9 are the only ones checked here. Running into one of them while airborne
		// ends any wall bounce, so the bounce does not push the player back into the wall.
		if( m_Grounded || !( collision.collider.gameObject.layer == 9 || collision.collider.gameObject.layer == 8 ) )
			return;

		if( ( collision.collider.transform.position.x > transform.position.x && m_Rigidbody2D.velocity.x > 0 ) 
		 || ( collision.collider.transform.position.x < transform.position.x && m_Rigidbody2D.velocity.x < 0 ) )
		{
			// Cancel the bounce animation curve
			wallBounceTimeLimit = Time.time;
		}
	}

	public void Move(float move, bool crouch, bool jump, bool highJump)
	{
		if(can_Wallhang)
		{
			if((move < 0 && !m_FacingRight) || (move > 0 && m_FacingRight))
			{
				WallHang(true);
			}
			else
			{
				can_Wallhang = false;
			}
		}
		
		// If crouching, check to see if the character can stand up
		m_Crouching = crouch;
		if(!crouch)
		{
			// Only the first animator is consulted, because of the break below. Its "Crouch" flag
			// was set in FixedUpdate from the previous crouch state.
			foreach(Animator anim in m_Anim)
			{
				if(anim.GetBool("Crouch"))
				{
					// Try to keep the player crouched if their ceiling is in the way
					if(Physics2D.OverlapCircle(m_CeilingCheck.position, k_CeilingRadius, m_WhatIsCeiling) )
					{
						m_Crouching = true;
					}
				}
				break;
			}
		}
		// Crouching halves the box height and lowers its centre by a quarter of the full height,
		// so the bottom edge stays in place. For example, height 2 at offset 0 becomes height 1 at
		// offset -0.5.
		bodyCollider.size = new Vector2(bodyCollider.size.x, m_Crouching ? bodyColliderYScale * 0.5f : bodyColliderYScale);
		bodyCollider.offset = new Vector2(bodyCollider.offset.x, m_Crouching ? bodyColliderYOffset - (bodyColliderYScale * 0.25f) : bodyColliderYOffset);
		
		// dropping stays true for dropTimeDuration after releasing crouch. FixedUpdate clears it
		// once that time has passed.
		if(m_Crouching)
		{
			dropping = true;
            dropTimeLimit = Time.time + dropTimeDuration;
		}

		//only control the player if grounded or airControl is turned on
		if (m_Grounded || m_AirControl)
		{
			move = m_Crouching ? move * m_CrouchSpeed : move;
			move = !m_Grounded && m_AirControl && dampenAirControl ? move * airControlDampener : move;

			// The Speed animator parameter is set to the absolute value of the horizontal input.
			foreach(Animator anim in m_Anim)
			{
				anim.SetFloat("Speed", Mathf.Abs(move));
			}

			// If the input is moving the player right and the player is facing left...
			if (move > 0  && !m_FacingRight)
			{
				// ... flip the player.
				Flip();
			}
				// Otherwise if the input is moving the player left and the player is facing right...
			else if (move < 0 && m_FacingRight)
			{
				// ... flip the player.
				Flip();
			}

			// Move the character
			move *= m_MaxSpeed;
			if( Time.time < wallBounceTimeLimit )
			{
				// perform the wall bounce if the character has just hit a spike
				m_Rigidbody2D.velocity = new Vector2( move + wallBounceVelocity * wallBounceCurve.Evaluate( 1f - ( ( wallBounceTimeLimit - Time.time ) / wallBounceDuration ) ) * ( wallHangToTheRight ? -1f : 1f ), m_Rigidbody2D.velocity.y );
			}
            else if(!m_WallHang)
			{
				if(!m_Grounded)
				{
					// Each call moves the saved air speed toward zero by airSpeedDeceleration, and
					// snaps it to zero once it is within one step. Input can still raise the speed
					// in the facing direction, but cannot drop it below the decayed value.
					float newAirSpeed = previousFrameAirSpeed > 0 ? previousFrameAirSpeed - airSpeedDeceleration : previousFrameAirSpeed + airSpeedDeceleration;
					if(Mathf.Abs(newAirSpeed) < airSpeedDeceleration)
					{
						newAirSpeed = 0;
					}

					m_Rigidbody2D.velocity = new Vector2(m_FacingRight ? Mathf.Max(move, newAirSpeed) : Mathf.Min(move, newAirSpeed), m_Rigidbody2D.velocity.y);
				}
				else
				{
					m_Rigidbody2D.velocity = new Vector2(move, m_Rigidbody2D.velocity.y);
				}
			}
		}

		// Holding jump keeps low gravity on, which gives the variable jump height.
		lowGravity = highJump;
		
        // If the player should jump...
		if (jump)
		{
			// A jump is allowed on the ground, while hanging, or within the ledge or wall-release
			// grace windows.
			if( jumpGraceTimeLimit > Time.time || m_Grounded || m_WallHang || wallHangJumpGraceTimeLimit > Time.time )
			{
				if( jumpGraceTimeLimit > Time.time )
				{
					// cancel the velocity left on the frame that the player leaves the ground
					m_Rigidbody2D.velocity = new Vector2( m_Rigidbody2D.velocity.x, 0f );
				}

				Unstick(); //you can't jump on a moving platform

				if(m_WallHang || wallHangJumpGraceTimeLimit > Time.time)
				{
					// start the wall bounce when jumping off a wall
					wallBounceTimeLimit = Time.time + wallBounceDuration;
					// Only a jump from a hang still in progress waits for that hang's end to clear it.
					jumpedFromHang = m_WallHang;
				}

				// Add a vertical force to the player.
				m_Grounded = false;
				foreach(Animator anim in m_Anim)
				{
					anim.SetBool("Ground", false);
				}

                float jumpForceModifier = 1f;
                if( m_Crouching )
                {
                    jumpForceModifier = crouchJumpModifier;
                }
                else if( m_Rigidbody2D.velocity.y > verticalVelocityThreshold )
                {
                    // lighter jump while the player is already rising fast
                    jumpForceModifier = verticalVelocityJumpForceModifier; 
                }

				// AddForce defaults to ForceMode2D.Force, so this value is applied over a single
				// physics step.
				m_Rigidbody2D.AddForce(new Vector2(0f, m_JumpForce * jumpForceModifier));

				audioSource.clip = jumpSound;
				audioSource.Play();

				// cancel the jump grace limit
				jumpGraceTimeLimit = Time.time;
				wallHangJumpGraceTimeLimit = Time.time;
			}
		}
	}

	/// <summary>
	/// Facing is stored in the sign of localScale.x, so child objects mirror together with the
	/// player.
	/// </summary>
	private void Flip()
	{
		// Switch the way the player is labelled as facing.
		m_FacingRight = !m_FacingRight;

		// Multiply the player's x local scale by -1.
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;

        // moves the lock to the other side
        if( GameManager.instance.cameraFollow != null )
        {
            GameManager.instance.cameraFollow.facingRight = m_FacingRight;
        }
	}

	public void LevelReset()
	{
		if(!m_FacingRight)
		{
			Flip();
		}
		Unstick();
	}

	/// <summary>
	/// Both starting and ending a hang go through here. A hang that ends without a jump opens a
	/// short grace window for a late wall jump.
	/// </summary>
	public void WallHang(bool hang)
	{
		if(hang)
		{
			if(!m_WallHang)
			{
				m_Rigidbody2D.velocity = new Vector2(0, 0);
				wallHangToTheRight = m_FacingRight;
				wallHangTimeLimit = Time.time + wallHangDuration;
                wallBounceTimeLimit = Time.time; //! cancel bounce animation
				audioSource.clip = hangSound;
				audioSource.Play();
			}
		}
		else if(m_WallHang && !jumpedFromHang)
		{
			wallHangJumpGraceTimeLimit = Time.time + wallHangJumpGraceDuration;
		}
		else if(m_WallHang && jumpedFromHang)
		{
			jumpedFromHang = false;
		}
		can_Wallhang = false;
		m_WallHang = hang;
		foreach(Animator anim in m_Anim)
		{
			anim.SetBool("Hang", hang);
		}
		// Gravity is zero during the hang, so the body holds still after its velocity was zeroed.
		m_Rigidbody2D.gravityScale = hang ? 0 : originalGravity;
	}

	public void Stick(Transform platform)
	{
		PlatformStick(platform, true);
	}

	public void Unstick()
	{
		PlatformStick(null, false);
	}

	/// <summary>
	/// The parent from before sticking is remembered only on the change from unstuck to stuck, so a
	/// repeated Stick keeps the original parent to restore. Interpolation is turned off while the
	/// player is parented to a moving transform.
	/// </summary>
	public void PlatformStick(Transform platform, bool stick)
	{
		if(stick != stickToPlatform)
		{
			if(!stickToPlatform)
			{
				previousParent = transform.parent;
			}
			
			transform.parent = (stick) ? platform : previousParent;
		}
		if(usingSpriteSnap)
		{
		 	spriteSnap.enabled = !stick;
		}
		stickToPlatform = stick;
		m_Rigidbody2D.interpolation = (!stick) ? RigidbodyInterpolation2D.Interpolate : RigidbodyInterpolation2D.None;
	}
}
