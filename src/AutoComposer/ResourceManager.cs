/*
 * Loads Unity objects from an asset bundle already loaded by AssetBundleManager, falling back to
 * the Resources folder. FilePath carries the bundle name in path_ and the asset name in name_, and
 * FullPath joins the same pair into the Resources path. Nothing here starts a bundle load, so a
 * bundle that is not yet loaded means the Resources route, or null for LoadAtlas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AutoComposer
{
    public struct FilePath
    {
        public  string path_;
        public  string name_;

        public FilePath(string path, string name)
        {
            path_ = path;
            name_ = name;
        }

        public string FullPath
        {
            get
            {
                // For path "UI" and name "Button" this gives "UI/Button".
                return path_ + @"/" + name_; // 윈도우는 \ 이지만 빌드해서 돌아가는 경우도 고려해서 인터넷 높은 bundle 리소스들은 / 을 쓰자.
            }
        }
    }

    public class ResourceManager : Singleton<ResourceManager>
    {
        private void Awake()
        {
        }

        public T Load<T>(string path) where T : UnityEngine.Object
        {
            return Resources.Load<T>(path);
        }

        public T Load<T>(FilePath path) where T : UnityEngine.Object
        {
            var assetBundle = Singleton<AssetBundleManager>.Instance[path.path_];
            // Contains is checked first, so an asset missing from a loaded bundle still falls back
            // to Resources.
            if (assetBundle != null && assetBundle.Contains(path.name_) == true)
            {
                Debug.Log("######### BUNDLE LOAD!!!!! ############");
                return assetBundle.LoadAsset<T>(path.name_);
            }

            return Resources.Load<T>(path.FullPath);
        }

        /// <summary>
        /// Must be run with StartCoroutine; finishAction is called once, after the request
        /// completes.
        /// </summary>
        public IEnumerator LoadAsync<T>(FilePath path, System.Action<T> finishAction) where T : UnityEngine.Object
        {
            AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance[path.path_];
            if (assetBundle != null)
            {
                // Unlike Load, there is no Contains check here: a loaded bundle without the asset,
                // or an asset of another type, passes null to finishAction.
                AssetBundleRequest request = assetBundle.LoadAssetAsync<T>(path.name_);
                yield return request;

                finishAction(request.asset as T);
            }
            else
            {
                ResourceRequest request = Resources.LoadAsync<T>(path.FullPath);
                yield return request;

                finishAction(request.asset as T);
            }
        }

        public T[] LoadAtlas<T>(FilePath path) where T : UnityEngine.Object
        {
            var assetBundle = Singleton<AssetBundleManager>.Instance[path.path_];
            if(assetBundle != null)
            {
                // Returns every asset of type T in the bundle and ignores name_.
                return assetBundle.LoadAllAssets<T>();
            }

            return null;
        }
    }
}
