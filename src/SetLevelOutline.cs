/*
 * Shows a building outline while the selected UI object is a direct child of this transform, and
 * hides it otherwise. Show pins the outline on until Hide or Show(false) returns it to following
 * the selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SetLevelOutline : MonoBehaviour{
	[SerializeField]
	private Image buildingOutline;
	private bool stayOn;

	private void Start(){
		buildingOutline.enabled = false;
	}

	public void Show(){
		Show(true);
	}

	public void Hide(){
		Show(false);
	}

	public void Show(bool show){
		buildingOutline.enabled = show;
		// Clearing the pin lets Update follow the selection again on the next frame.
		stayOn = show;
	}

	private void Update(){
		if(stayOn){return;}
		if(EventSystem.current.currentSelectedGameObject == null){
			buildingOutline.enabled = false;
		}else if(EventSystem.current.currentSelectedGameObject.transform.parent == transform && !buildingOutline.enabled || EventSystem.current.currentSelectedGameObject.transform.parent != transform && buildingOutline.enabled){
			buildingOutline.enabled = !buildingOutline.enabled;
		}
	}
}
