/*
 * Moves a 3D cursor with the mouse, scaled by xSens and ySens. It passes its position, and the
 * enter, exit and click events of the trigger collider it touches, to VRInputModule.
 */
using UnityEngine;
namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/VR Cursor")]
    public class VRCursor : MonoBehaviour
    {	public float xSens;
		public float ySens;
		Collider currentCollider;

		void Update()
		{
			Vector3 mousePosition;
			mousePosition.x = Input.mousePosition.x* xSens;
			mousePosition.y = Input.mousePosition.y * ySens - 1;
			mousePosition.z = transform.position.z;
			transform.position = mousePosition;
			VRInputModule.cursorPosition = transform.position;

			if (Input.GetMouseButtonDown(0) && currentCollider)
			{
				VRInputModule.PointerSubmit (currentCollider.gameObject);
			}
		}
		void OnTriggerEnter(Collider other)
		{
			VRInputModule.PointerEnter (other.gameObject);
			currentCollider = other;
		}
		void OnTriggerExit(Collider other)
		{
			VRInputModule.PointerExit (other.gameObject);
			// Exiting clears the collider outright, so with two overlapping triggers, leaving
			// either one stops clicks until another is entered.
			currentCollider = null;
		}
    }
}
