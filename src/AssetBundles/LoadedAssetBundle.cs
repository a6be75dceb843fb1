/*
 * Pairs a loaded AssetBundle with its reference count, which starts at 1 when the object is
 * constructed.
 */
using UnityEngine;

namespace AssetBundles
{
    // Loaded assetBundle contains the references count.
    public class LoadedAssetBundle
    {
        public AssetBundle m_AssetBundle;
        public int m_ReferencedCount;

        public LoadedAssetBundle(AssetBundle assetBundle)
        {
            m_AssetBundle = assetBundle;
            m_ReferencedCount = 1;
        }
    }
}
