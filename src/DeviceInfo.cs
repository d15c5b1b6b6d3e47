using UnityEngine;

public class DeviceInfo : MonoBehaviour {
	private static DeviceInfo _instance;

	public static DeviceInfo instance
	{
		get {
			if (object.Equals(_instance, null))
			{
				// Looks for an existing instance in the scene first, then creates one.
				Object[] objects = FindObjectsOfType(typeof(DeviceInfo));
				
				if (objects != null && objects.Length > 0)
				{
					_instance = objects[0] as DeviceInfo;
				}
			}
			
			if (object.Equals(_instance, null))
			{
				GameObject obj = new GameObject("DeviceInfo", typeof(DeviceInfo)); 
				_instance = obj.GetComponent<DeviceInfo>();
			}
			
			return _instance;
		}
	}

	public bool isTablet()
	{
		// A tablet has its longest side at 800 pixels or more and a diagonal over 6.5 inches.
		float maxLength = Mathf.Max(Screen.width, Screen.height);
		//low resolution
		if(maxLength < 800) 
		{
			return false;
		}
		//large screen
		if(ScreenSize() > 6.5f)
		{
			return true;
		}
		//can't work it out
		return false;
	}

	public float ScreenSize()
	{
		// 2048x1536 at 264 dpi gives 7.76 by 5.82 inches, a diagonal of about 9.7. A dpi of 0 is
		// unknown, so the size is too.
		float dangerousDPI = Screen.dpi;
		if (dangerousDPI == 0)
			return 0;
		float width = Screen.width / dangerousDPI;
		float height = Screen.height / dangerousDPI;
		return Mathf.Sqrt (Mathf.Pow(width, 2) + Mathf.Pow(height, 2));
	}
}
