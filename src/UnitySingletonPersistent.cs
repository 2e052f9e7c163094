using UnityEngine;

public class UnitySingletonPersistent<T> : MonoBehaviour where T : Component
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Lazily looks up an existing instance, then creates a bare GameObject if none exists,
            // so Instance never returns null.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
            }
 
            if (_instance == null)
            {
                GameObject obj = new GameObject();
                _instance = obj.AddComponent(typeof (T)) as T;
            }
 
            return _instance;
        }
    }
 
    public virtual void Awake ()
    {
        DontDestroyOnLoad(gameObject);

        // The first instance to wake, or the one Instance has already found, is kept; later
        // duplicates destroy their whole GameObject.
        if (_instance == null || _instance == this)
        {
            _instance = this as T;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
