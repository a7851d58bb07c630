/*
 * Loads Unity asset bundles from the assets folder inside the Android package and keeps them by
 * name. Start runs LoadManifest once, which reads the platform manifest that lists each bundle's
 * dependencies and hash. LoadBundle then starts a coroutine that loads every dependency first and
 * stores the bundle in the dictionary, and callers find it later through the indexer or
 * IsBundleLoaded. LoadBundle must wait for IsReady, because the coroutine reads the manifest
 * directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AutoComposer
{
    public class AssetBundleManager : Singleton<AssetBundleManager>
    {
        /// <summary>
        /// Returns null for a name that has not finished loading, so callers can test for null
        /// instead of calling IsBundleLoaded first.
        /// </summary>
        public AssetBundle this[string name]
        {
            get
            {
                if (assetBundleContainer_.ContainsKey(name) == false)
                {
                    return null;
                }

                return this.assetBundleContainer_[name];
            }
        }

        public bool IsReady
        {
            get
            {
                // Only whether the manifest has been set counts; ReferenceEquals compares the C#
                // reference and skips Unity's overloaded null check.
                return !ReferenceEquals(manifest_, null);
            }
        }

        public float Progress
        {
            get
            {
                return this.progress_;
            }
        }

        private float progress_ = 0.0f;
        private AssetBundleManifest manifest_ = null;
        /// <summary>
        /// Maps a bundle name to its loaded bundle; a name is added only after its download
        /// succeeds.
        /// </summary>
        private Dictionary<string, AssetBundle> assetBundleContainer_ = new Dictionary<string, AssetBundle>(128);
        private string platform_ = string.Empty;
        private string bundleURL_ = string.Empty;

        private void Awake()
        {
            // Awake runs before Start, so the platform is set before LoadManifest first reads
            // AssetbundleURL, which caches the URL; reading the URL any earlier would cache it
            // without the platform folder.
            platform_ = "Android";
        }

        private IEnumerator Start()
        {
            yield return StartCoroutine(this.LoadManifest());
        }

        public string AssetbundleURL
        {
            get
            {
                if (string.IsNullOrEmpty(this.bundleURL_) == true)
                {
                    string bundleURL = string.Empty;

                    bundleURL = "jar:file://" + Application.dataPath + "!/assets/";

                    //번들 url을 얻는다. 
                    //prefix -> 플랫폼 이름
                    this.bundleURL_ = bundleURL + this.platform_ + "/";
                }

                return this.bundleURL_;
            }

        }
        private IEnumerator LoadManifest()
        {

            // The manifest bundle is named after the platform folder, so this reads
            // .../assets/Android/Android.
            using (WWW www = new WWW(this.AssetbundleURL + this.platform_))
            {
                yield return www;

                if (string.IsNullOrEmpty(www.error) == false)
                {
                    Debug.Log(www.error);
                    yield break;
                }

                this.manifest_ = (AssetBundleManifest)www.assetBundle.LoadAsset("AssetBundleManifest", typeof(AssetBundleManifest));

                // Waits one frame after taking the manifest out, then unloads the bundle with
                // false, which frees the bundle but keeps the loaded manifest object usable.
                yield return null;

                www.assetBundle.Unload(false);
            }

            if (this.IsReady == false)
            {
                Debug.Log("There was an error loading manifest");
                yield break;
            }

            Debug.Log("Manifest loaded successfully");
        }

        public bool IsBundleLoaded(string bundleName)
        {
            return assetBundleContainer_.ContainsKey(bundleName);
        }

        /// <summary>
        /// Returns true only when the bundle is already stored; otherwise it starts loading and
        /// returns false, so callers poll again later.
        /// </summary>
        public bool LoadBundle(string bundleName)
        {
            if(this.IsBundleLoaded(bundleName) == true)
            {
                return true;
            }
            
            StartCoroutine(this.LoadBundleCoroutine(bundleName));
            return false;
        }

        private IEnumerator LoadBundleCoroutine(string bundleName)
        {
            if(this.IsBundleLoaded(bundleName) == true)
            {
                yield break;
            }

            // GetAllDependencies returns the full dependency chain, and each entry is loaded and
            // awaited before this bundle; names that are already loaded return at once from the
            // check above.
            string[] dependencies = this.manifest_.GetAllDependencies(bundleName);

            for(int i = 0; i < dependencies.Length; ++i)
            {
                yield return StartCoroutine(this.LoadBundleCoroutine(dependencies[i]));
            }

            string url = this.AssetbundleURL + bundleName;

            Debug.Log("Beginning to load " + bundleName + " / " + manifest_.GetAssetBundleHash(bundleName));

            using (WWW www = WWW.LoadFromCacheOrDownload(url, manifest_.GetAssetBundleHash(bundleName))) //번들이 바뀌으면 저장되고 로드된다.
            {
                yield return www;

                if (string.IsNullOrEmpty(www.error) == false)
                {
                    Debug.Log(www.error);
                    // A failed download logs the error and leaves the name absent, so a later
                    // LoadBundle call retries it.
                    yield break;
                }

                // Two coroutines that load the same name at once both pass the earlier check, so
                // the second one finds the bundle already added.
                if (this.IsBundleLoaded(bundleName) == false)
                {
                    assetBundleContainer_.Add(bundleName, www.assetBundle);
                }
            }

            Debug.Log("Finished loading " + bundleName);
        }

        public bool UnloadAssetBundle(string bundleName)
        {
            if(this.IsBundleLoaded(bundleName) == true)
            {
                AssetBundle assetBundle = this.assetBundleContainer_[bundleName];
                // Unload(false) frees only this bundle; assets already taken from it stay alive,
                // and its dependencies stay loaded.
                assetBundle.Unload(false);
                this.assetBundleContainer_.Remove(bundleName);
                return true;
            }

            return false;
        }

        public void UnloadAllAssetBundle(string bundleName)
        {
            var enumerator = this.assetBundleContainer_.GetEnumerator();
            while(enumerator.MoveNext())
            {
                // Every stored bundle is unloaded the same way before the dictionary is cleared,
                // after which the indexer returns null for all names.
                enumerator.Current.Value.Unload(false);
            }

            this.assetBundleContainer_.Clear();
        }
    }
}
