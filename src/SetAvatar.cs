/*
 * Gives its avatar prefab to GameManager in Start unless one is already set, then destroys its own
 * object.
 */
using UnityEngine;

public class SetAvatar : MonoBehaviour {

	public GameObject avatarPrefab;
	
	// Use this for initialization
	void Start () {
		if(GameManager.instance.avatarPrefab == null)
		{
			GameManager.instance.avatarPrefab = avatarPrefab;
		}
		Destroy(gameObject);
	}
}
