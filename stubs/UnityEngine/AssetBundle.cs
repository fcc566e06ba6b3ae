// Stand-in for UnityEngine.AssetBundle. A bundle here is a JSON file of the form
// {"assets": {"assets/path/name.prefab": <prefab description, as in Resources>, ...}}.
// An asset whose description has a "type" that is not a GameObject (e.g. "AssetBundleManifest")
// loads as an object of that type with its "fields" filled.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<string, JsonElement> assets = new Dictionary<string, JsonElement>(StringComparer.OrdinalIgnoreCase);
        readonly List<Object> loadedAssets = new List<Object>();
        bool unloaded;

        /// <summary>Null when the file is missing or is not a bundle, as in the engine.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            AssetBundle bundle = LoadFromMemory(File.ReadAllBytes(path));
            if (bundle != null) bundle.name = Path.GetFileName(path);
            return bundle;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            try
            {
                JsonElement root = JsonDocument.Parse(binary).RootElement;
                var bundle = new AssetBundle();
                foreach (JsonProperty p in root.GetProperty("assets").EnumerateObject()) bundle.assets[p.Name] = p.Value.Clone();
                return bundle;
            }
            catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException)
            {
                Debug.LogError("Failed to decompress data for the AssetBundle: " + e.Message);
                return null;
            }
        }

        public string[] GetAllAssetNames() => assets.Keys.Select(k => k.ToLowerInvariant()).ToArray();

        /// <summary>By full asset path or by file name without extension, case-insensitive.</summary>
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));

        public Object LoadAsset(string name, Type type)
        {
            if (unloaded) return null;
            string key = assets.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(k), name, StringComparison.OrdinalIgnoreCase));
            if (key == null) return null;
            JsonElement desc = assets[key];
            Object asset;
            Type assetType = desc.TryGetProperty("type", out JsonElement t) ? TypeFinder.Find(t.GetString()) : typeof(GameObject);
            if (assetType == typeof(GameObject)) asset = PrefabBuilder.Build(desc);
            else
            {
                asset = (Object)Activator.CreateInstance(assetType, true);
                asset.name = Path.GetFileNameWithoutExtension(key);
                if (desc.TryGetProperty("fields", out JsonElement fields)) JsonUtility.FromJsonOverwrite(fields.GetRawText(), asset);
            }
            if (!type.IsInstanceOfType(asset)) return null;
            loadedAssets.Add(asset);
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest(LoadAsset(name, type));

        /// <summary>Frees the bundle; with unloadAllLoadedObjects the assets loaded from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            unloaded = true;
            if (unloadAllLoadedObjects)
                foreach (Object o in loadedAssets) DestroyImmediate(o);
            loadedAssets.Clear();
        }
    }

    /// <summary>Loading is synchronous here, so the request is done when it is made.</summary>
    public class AssetBundleRequest : AsyncOperation
    {
        public AssetBundleRequest(Object asset)
        {
            this.asset = asset;
            isDone = true;
        }

        public Object asset { get; }
    }
}
