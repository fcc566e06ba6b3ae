// Stand-in for the asset-bundle manager sample that ships with the engine's documentation
// (outside code): the manager keeps loaded bundles (read from Application.streamingAssetsPath)
// and the manifest; an asset operation polls until the bundle is loaded and the asset request done.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AssetBundles
{
    public static class AssetBundleManager
    {
        static readonly Dictionary<string, AssetBundle> loaded = new Dictionary<string, AssetBundle>();

        public static AssetBundleManifest AssetBundleManifestObject { get; set; }

        /// <summary>The bundle, loaded once from the streaming assets; null with an error when it can't be read.</summary>
        public static AssetBundle GetLoadedAssetBundle(string bundleName, out string error)
        {
            error = null;
            if (loaded.TryGetValue(bundleName, out AssetBundle b) && b != null) return b;
            b = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, bundleName));
            if (b == null) error = "Bundle " + bundleName + " could not be loaded.";
            else loaded[bundleName] = b;
            return b;
        }
    }

    public abstract class AssetBundleLoadAssetOperation : IEnumerator
    {
        public object Current => null;

        public bool MoveNext() => !IsDone();

        public void Reset() { }

        /// <summary>True while the operation must be polled again.</summary>
        public abstract bool Update();

        public abstract bool IsDone();

        public abstract T GetAsset<T>() where T : UnityEngine.Object;
    }

    public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
    {
        protected string m_AssetBundleName;
        protected string m_AssetName;
        protected string m_DownloadingError;
        protected Type m_Type;
        protected AssetBundleRequest m_Request;

        public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, Type type)
        {
            m_AssetBundleName = bundleName;
            m_AssetName = assetName;
            m_Type = type;
        }

        public override bool Update()
        {
            if (m_Request != null) return false;
            AssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
            if (bundle == null) return true;
            m_Request = bundle.LoadAssetAsync(m_AssetName, m_Type);
            return false;
        }

        public override bool IsDone() => m_DownloadingError != null || m_Request != null && m_Request.isDone;

        public override T GetAsset<T>() => m_Request != null && m_Request.isDone ? m_Request.asset as T : null;
    }
}
