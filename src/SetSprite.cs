using UnityEngine;

/// <summary>
/// Shows one sprite of a list, e.g. a rivet's rivet or bolt look.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class SetSprite : MonoBehaviour {

	[SerializeField]
	private Sprite[] sprites;

	private SpriteRenderer spriteRenderer;

	void Awake() {
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void Set(int index) {
		spriteRenderer.sprite = sprites[index];
	}
}
