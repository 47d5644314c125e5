using UnityEngine;

/// <summary>
/// One page of a UIDragPageManager menu: the hooks are the places on the page where menu items
/// hang. Drags on the page go to its manager.
/// </summary>
public class UIDragPage : MonoBehaviour
{
    public Transform[] hooks;

    private UIDragPageManager m_Manager;

    public UIDragPageManager Manager
    {
        get { return m_Manager; }
        set { m_Manager = value; }
    }

    /// <summary>
    /// Hangs the object on the hook: it becomes the hook's child at its origin, unscaled. An index
    /// with no hook hangs it on the page itself.
    /// </summary>
    public void AttachToHook(GameObject obj, int hookIndex)
    {
        Transform parent = transform;
        if (hookIndex >= 0 && hookIndex < hooks.Length)
        {
            parent = hooks[hookIndex];
        }
        obj.transform.parent = parent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
    }

    void OnPress(bool isPressed)
    {
        m_Manager.Press(isPressed);
    }

    void OnDrag(Vector2 delta)
    {
        m_Manager.Drag(delta);
    }
}
