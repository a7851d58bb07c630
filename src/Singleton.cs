using UnityEngine;

/// <summary>
/// Generic lazily found or created single instance of a MonoBehaviour type; the lookup runs under a
/// lock and is skipped once the application quits.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
  private static object _lock = new object();
  private static T instance_;
  private static bool applicationIsQuitting = false;

  public static T Instance
  {
    get
    {
      // Once set at quit this stays true, so every later access returns null instead of
      // creating a new object.
      if (applicationIsQuitting) {
        return default(T);
      }

      lock (_lock) {
        if (instance_ == null) {
          // Find the each view in the scene
          instance_ = (T)FindObjectOfType(typeof(T));

          // If more views, then returns the first one
          if (FindObjectsOfType(typeof(T)).Length > 1){
            // With several instances in the scene the first one found is kept and no new object is
            // made.
            return instance_;
          }

          if (instance_ == null) {
            // Generate a game object if the singleton object is not found
            GameObject singleton = new GameObject();
            instance_ = singleton.AddComponent<T>();
            singleton.name = "(singleton) " + typeof(T).ToString();

            // Make the object on DDOL not destroyed on another scene
            DontDestroyOnLoad(singleton);
          }

        }

        return instance_;
      }
    }
  }

  // When ended application
  public void OnApplicationQuit()
  {
      // Set at quit only, so an instance destroyed on a scene load is found or made again.
      applicationIsQuitting = true;
  }
}
