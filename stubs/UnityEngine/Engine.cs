// Stand-in for the Unity engine's services (Debug, Time, Application, Screen, Input, PlayerPrefs, Resources,
// asset bundles, WWW) and its plain components and attributes, with only the members that the app calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Each call prints one line on standard output.
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Application
    {
        public static string dataPath { get; set; } = string.Empty;

        public static void Quit()
        {
            // Only a flag and a log line result here and nothing exits, whereas Unity closes the
            // player.
            EngineHost.QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public static class Screen
    {
        public static float dpi { get; set; }
    }

    public static class Input
    {
        /// <summary>
        /// An axis the host never set reads 0 here, while Unity throws an ArgumentException for an
        /// axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => EngineHost.Axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary and are lost when the process ends or Reset clears
        /// them, whereas Unity writes them to persistent storage.
        /// </summary>
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Every operation counts as finished at once, because each load here completes inside the
        /// call.
        /// </summary>
        public bool isDone => true;
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    // Serves what the host put at EngineHost.Resources.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object =>
            EngineHost.Resources.TryGetValue(path, out Object asset) ? asset as T : null;

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load<T>(path) };

        // The scene's objects, inactive ones too.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => EngineHost.objects.OfType<T>().ToArray();
    }

    // Holds named assets; after Unload it gives none until it is loaded again.
    public class AssetBundle : Object
    {
        readonly Object[] assets;
        internal bool unloaded;

        public AssetBundle(params Object[] assets) { this.assets = assets; }

        public bool Contains(string name) => !unloaded && assets.Any(a => a.name == name);

        public Object LoadAsset(string name, Type type) => unloaded ? null : assets.FirstOrDefault(a => a.name == name && type.IsInstanceOfType(a));
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => new AssetBundleRequest { asset = LoadAsset<T>(name) };
        public T[] LoadAllAssets<T>() where T : Object => unloaded ? new T[0] : assets.OfType<T>().ToArray();

        /// <summary>
        /// The argument is ignored and loaded assets stay usable, while Unity destroys them when it
        /// is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => unloaded = true;
    }

    // Each bundle's dependencies and hash.
    public sealed class AssetBundleManifest : Object
    {
        readonly Dictionary<string, (string[] dependencies, Hash128 hash)> bundles;

        public AssetBundleManifest(Dictionary<string, (string[], Hash128)> bundles) { this.bundles = bundles; }

        public string[] GetAllDependencies(string assetBundleName) =>
            bundles.TryGetValue(assetBundleName, out var bundle) ? bundle.dependencies : new string[0];

        public Hash128 GetAssetBundleHash(string assetBundleName) =>
            bundles.TryGetValue(assetBundleName, out var bundle) ? bundle.hash : default;
    }

    public struct Hash128
    {
        string text;

        public static Hash128 Parse(string hashString) => new Hash128 { text = hashString };

        public override string ToString() => text ?? "00000000000000000000000000000000";
    }

    // Gives the asset bundle that the host put at the url, else an error.
    public sealed class WWW : AsyncOperation, IDisposable
    {
        public AssetBundle assetBundle { get; }
        public string error { get; }

        public WWW(string url)
        {
            if (EngineHost.Urls.TryGetValue(url, out AssetBundle bundle))
            {
                bundle.unloaded = false;
                assetBundle = bundle;
            }
            else
            {
                error = "Couldn't open file " + url;
            }
        }

        /// <summary>
        /// The hash is ignored and nothing is cached, so this only reads the host's url.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) => new WWW(url);

        public void Dispose() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public sealed class Sprite : Object { }

    public sealed class Camera : MonoBehaviour { }

    public sealed class Canvas : MonoBehaviour { }

    public sealed class CanvasGroup : MonoBehaviour
    {
        public float alpha = 1;
    }

    public static class RectTransformUtility
    {
        // The screen point less the rect's position.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}
