/*
 * Loads a bundle's manifest asset through the inherited asset load and, once the request finishes,
 * publishes it as the manager's shared manifest object.
 */
using System;
using UnityEngine;

namespace AssetBundles {

    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull {

        public AssetBundleLoadManifestOperation(string bundleName, string assetName, System.Type type)
            : base(bundleName, assetName, type) {
        }

        public override bool Update() {
            base.Update();
            if (m_Request != null && m_Request.isDone) {
                AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
                // Returning false ends the operation; true keeps it pending for another Update.
                return false;
            } else {
                return true;
            }
        }
    }
}
