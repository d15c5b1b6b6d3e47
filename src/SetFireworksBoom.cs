/*
 * At start, gives every firework in FireworksManager this object's AudioSource to play its sound.
 */
using UnityEngine;

public class SetFireworksBoom : MonoBehaviour {
	void Start(){
		AudioSource boom = GetComponent<AudioSource>();
		for(int i = 0; i < FireworksManager.instance.fireworks.Length; i++){
			FireworksManager.instance.fireworks[i].fireWorksAudio = boom;
		}
	}
}
