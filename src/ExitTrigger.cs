/*
 * Ends the level when the player enters. If a pine branch is required and the player's Inventory
 * has none, a localized message is shown and nothing else happens. Otherwise the branch is removed
 * and its sprite shown on the exit, and Exit shows a success message, plays the sound, locks
 * controls and stops the level and timer. A coroutine then plays the avatar's victory animation
 * and, after exitDelay, shows the level tally.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;

public class ExitTrigger : BaseTrigger {

	[SerializeField]
	private bool requirePineBranch;

	[SerializeField]
	private string pineBranchMessage;

	[SerializeField]
	private SpriteRenderer pineBranchSprite;

	[SerializeField]
	private AudioSource audioSource;

	[SerializeField]
	private string successMessage = "You did it!";

	[SerializeField]
	private float exitDelay = 4.0f;


	public override void Start()
	{
		base.Start ();

		if(audioSource == null)
		{
			audioSource = GetComponent<AudioSource>();
		}

		if(pineBranchSprite != null)
		{
			pineBranchSprite.enabled = false;
		}
	}
	
	public override void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag != "Player") {
			return;
		}

		Inventory inventory = other.GetComponent<Inventory>();

		// Returning before the base call keeps a one-shot trigger enabled, so the player can come
		// back later with the branch.
		if(requirePineBranch == true && inventory.pineBranch == false)
		{
			HUDManager.instance.DisplayMessage(ScriptLocalization.Get(pineBranchMessage, false, 0), 4f);
			return;
		}
		
		base.OnTriggerEnter2D (other);

		if(requirePineBranch)
		{
			// With requirePineBranch set, pineBranchSprite must be assigned; Start and LevelReset
			// check it for null, this line does not.
			pineBranchSprite.enabled = true;
			inventory.RemovePineBranch();
		}

		Exit ();
	}

	public override void LevelReset () {
		base.LevelReset ();

		if(pineBranchSprite != null)
		{
			pineBranchSprite.enabled = false;
		}
	}


	//Display level tally
	public void Exit(){

		// An empty successMessage falls back to the "World Complete" key.
		if(successMessage != string.Empty) {
			HUDManager.instance.DisplayMessage(true, ScriptLocalization.Get(successMessage, false, 0));
		} else {
			HUDManager.instance.DisplayMessage(true, ScriptLocalization.Get("World Complete", false, 0));
		}

		if(audioSource != null) {
			audioSource.Play();
		}

		GameManager.instance.LockControls();
		GameManager.instance.level.LevelStop();
		
		//Stop timer
		HUDManager.instance.StopTimer(false);
		
		StartCoroutine(LevelExit());
	}
	
	IEnumerator LevelExit () {
		
		//Wait half a second
		yield return new WaitForSeconds(.5f);

		// Speed is zeroed so movement animations stop before the victory trigger plays.
		Animator[] avatarAnimator = GameManager.instance.avatar.GetComponentsInChildren<Animator>();
		foreach(Animator animator in avatarAnimator) {
			animator.SetFloat("Speed", 0.0f);
			animator.SetTrigger("Victory");
		}

		yield return new WaitForSeconds(exitDelay);
		
		HUDManager.instance.LevelTally();
	}

}
