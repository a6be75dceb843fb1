/*
 * Routes the interface's calls to AssetBundleManager, whose Init runs once from the static
 * constructor before any member of this class is used.
 */
using UnityEngine;
using AssetBundles;

namespace AssetBundles
{
    public class AssetBundleManagerAPI : IAssetBundleManagerAPI
    {
        static AssetBundleManagerAPI()
        {
            AssetBundles.AssetBundleManager.Init();
        }

        /// <summary>
        /// Left empty because the static constructor has already called AssetBundleManager.Init.
        /// </summary>
        void IAssetBundleManagerAPI.Init()
        {
        }

        void IAssetBundleManagerAPI.LoadAssetAsync<TAsset>(string assetBundleName, string assetName, System.Action<TAsset> onLoad)
        {
            AssetBundleManager.instance.LoadAssetAsync<TAsset>(assetBundleName, assetName, onLoad);
        }
    }
}
