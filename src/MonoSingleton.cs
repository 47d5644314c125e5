/*
 * Gives each MonoBehaviour subclass T one shared instance through Instance: the cached one, else
 * one found among loaded objects, else a new GameObject named after T carrying a new T. Awake also
 * adopts the first instance that wakes if none is cached. After the application quits, Instance
 * returns null.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T st_Instance;
    private static bool st_bIsDeadAlready = false;

    public static T Instance
    {
        get
        {
            // The flag is never cleared, so lookups during teardown get null instead of creating a
            // fresh object.
            if(st_bIsDeadAlready)
                return null;

            if (st_Instance != null)
            {                
                return st_Instance;
            }
            
            st_Instance = FindObjectOfType(typeof(T)) as T;
			
            if (st_Instance == null)
            {
                Debug.Log("MonoSingleton new GameObject(" + typeof(T).ToString() + ")", Debug.PrintLevel.all);
                m_GameObject = new GameObject(typeof(T).ToString());
                st_Instance = m_GameObject.AddComponent<T>();

                if (st_Instance == null)
                {
                    Debug.LogError("Problem during the creation of " + typeof(T).ToString());
                }
                // Only instances created here get Initialize; ones found by the search or adopted
                // in Awake do not.
                st_Instance.Initialize();
            }
            return st_Instance;
        }
    }

    protected static GameObject m_GameObject = null;

    void Awake()
    {
        // If the component is placed in a scene or prefab,
        // the first instance that wakes up becomes the singleton.
        if (st_Instance == null)
        {
            st_Instance = this as T;
        }
    }


    
    public virtual void Initialize()
    {

    }

    void OnApplicationQuit()
    {
        st_bIsDeadAlready = true;
        st_Instance = null;
    }
}
