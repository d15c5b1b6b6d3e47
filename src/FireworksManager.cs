using UnityEngine;

/// <summary>
/// Holds the level-complete fireworks, so SetFireworksBoom can give them one shared sound.
/// </summary>
public class FireworksManager : MonoBehaviour {

	private static FireworksManager _instance;
	public static FireworksManager instance {
		get {
			// == also catches an instance destroyed with its scene.
			if(_instance == null)
				_instance = FindObjectOfType<FireworksManager>();
			return _instance;
		}
	}

	public FireworksBoom[] fireworks;

	void Awake() {
		_instance = this;
		// Filled by Awake, before any Start reads it; fireworks not set in the scene are taken
		// from the children, inactive ones too.
		if(fireworks == null || fireworks.Length == 0)
			fireworks = GetComponentsInChildren<FireworksBoom>(true);
	}
}
