// Stand-in for Unity's AssetBundle and the old WWW loader. A stand-in bundle file is text, one
// entry a line: "scene <path>" for a scene, or "asset <name> <type>" for an asset of an engine
// type (e.g. "asset Door AudioClip"); loading an asset makes an object of that type and name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly List<string> scenes = new List<string>();
        private readonly Dictionary<string, Type> assets = new Dictionary<string, Type>();

        public bool isStreamedSceneAssetBundle
        {
            get { return scenes.Count > 0; }
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? LoadFromMemory(File.ReadAllBytes(path)) : null;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            AssetBundle bundle = new AssetBundle();
            foreach (string line in System.Text.Encoding.UTF8.GetString(binary).Split('\n'))
            {
                string[] parts = line.Trim().Split(' ');
                if (parts[0] == "scene" && parts.Length == 2)
                    bundle.scenes.Add(parts[1]);
                else if (parts[0] == "asset" && parts.Length == 3)
                    bundle.assets[parts[1]] = typeof(Object).Assembly.GetType("UnityEngine." + parts[2], true);
            }
            return bundle;
        }

        public string[] GetAllScenePaths()
        {
            return scenes.ToArray();
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            Type type;
            if (!assets.TryGetValue(name, out type) || !typeof(T).IsAssignableFrom(type))
                return null;
            T asset = (T)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }

    /// <summary>Reads a file:// URL; done on the frame after it is made, as a download would be.</summary>
    [Obsolete("Use UnityWebRequest")]
    public class WWW
    {
        private readonly byte[] data;
        private readonly int madeAt;

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            data = File.Exists(path) ? File.ReadAllBytes(path) : null;
            madeAt = Time.frameCount;
        }

        public bool isDone
        {
            get { return Time.frameCount > madeAt; }
        }

        public AssetBundle assetBundle
        {
            get { return data == null ? null : AssetBundle.LoadFromMemory(data); }
        }
    }
}
