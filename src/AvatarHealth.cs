using UnityEngine;

/// <summary>
/// The avatar's one hit: a worn hardhat takes a hit it protects from, anything else kills.
/// </summary>
[RequireComponent(typeof(Inventory))]
public class AvatarHealth : MonoBehaviour {

	// Falls in the dead avatar's place (tagged AvatarPlaceholder); the DeathBox it lands in
	// respawns the avatar.
	[SerializeField]
	private GameObject avatarPlaceholder;

	private Inventory inventory;
	private GameObject placeholder;

	void Awake() {
		inventory = GetComponent<Inventory>();
	}

	// A respawn or restart that comes another way must not be followed by a second one when the
	// old placeholder lands.
	void OnEnable() {
		ClearPlaceholder();
	}

	void OnDestroy() {
		ClearPlaceholder();
	}

	public void Hurt(bool hardhatProtects) {
		if(hardhatProtects && inventory.hardhat) {
			// The hardhat is used up by the hit.
			inventory.RemoveHardhat();
			return;
		}
		Kill();
	}

	public void Kill() {
		// Two contacts in one step must not kill twice.
		if(!gameObject.activeInHierarchy)
			return;

		if(avatarPlaceholder == null) {
			GameManager.instance.RespawnAvatar();
			return;
		}

		placeholder = Instantiate(avatarPlaceholder, transform.position, transform.rotation);
		placeholder.tag = "AvatarPlaceholder";
		// GameManager.SpawnAvatar brings the same avatar back.
		gameObject.SetActive(false);
	}

	private void ClearPlaceholder() {
		if(placeholder != null) {
			Destroy(placeholder);
			placeholder = null;
		}
	}
}
