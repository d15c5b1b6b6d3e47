using UnityEngine;

public class AttachToCamera : MonoBehaviour
{
	bool attached;
	// Use this for initialization
	void Start ()
	{
		Attach();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Retries each frame until a main camera exists. After that, only this script is removed.
		if (attached)
			Destroy(this);
		else
			Attach();
	}

	void Attach()
	{
		if (Camera.main != null)
		{
			transform.parent = Camera.main.transform;
			attached = true;
		}
	}
}
