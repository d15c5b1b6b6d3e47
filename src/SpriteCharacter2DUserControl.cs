/*
 * Reads input each frame and feeds it to SpriteCharacter2D.Move, turning a held jump button into a
 * time-limited high jump. The same frame handles the Fire1 button: a short tap builds a platform,
 * while holding past a threshold removes one.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class SpriteCharacter2DUserControl : MonoBehaviour
{
	public float highJumpDuration;
	private float highJumpTimeLimit;

	private SpriteCharacter2D m_Character;
	private bool m_Jump;
	private bool m_Crouch;
	private BuildPlatform m_BuildPlatform;
	private bool m_Build;

	[SerializeField] private float holdToRemoveThreshold;
	private float startHoldTime;
	private bool holdingBuildButton;
	private bool dontBuild;


	private void Awake()
	{
		m_Character = GetComponent<SpriteCharacter2D>();
		m_BuildPlatform = GetComponent<BuildPlatform>();
	}


	private void  OnEnable()
	{
		m_Jump = false;
		m_Crouch = false;
		holdingBuildButton = false;
	}


	private void Update()
	{
		// Pass all parameters to the character control script.
        float h = CrossPlatformInputManager.GetAxis( "Horizontal" );

		m_Jump = CrossPlatformInputManager.GetButtonDown("Jump");

		m_Crouch = CrossPlatformInputManager.GetAxis( "Vertical" ) < 0f;
		
		if( m_Jump )
		{
			highJumpTimeLimit = Time.time + highJumpDuration;
		}
		// Skips the press frame, where the remaining time equals the duration; releasing Jump
		// later ends the high jump at once.
		if( highJumpTimeLimit > Time.time && highJumpTimeLimit - Time.time < highJumpDuration )
		{
			highJumpTimeLimit = !CrossPlatformInputManager.GetButton("Jump") ? Time.time : highJumpTimeLimit;
		}

		m_Character.Move( h, m_Crouch, m_Jump, highJumpTimeLimit > Time.time );

		m_Jump = false;
		m_Crouch = false;

		// While held, removal repeats every threshold: with 0.5, a press at 10.0 removes at 10.5
		// and 11.0.
		if(holdingBuildButton && Time.time >= startHoldTime + holdToRemoveThreshold)
		{
			startHoldTime = Time.time;
			m_BuildPlatform.Build(false);
			// Marks that this hold removed something, so its release won't build.
			dontBuild = true;
		}

		if(CrossPlatformInputManager.GetButtonDown("Fire1"))
		{
			startHoldTime = Time.time;
			holdingBuildButton = true;
			dontBuild = false;
		}
		else if(CrossPlatformInputManager.GetButtonUp("Fire1"))
		{
			holdingBuildButton = false;
			// Builds only when released before the threshold, e.g. a release at 10.3 after a press
			// at 10.0.
			if(Time.time < startHoldTime + holdToRemoveThreshold)
			{
				if(!dontBuild)
				{
					m_BuildPlatform.Build(true);
				}
			}
		}
	}
}
