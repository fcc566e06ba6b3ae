/*
 * Tests the asset bundle loaders against a bundle written as JSON text into streaming assets or
 * served over HTTP. Included loaders must list the bundle's assets, instantiate the prefab at the
 * origin and unload it, or log a missing asset and pass over a missing bundle. The internet loader
 * must fetch from GAME_SERVER_URL and report a failed download. The manifest operation must
 * publish the manifest only once its bundle file exists.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using AssetBundles;
using UnityEngine;
using Xunit;

namespace Tests.Security
{
    public class AssetBundleLoaderTests : EngineTest
    {
        /// <summary>
        /// One prefab placed at (3, 4, 0) with a Body child, plus a manifest asset; the position
        /// lets the first test show the clone lands at the origin.
        /// </summary>
        const string Bundle = "{\"assets\": {\"assets/prefabs/testdgsc.prefab\": {\"name\": \"TestDGSC\", \"position\": [3, 4, 0], \"children\": [{\"name\": \"Body\"}]},"
            + " \"assets/AssetBundleManifest\": {\"type\": \"AssetBundleManifest\"}}}";

        void WriteBundle(string name) => File.WriteAllText(Path.Combine(Application.streamingAssetsPath, name), Bundle);

        /// <summary>
        /// Unity holds back Awake and OnEnable on an inactive object, so setup sets the fields
        /// before the component starts and activation then runs it with them.
        /// </summary>
        static T NewComponent<T>(System.Action<T> setup) where T : Component
        {
            var go = new GameObject("Loader");
            go.SetActive(false);
            T c = go.AddComponent<T>();
            setup(c);
            go.SetActive(true);
            return c;
        }

        [Fact]
        public void IncludedLoaderListsAssetsInstantiatesAtOriginAndUnloads()
        {
            WriteBundle("heroes");
            // Only the bundle name is set, and with it the loader lists the assets and
            // instantiates TestDGSC.
            var loader = NewComponent<IncludedAssetBundleLoader>(l => l.includedBundleName = "heroes");
            EngineLoop.Step();
            Assert.Contains("File in bundle: 'heroes': assets/prefabs/testdgsc.prefab", Log);
            GameObject clone = GameObject.Find("TestDGSC(Clone)");
            Assert.NotNull(clone);
            Assert.Equal(Vector3.zero, clone.transform.position);
            Assert.NotNull(clone.transform.Find("Body"));
            loader.UnloadBundle();
            EngineLoop.Step();
            // Unloading destroys the clone, which then compares equal to null.
            Assert.True(clone == null);
        }

        [Fact]
        public void IncludedLoaderLogsAMissingAssetAndSkipsAMissingBundle()
        {
            WriteBundle("heroes");
            // Listing is turned off here, so no "File in bundle" line may appear, and the bundle
            // named absent yields no clone.
            NewComponent<IncludedAssetBundleLoader>(l => { l.includedBundleName = "heroes"; l.assetNameToInstantiate = "Nope"; l.logAllAssetNames = false; });
            NewComponent<IncludedAssetBundleLoader>(l => l.includedBundleName = "absent");
            EngineLoop.Step();
            Assert.Contains("Error: Could not load asset 'Nope' from bundle 'heroes'. Cannot instantiate it.", Log);
            Assert.DoesNotContain(Log, l => l.StartsWith("File in bundle"));
            Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name.EndsWith("(Clone)"));
        }

        [Fact]
        public void InternetLoaderDownloadsFromTheConfiguredServer()
        {
            using var listener = new HttpListener();
            // Next(20000) gives 0 to 19999, so the port falls between 20000 and 39999.
            int port = 20000 + new System.Random().Next(20000);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            string requested = null;
            // Answers one request with the bundle text and records the requested path.
            Task.Run(() =>
            {
                HttpListenerContext ctx = listener.GetContext();
                requested = ctx.Request.Url.PathAndQuery;
                byte[] body = Encoding.UTF8.GetBytes(Bundle);
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            });
            System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
            NewComponent<InternetAssetBundleLoader>(l => { });
            StepUntil(() => GameObject.Find("TestDGSC(Clone)") != null);
            Assert.Equal("/testBundle", requested);
            Assert.Contains("File in bundle at URL: 'http://www.google.com/testBundle': assets/prefabs/testdgsc.prefab", Log);
        }

        [Fact]
        public void InternetLoaderReportsAFailedDownload()
        {
            // Nothing in this test serves the bundle; the failure line is among the first lines
            // logged.
            NewComponent<InternetAssetBundleLoader>(l => { });
            StepUntil(() => Log.Count > 0);
            Assert.Contains("Failed to download bundle at URL: http://www.google.com/testBundle", Log);
        }

        [Fact]
        public void ManifestOperationPublishesTheManifestOnceLoaded()
        {
            // Cleared so the null check below shows the operation has not published anything yet.
            AssetBundleManager.AssetBundleManifestObject = null;
            var op = new AssetBundleLoadManifestOperation("platform", "AssetBundleManifest", typeof(AssetBundleManifest));
            // True while waiting with no bundle file; after WriteBundle, Update returns false and
            // the manifest is set.
            Assert.True(op.Update());
            Assert.Null(AssetBundleManager.AssetBundleManifestObject);
            WriteBundle("platform");
            Assert.False(op.Update());
            Assert.NotNull(AssetBundleManager.AssetBundleManifestObject);
        }
    }
}
