using UnityEngine;

/// <summary>
/// Script that shows the mouse cursor unless a controller is being used.
/// </summary>
public class ShowMouseCursor : MonoBehaviour 
{
	[SerializeField] private CanvasGroup mouseBlocker;		// if set will be disabled on cursor hide

	[SerializeField] private bool blockInput = true;

	/// <summary>
	/// This must sit on the same GameObject, because Update reads it every frame.
	/// </summary>
	private InputSourceDetection sourceDetection;

	/// <summary>
	/// Called by Unity
	/// </summary>
	void Start()
	{
		sourceDetection = GetComponent<InputSourceDetection>();
	}

	/// <summary>
	/// Called by Unity.
	/// </summary>
	private void Update()
	{
		if(GameManager.instance.canShowCursor)
		{
			// hide the cursor when its visible and a controller is being used
			if((Cursor.visible && sourceDetection.usingJoystick))
			{
				Cursor.visible = false;

				if(mouseBlocker != null)
				{ 
					mouseBlocker.blocksRaycasts = false;
				}
			}
			// show the cursor when hiden and the keyboard or mouse is being used
			// do not check mouse axis
			else if(!Cursor.visible && !sourceDetection.usingJoystick)
			{
				Cursor.visible = true;

				if(mouseBlocker != null) 
				{
					mouseBlocker.blocksRaycasts = true;
				}
			}

			if(Cursor.visible)
			{
                // The cursor image is reapplied every frame while visible; the hotspot is a pixel
                // offset from the texture's top-left corner.
                Cursor.SetCursor(GameManager.instance.cursorTexture, new Vector2(2.4f, 1.4f), CursorMode.Auto);
			}
		}
		else
		{
			// When the cursor is not allowed, it is hidden and the blocker stops catching
			// raycasts, whatever device is in use.
			if(Cursor.visible)
			{
				Cursor.visible = false;

				if(mouseBlocker != null)
				{ 
					mouseBlocker.blocksRaycasts = false;
				}
			}

		}
	}
}
