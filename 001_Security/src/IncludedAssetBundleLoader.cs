/*
 * Loads an asset bundle from the streaming assets folder when the component starts, can log every
 * asset path in it, and instantiates one named asset at the world origin. The bundle and the
 * spawned object stay in fields so that UnloadBundle can destroy the object and unload the bundle
 * along with everything loaded from it.
 */
using System.IO;
using UnityEngine;

public class IncludedAssetBundleLoader : MonoBehaviour
{
	private Object instantiatedAsset;

	private AssetBundle loadedBundle;

	public string includedBundleName = "temp";

	public string assetNameToInstantiate = "TestDGSC";

	public bool logAllAssetNames = true;

	private void Start()
	{
		LoadBundleAndUseAsset();
	}

	private void LoadBundleAndUseAsset()
	{
		loadedBundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, includedBundleName));
		// A missing or unreadable file leaves loadedBundle null, and the method stops here without
		// logging anything.
		if (loadedBundle == null)
		{
			return;
		}
		if (logAllAssetNames)
		{
			string[] allAssetNames = loadedBundle.GetAllAssetNames();
			foreach (string assetName in allAssetNames)
			{
				Debug.Log("File in bundle: '" + includedBundleName + "': " + assetName);
			}
		}
		Object asset = loadedBundle.LoadAsset(assetNameToInstantiate);
		if (asset == null)
		{
			Debug.LogError("Could not load asset '" + assetNameToInstantiate + "' from bundle '" + includedBundleName + "'. Cannot instantiate it.");
			return;
		}
		instantiatedAsset = Object.Instantiate(asset, Vector3.zero, Quaternion.identity);
	}

	public void UnloadBundle()
	{
		if (instantiatedAsset != null)
		{
			Object.Destroy(instantiatedAsset);
		}
		if (loadedBundle != null)
		{
			loadedBundle.Unload(unloadAllLoadedObjects: true);
		}
	}
}
