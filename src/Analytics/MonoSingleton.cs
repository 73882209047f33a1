using UnityEngine;

namespace Analytics {
  public class MonoSingleton<T> : MonoBehaviour
      where T : MonoBehaviour {
    #region Static Properties

    static T s_Instance;  // The instance of this class
    /// <summary>
    /// Once set, this flag is never cleared.
    /// </summary>
    static bool s_IsDestroyed;

    public static T Instance {
      get {
        // Once the application quits, Instance returns null for the rest of the run, so callers
        // must check for null.
        if (s_IsDestroyed) {
          return null;
        }

        // Lookup order is the cached instance, then one found in the scene, then a new GameObject
        // that survives scene loads.
        if (s_Instance == null) {
          s_Instance = FindObjectOfType(typeof(T)) as T;
          if (s_Instance == null) {
            var singleton = new GameObject(typeof(T).Name);
            DontDestroyOnLoad(singleton);
            s_Instance = singleton.AddComponent(typeof(T)) as T;
          }
        }
        return s_Instance;
      }
    }
    
    #endregion

    protected virtual void OnDestroy() {
      // A duplicate going leaves the cached instance alone.
      if (s_Instance == this) {
        s_Instance = null;
      }
    }

    protected virtual void OnApplicationQuit() {
      s_IsDestroyed = true;
    }
  }
}
