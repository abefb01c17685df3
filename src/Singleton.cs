/*
 * Gives a MonoBehaviour subclass one global instance. Instance returns the cached one, or else
 * finds one in the scene, or else creates a GameObject carrying the component and keeps it across
 * scene loads. Awake adopts the first instance and destroys the GameObject of any later duplicate.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).ToString()).AddComponent<T>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Checks only the cache, so unlike Instance it never searches the scene or creates anything.
    /// </summary>
    public static bool IsActive
    {
        get
        {
            return _instance != null;
        }
    }

    protected virtual void Awake()
    {
        // An instance already found through Instance, before this Awake, is kept over scene loads
        // here too.
        if (_instance == null || _instance == this)
        {
            _instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
    }
}
