/*
 * Loads scenes and prefabs from asset bundles through AssetBundleManager and reports progress
 * through two public flags. The manager is initialized once in Start, which then sets initialized.
 * Each scene load clears levelLoaded and sets it again when the additive load completes, so
 * callers poll these flags instead of receiving callbacks. Scene and bundle names are built from
 * world and level indices.
 */
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;

using System;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour {
	
	public bool 
		initialized,
		levelLoaded;

	private void Awake() {

		// Disabling in Awake holds back Start, and so the bundle manager setup, until another
		// component enables this loader.
		enabled = false;
	}

	// Use this for initialization
    IEnumerator Start () {
		
		yield return StartCoroutine(Initialize());

		initialized = true;
	}
	
	protected IEnumerator Initialize() {
		
		DontDestroyOnLoad(gameObject);

		// Initialize AssetBundleManager and set the assetBundlesUrl
		AssetBundleManager.SetSourceAssetBundleURL(Application.dataPath + "/");

		// Initialize the AssetBundleManifest Object which consists of the unique Bundle Names generated 
		var request = AssetBundleManager.Initialize();
		if (request != null)
			yield return StartCoroutine(request);
	}

	public void LoadAudioLevel() {
		
		StartCoroutine(InitializeLevelAsync("audio", "audio", true));
	}

	public void LoadBackground(int worldIndex) {
		
		// World 2 gives bundle "world2background" and scene "World2Background". In the same way,
		// LoadLevel(1, 3) gives bundle "world1" and scene "World1Level3".
		StartCoroutine(InitializeLevelAsync("world" + worldIndex + "background", 
		                                    "World" + worldIndex + "Background", true));
	}
	
	public void LoadLevel(int worldIndex, int levelIndex) {
		
		StartCoroutine(InitializeLevelAsync("world" + worldIndex, 
		                                    "World" + worldIndex + "Level" + levelIndex, true));
	}

	public IEnumerator InitializeLevelAsync(string bundleName, string levelName, bool isAdditive) {

		levelLoaded = false;
		
		// Load level from the AssetBundle.
		AssetBundleLoadOperation request = AssetBundleManager.LoadLevelAsync(bundleName, levelName, isAdditive);
		// When no operation is returned, the coroutine ends with levelLoaded still false.
		if (request == null)
			yield break;
		yield return StartCoroutine(request);

		levelLoaded = true;
	}

	public void LoadGameObject(string bundleName, string assetName, bool instantiate) {

		StartCoroutine(InstantiateGameObjectAsync(bundleName, assetName, instantiate));
	}

	public IEnumerator InstantiateGameObjectAsync (string assetBundleName, string assetName, bool instantiate) {
		
		// Load asset from assetBundle.
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, typeof(GameObject));
		if (request == null)
			yield break;
		yield return StartCoroutine(request);
		
		// Get the asset.
		GameObject prefab = request.GetAsset<GameObject>();
		
		if (prefab != null && instantiate)
			GameObject.Instantiate(prefab);
	}

}
