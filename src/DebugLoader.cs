using System.Collections;
using UnityEngine;

public class DebugLoader : MonoBehaviour
{
	private LevelLoader levelLoader;

	[SerializeField] private int worldIndex = 2;
	[SerializeField] private int levelIndex = 1;

	void Awake()
	{
		// Needs a LevelLoader on the same GameObject.
		levelLoader = GetComponent<LevelLoader>();
	}

	/// <summary>
	/// Waits for the loader, then loads level 0 of the world to reset it, and then loads the
	/// requested level.
	/// </summary>
	IEnumerator Start()
	{
		// The loader disables itself in Awake; its user turns it on, so its Start initializes it.
		levelLoader.enabled = true;

		//Wait for level loader to initialize
		while (!levelLoader.initialized)
		{
			yield return new WaitForEndOfFrame();
		}

        //Reset level
        levelLoader.LoadLevel(worldIndex, 0);

        //Wait for level to be reset
        while (!levelLoader.levelLoaded)
		{
			yield return new WaitForEndOfFrame();
		}

        levelLoader.LoadLevel(worldIndex, levelIndex);

        //Wait for level to be loaded
        while (!levelLoader.levelLoaded)
        {
            yield return new WaitForEndOfFrame();
        }
    }
}
