// Stand-in for the asset-bundle manager library (namespace AssetBundles): Init makes the one
// manager; LoadAssetAsync loads the bundle file of that name from BaseDownloadingURL (a folder)
// through the engine stand-in's AssetBundle, once, and hands the asset over on the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AssetBundles
{
    public interface IAssetBundleManagerAPI
    {
        void Init();

        void LoadAssetAsync<TAsset>(string assetBundleName, string assetName, Action<TAsset> onLoad) where TAsset : UnityEngine.Object;
    }

    public class AssetBundleManager : MonoBehaviour
    {
        public static AssetBundleManager instance;

        /// <summary>The folder holding the bundle files.</summary>
        public static string BaseDownloadingURL = Path.Combine(Application.persistentDataPath, "AssetBundles");

        private readonly Dictionary<string, AssetBundle> loaded = new Dictionary<string, AssetBundle>();

        public static void Init()
        {
            if (instance != null)
                return;
            GameObject go = new GameObject("AssetBundleManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<AssetBundleManager>();
        }

        public void LoadAssetAsync<TAsset>(string assetBundleName, string assetName, Action<TAsset> onLoad) where TAsset : UnityEngine.Object
        {
            StartCoroutine(LoadAsset(assetBundleName, assetName, onLoad));
        }

        private IEnumerator LoadAsset<TAsset>(string assetBundleName, string assetName, Action<TAsset> onLoad) where TAsset : UnityEngine.Object
        {
            yield return null;
            AssetBundle bundle;
            if (!loaded.TryGetValue(assetBundleName, out bundle))
            {
                bundle = AssetBundle.LoadFromFile(Path.Combine(BaseDownloadingURL, assetBundleName));
                if (bundle == null)
                {
                    Debug.LogError("AssetBundle " + assetBundleName + " not found");
                    yield break;
                }
                loaded[assetBundleName] = bundle;
            }
            onLoad(bundle.LoadAsset<TAsset>(assetName));
        }
    }
}
