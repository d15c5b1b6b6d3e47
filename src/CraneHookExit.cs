/*
 * Drives a crane through the Enter, Exit, Above and Below bool parameters of its animator, and
 * shows or hides all of its sprites. It starts hidden, and LevelReset hides it again.
 * AlignOnAvatar moves the parent transform next to the avatar.
 */
using UnityEngine;

public class CraneHookExit : MonoBehaviour {

	[SerializeField] private Vector2 positionAdjustment;
	[SerializeField] private float horizontalAdjustmentFacingRight;
	public Animator craneAnimator;
	private SpriteRenderer[] spriteRenderers;
	
	
	void Awake(){
		if(craneAnimator==null){
			craneAnimator = GetComponent<Animator>();
		}
		spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
	}
	
	void Start(){
		Hide();
	}
	
	public void SetCraneIdleTop(){
		SetCraneIdle(false,false);
	}
	
	public void SetCraneIdleBottom(){
		SetCraneIdle(true,false);
	}
	
	public void SetCraneIdleNeutral(){
		SetCraneIdle(false,true);
	}
	
	public void SetCraneIdle(bool bottom){
		SetCraneIdle(bottom,false);
	}
	
	/// <summary>
	/// Exit is cleared first. Neutral clears both Above and Below; otherwise exactly one of them is
	/// true, Below when bottom is set.
	/// </summary>
	public void SetCraneIdle(bool bottom, bool neutral){

		craneAnimator.SetBool("Exit",false);
		if(neutral){
			craneAnimator.SetBool("Above",false);
			craneAnimator.SetBool("Below",false);
		}else{
			if(bottom){
				craneAnimator.SetBool("Above",false);
				craneAnimator.SetBool("Below",true);
			}else{
				craneAnimator.SetBool("Above",true);
				craneAnimator.SetBool("Below",false);
			}
		}
	}
	
	public void Hide(){
		Show(false);
	}
	
	public void Show(){
		Show(true);
	}
	
	
	/// <summary>
	/// Only the renderers are toggled, so the GameObjects stay active while hidden. The renderer
	/// list is built in Awake, so child sprites added later are not affected.
	/// </summary>
	public void Show(bool show){
		foreach(SpriteRenderer spriteRenderer in spriteRenderers){
			spriteRenderer.enabled = show;
		}
	}
	
	/// <summary>
	/// Clearing Exit, Above and Below first leaves Enter as the only set flag the animator can act on.
	/// </summary>
	public void BringInCrane(){
		craneAnimator.SetBool("Exit",false);
		craneAnimator.SetBool("Above",false);
		craneAnimator.SetBool("Below",false);
		craneAnimator.SetBool("Enter",true);
	}
	
	/// <summary>
	/// Above and Below are always set opposite to each other, so the animator always gets exactly
	/// one exit direction.
	/// </summary>
	public void ExitCrane(bool toAbove){
		craneAnimator.SetBool("Enter",false);
		craneAnimator.SetBool("Exit",true);
		craneAnimator.SetBool("Above",toAbove);
		craneAnimator.SetBool("Below",!toAbove);
	}
	
	public void AlignOnAvatar(){
		// Facing right uses its own x offset, otherwise positionAdjustment.x; the y offset is
		// shared and z is kept. Example: avatar at (10, 2) facing right,
		// horizontalAdjustmentFacingRight 0.5, positionAdjustment (-0.5, 1) puts the parent at
		// (10.5, 3).
		float adjustment = GameManager.instance.avatar.GetComponent<SpriteCharacter2D>().m_FacingRight?horizontalAdjustmentFacingRight:positionAdjustment.x;
		transform.parent.position = new Vector3(GameManager.instance.avatar.transform.position.x + adjustment,
		                                        GameManager.instance.avatar.transform.position.y + positionAdjustment.y,
		                                        transform.parent.position.z);
	}
	
	public void LevelReset(){
		Hide();
	}
	
}
