/*
 * Shows or hides a UI image scaled to screen height and device type, and moves its animated parent
 * to a given screen position. Start caches the image, the parent Animator and that Animator's
 * RectTransform, computes the scale factor and hides the image. Show recomputes the factor only
 * when the portrait setting has changed since it was last read. SetPosition relies on Start having
 * run, since it uses the cached transform and animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildRemoveGraphic : MonoBehaviour {

	private RectTransform parentTransform;
	private Image mainGraphic;
	private Animator animator;
	private Vector2 originalSize;
	private float sizeModifier;
	private bool portraitMode;
	private SpriteCharacter2DUserControl controls;

	[SerializeField]
	private float tabletResizeFactor = 0.66f;

	//Keep images same size on tablet and phones
	void Awake()
	{
		originalSize = transform.localScale;
	}
	// Use this for initialization
	void Start () {

		mainGraphic = GetComponent<Image>();
		animator = GetComponentInParent<Animator>();
		parentTransform = animator.GetComponent<RectTransform>();

		// Example: portrait on a phone with Screen.height 1920 gives 1 * 1920 / 1280 = 1.5; on a
		// tablet that becomes 0.66 * 1.5 = 0.99.
		sizeModifier = (DeviceInfo.instance.isTablet() ? tabletResizeFactor : 1) * (Screen.height / (GameOptions.instance.portraitMode == 1 ? 1280f : 768f));
		portraitMode = GameOptions.instance.portraitMode == 1;

		Hide();
	}
	
	public void Show()
	{
		Show(true);
	}
	
	public void Hide()
	{
		Show(false);
	}

	public void Show(bool show)
	{
		//Player may be dead
		if(controls == null && GameManager.instance.avatar != null) {
			controls = GameManager.instance.avatar.GetComponent<SpriteCharacter2DUserControl>();
		}

		// The image is only shown while an avatar with an enabled control component exists; that
		// component is looked up on demand and cached.
		show = show && controls != null && controls.enabled == true;

		if(show == true) {
			if((portraitMode == true && GameOptions.instance.portraitMode != 1) || (portraitMode == false && GameOptions.instance.portraitMode == 1)) {
				sizeModifier = (DeviceInfo.instance.isTablet() ? tabletResizeFactor : 1) * (Screen.height / (GameOptions.instance.portraitMode == 1 ? 1280f : 768f));
				portraitMode = GameOptions.instance.portraitMode == 1;
			}
		}


		transform.localScale = new Vector2(originalSize.x * sizeModifier, originalSize.y * sizeModifier);
		mainGraphic.enabled = show;
	}

	public void SetPosition(Vector2 pos, bool build)
	{
		// Converts a bottom-left screen position to an offset from screen centre, e.g. (100, 100)
		// on 1920x1080 becomes (-860, -440).
		parentTransform.anchoredPosition = new Vector2(pos.x - Screen.width/2, pos.y- Screen.height/2);

		// When visible, Play fires with the Build flag and any pending Cancel is cleared; when
		// hidden, only a non-build call cancels.
		if(mainGraphic.enabled == true) {
			animator.SetBool("Build", build);
			animator.ResetTrigger("Cancel");
			animator.SetTrigger("Play");
		} else if(build == false) {
			animator.ResetTrigger("Play");
			animator.SetTrigger("Cancel");
		}
	}
}
