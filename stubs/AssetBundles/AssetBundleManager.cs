// Small replacement for Unity's AssetBundleManager sample: levels load through SceneManager, assets through Resources.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
    // A load that a coroutine can wait on: it runs until IsDone.
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !IsDone();
        }

        public void Reset()
        {
        }

        public abstract bool IsDone();
    }

    // Nothing to fetch: done at once.
    public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
    {
        public override bool IsDone()
        {
            return true;
        }
    }

    // Asks for the scene on the first step and finishes on the next frame, once the scene has been built.
    public class AssetBundleLoadLevelOperation : AssetBundleLoadOperation
    {
        private readonly string levelName;
        private readonly bool isAdditive;
        private bool requested;

        public AssetBundleLoadLevelOperation(string levelName, bool isAdditive)
        {
            this.levelName = levelName;
            this.isAdditive = isAdditive;
        }

        public override bool IsDone()
        {
            if (!requested)
            {
                requested = true;
                SceneManager.LoadScene(levelName, isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
                return false;
            }
            return true;
        }
    }

    public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        public abstract T GetAsset<T>() where T : UnityEngine.Object;
    }

    // The asset comes from Resources (Host-registered assets first); done at once.
    public class AssetBundleLoadResourceOperation : AssetBundleLoadAssetOperation
    {
        private readonly UnityEngine.Object asset;

        public AssetBundleLoadResourceOperation(string assetName)
        {
            asset = Resources.Load(assetName);
        }

        public override T GetAsset<T>()
        {
            return asset as T;
        }

        public override bool IsDone()
        {
            return true;
        }
    }

    public static class AssetBundleManager
    {
        // Kept, though nothing is downloaded.
        public static void SetSourceAssetBundleURL(string absolutePath)
        {
        }

        public static AssetBundleLoadManifestOperation Initialize()
        {
            return new AssetBundleLoadManifestOperation();
        }

        // The bundle name is not needed: every level is in the scene registry.
        public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive)
        {
            return new AssetBundleLoadLevelOperation(levelName, isAdditive);
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            return new AssetBundleLoadResourceOperation(assetName);
        }
    }
}
