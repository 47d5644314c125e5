using UnityEngine;

/// <summary>Destroys its object LifeTime seconds after it is added.</summary>
public class DestoryItself : MonoBehaviour
{
    public float LifeTime = 0f;

    void Start()
    {
        Destroy(gameObject, LifeTime);
    }
}
