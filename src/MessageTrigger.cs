/*
 * A trigger that shows a sequence of localized HUD messages after an optional delay and can lock
 * controls while they play. Each message i uses duration[i] and pauseDuration[i], and falls back
 * to element 0 when the array is shorter. A playing flag blocks overlapping runs until the
 * sequence ends or a level reset clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MessageTrigger : BaseTrigger{
	[SerializeField]
	private string[] messageToDisplay;

	[SerializeField]
	private float[] duration;

	[SerializeField]
	private float[] pauseDuration;

	[SerializeField]
	private float delayBeforePlaying;

	[SerializeField]
	private bool bigMessage;

	[SerializeField]
	private bool lockControls;

	private bool messageIsPlaying;

	public override void Start () {
		base.Start ();
		for (int i = 0; i < messageToDisplay.Length; i++) {
			// Turns "<br>" into newlines once at start; the results are then used as localization
			// keys.
			messageToDisplay [i] = messageToDisplay[i].Replace("<br>", "\n");
		}
	}

	//public for UI Button use
	public void Play(){
		Play(false);
	}

	public void Play(bool playNow){
		if(messageIsPlaying){
		UnityEngine.Debug.Log("Message is already playing");
			return;
		}
		// playNow skips the configured delay.
		StartCoroutine(DelayedPlay(playNow ? 0f : delayBeforePlaying));
	}

	private IEnumerator DelayedPlay(float delay){
		messageIsPlaying = true;
		if(lockControls){
			GameManager.instance.LockControls();
		}
		yield return new WaitForSeconds(delay);
		for(int i = 0; i < messageToDisplay.Length; i++){
			// Fallback example: with durations {2} and three messages, each message shows for 2
			// seconds, so duration needs at least one element.
			HUDManager.instance.DisplayMessage(bigMessage, I2.Loc.ScriptLocalization.Get(messageToDisplay[i]), duration[i < duration.Length ? i : 0]);
			// The wait is the display time plus the pause, e.g. 2 + 0.5; an empty pause array adds
			// 0.
			yield return new WaitForSeconds(duration[i < duration.Length ? i : 0] + (pauseDuration.Length > 0 ? pauseDuration[i < pauseDuration.Length ? i : 0] : 0f));
		}
		if(lockControls){
			GameManager.instance.UnlockControls();
		}
		messageIsPlaying = false;
	}

	public override void OnTriggerEnter2D(Collider2D other){
		// Only a non-kinematic body tagged Player sets off the messages.
		if(other.tag != "Player"){return;}
		if(other.GetComponent<Rigidbody2D>().isKinematic){return;}
		base.OnTriggerEnter2D(other);
		Play();
	}

	public override void LevelReset(){
		base.LevelReset();
		// Cuts off any running sequence and releases the control lock so it is not left on after
		// the reset.
		StopAllCoroutines();
		messageIsPlaying = false;
		if(lockControls){
			GameManager.instance.UnlockControls();
		}
	}
}
