using UnityEngine;

/// <summary>
/// Builds a girder at the build point for a rivet, and takes one away for the rivet back.
/// </summary>
[RequireComponent(typeof(Inventory))]
public class BuildPlatform : MonoBehaviour {

	// Must carry a OneWayPlatform.
	[SerializeField]
	private GameObject girderPrefab;

	// Layers searched for a platform at the build point.
	[SerializeField]
	private LayerMask platformLayers = ~0;

	[SerializeField]
	private float buildPointRadius = 0.1f;

	// Played for building and removing alike.
	[SerializeField]
	private AudioSource buildSound;

	private Inventory inventory;
	private Transform buildPoint;

	void Awake() {
		inventory = GetComponent<Inventory>();
		// Found while the marker is still a child; BuildPointPosition detaches it in Start.
		BuildPointPosition marker = GetComponentInChildren<BuildPointPosition>();
		if(marker != null)
			buildPoint = marker.transform;
	}

	/// <summary>
	/// True builds a girder, false removes the one at the build point.
	/// </summary>
	public void Build(bool build) {
		if(buildPoint == null)
			return;

		OneWayPlatform platform = PlatformAtBuildPoint();

		if(build) {
			// No girder goes where a platform already stands, and none without a rivet.
			if(platform != null || inventory.GiveRivets(1) == 0)
				return;

			GameObject girder = Instantiate(girderPrefab, buildPoint.position, Quaternion.identity);
			girder.GetComponent<OneWayPlatform>().built = true;
			// Under the level root the level's LevelReset reaches it, and a built girder is
			// destroyed then.
			if(GameManager.instance.level != null)
				girder.transform.parent = GameManager.instance.level.levelRoot.transform;
		}
		else {
			// Fixed platforms stay, as in WhirlnadoSplit.
			if(platform == null || !(platform.built || platform.removable))
				return;

			// A removable girder is only hidden, so a level reset can show it again.
			if(platform.built)
				Destroy(platform.gameObject);
			else
				platform.Hide();

			inventory.AddRivet();
		}

		PlayBuildSound();
	}

	public void PlayBuildSound() {
		if(buildSound != null)
			buildSound.Play();
	}

	private OneWayPlatform PlatformAtBuildPoint() {
		Collider2D[] colliders = Physics2D.OverlapCircleAll(buildPoint.position, buildPointRadius, platformLayers);
		foreach(Collider2D collider in colliders) {
			OneWayPlatform platform = collider.GetComponentInParent<OneWayPlatform>();
			if(platform != null)
				return platform;
		}
		return null;
	}
}
