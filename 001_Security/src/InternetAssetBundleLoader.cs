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
		while (!Caching.ready)
		{
			yield return null;
		}
		using (WWW www = WWW.LoadFromCacheOrDownload(internetBundleURL, 0))
		{
			yield return www;
			loadedBundle = www.assetBundle;
		}
		if (loadedBundle == null)
		{
			Debug.Log((object)("Failed to download bundle at URL: " + internetBundleURL));
			yield break;
		}
		if (logAllAssetNames)
		{
			string[] allAssetNames = loadedBundle.GetAllAssetNames();
			foreach (string str in allAssetNames)
			{
				Debug.Log((object)("File in bundle at URL: '" + internetBundleURL + "': " + str));
			}
		}
		Object dgsc = loadedBundle.LoadAsset(assetNameToInstantiate);
		if (dgsc == null)
		{
			Debug.LogError((object)("Could not load asset '" + assetNameToInstantiate + "' from bundle at URL: '" + internetBundleURL + "'. Cannot instantiate it."));
		}
		else
		{
			instantiatedAsset = Object.Instantiate(dgsc, Vector3.zero, Quaternion.identity);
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
