using UnityEngine;

/// <summary>
/// A component of which the scene holds one: the last one awake is Singleton until destroyed.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    public static T Singleton { get; private set; }

    protected virtual void Awake()
    {
        Singleton = (T)this;
    }

    protected virtual void OnDestroy()
    {
        if (Singleton == this)
        {
            Singleton = null;
        }
    }
}
