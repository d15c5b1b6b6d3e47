/*
 * Turns a MovingPlatform on and off when the player enters, animating the switch, playing sparks
 * and sound on turn-on and stopping the sparks on turn-off. Start marks the platform as
 * switch-controlled, so the platform's own LevelReset does nothing and this LevelReset resets it
 * and applies activateAtStart again.
 */
using UnityEngine;
using System.Collections;

public class PlatformSwitch : MonoBehaviour {

	public Animator platform;
	public bool activateAtStart;

	public bool oneShot;

	[SerializeField]
	private float activationDelay;

	private Animator switchAnimator;
	private bool currentState;

	[SerializeField]
	private ParticleSystem[] sparks;
	private AudioSource sparkSound;

	void Awake()
	{
		switchAnimator = GetComponent<Animator>();

		sparkSound = GetComponent<AudioSource>();

	}
	// Use this for initialization
	void Start () {
		platform.GetComponent<MovingPlatform>().controlledBySwitch = true;
		Switch(activateAtStart);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// A one-shot switch ignores entries once it is on, but it can still be turned on from off.
		if(other.tag != "Player" || (oneShot == true && currentState == true))
		{
			return;
		}

		Switch();
	}

	public void Switch()
	{
		Switch(!currentState);
	}

	public void Switch(bool turnedOn)
	{
		MovingPlatform platformController = platform.GetComponent<MovingPlatform>();

		switchAnimator.SetBool("SwitchState",turnedOn);

		foreach(ParticleSystem particles in sparks)
		{
			// Effects run only on a real state change. The sound plays inside the loop, so an
			// empty sparks array means no sound.
			if(currentState == false && turnedOn == true)
			{
				particles.Play();

				if(sparkSound != null)
				{
					sparkSound.Play();
				}
			}else if(currentState == true && turnedOn == false)
			{
				particles.Stop();
			}
		}

		//Switch platform ON / OFF
		currentState = turnedOn;

		// The delay applies only to turning on; turning off calls StartPlatform(0) at once.
		if(turnedOn == true && activationDelay > 0)
		{
			StartCoroutine(DelayedStart(platformController));
		}else{
			platformController.StartPlatform( turnedOn == true ? platformController.initialSpeed : 0);
		}
	}

	IEnumerator DelayedStart(MovingPlatform movingPlatform)
	{
		yield return new WaitForSeconds(activationDelay);
		movingPlatform.StartPlatform(movingPlatform.initialSpeed);
	}

	void OnEnable()
	{
		// Applies the stored state to the Animator again when the object is re-enabled.
		switchAnimator.SetBool("SwitchState",currentState);
	}

	public void LevelReset()
	{
		// Cancels any pending delayed start before resetting.
		StopAllCoroutines();
		platform.GetComponent<MovingPlatform>().ResetPlatform();
		Switch(activateAtStart);
	}
}
