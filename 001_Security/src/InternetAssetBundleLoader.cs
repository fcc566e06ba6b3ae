/*
 * Downloads an asset bundle from a URL in a coroutine through Unity's cache, can log its asset
 * paths, and instantiates one named asset at the origin. UnloadBundle destroys that object and
 * unloads the bundle. If it runs before the coroutine has finished, both fields may still be null,
 * and then it does nothing.
 */
using System.Collections;
using UnityEngine;

public class InternetAssetBundleLoader : MonoBehaviour
{
	private Object instantiatedAsset;

	private AssetBundle loadedBundle;

	public string internetBundleURL = "http://www.google.com/testBundle";

	public string assetNameToInstantiate = "TestDGSC";

	public bool logAllAssetNames = true;

	private void Start()
	{
		StartCoroutine(LoadBundleAndUseAsset());
	}

	private IEnumerator LoadBundleAndUseAsset()
	{
		// The cache has to be ready before LoadFromCacheOrDownload is called, so the coroutine
		// checks again once per frame.
		while (!Caching.ready)
		{
			yield return null;
		}
		// The version is fixed at 0, so the cache can serve an earlier copy of the bundle for this
		// URL.
		using (WWW www = WWW.LoadFromCacheOrDownload(internetBundleURL, 0))
		{
			yield return www;
			// The bundle is read inside the using block, before the request is disposed.
			loadedBundle = www.assetBundle;
		}
		if (loadedBundle == null)
		{
			Debug.Log("Failed to download bundle at URL: " + internetBundleURL);
			yield break;
		}
		if (logAllAssetNames)
		{
			string[] allAssetNames = loadedBundle.GetAllAssetNames();
			foreach (string assetName in allAssetNames)
			{
				Debug.Log("File in bundle at URL: '" + internetBundleURL + "': " + assetName);
			}
		}
		Object asset = loadedBundle.LoadAsset(assetNameToInstantiate);
		if (asset == null)
		{
			Debug.LogError("Could not load asset '" + assetNameToInstantiate + "' from bundle at URL: '" + internetBundleURL + "'. Cannot instantiate it.");
		}
		else
		{
			instantiatedAsset = Object.Instantiate(asset, Vector3.zero, Quaternion.identity);
		}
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
