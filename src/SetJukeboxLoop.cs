/*
 * While enabled, this object sets the jukebox's keepPlaying to loopOnEnable and stops the
 * jukebox's coroutines when looping is off. With resetOnDisable, it saves the earlier value on
 * enable and restores it on disable.
 */
using UnityEngine;

public class SetJukeboxLoop : MonoBehaviour {
	[SerializeField]
	private bool loopOnEnable;
	[SerializeField]
	private bool resetOnDisable;
	/// <summary>
	/// Written only when resetOnDisable is set, which is the only case in which OnDisable reads it.
	/// </summary>
	private bool previousStatus;

	void OnEnable(){
        if(GameManager.instance.jukebox != null) {
            if(resetOnDisable) {
                previousStatus = GameManager.instance.jukebox.keepPlaying;
            }
            GameManager.instance.jukebox.keepPlaying = loopOnEnable;
            if(!loopOnEnable) {
                GameManager.instance.jukebox.StopAllCoroutines();
            }
        }
	}

	void OnDisable(){
        if(GameManager.instance.jukebox != null && resetOnDisable) {
            GameManager.instance.jukebox.keepPlaying = previousStatus;
        }
	}
}
