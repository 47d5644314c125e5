using UnityEngine;

/// <summary>
/// Keeps the effects under this object (particle renderers) drawn above the NGUI panel they sit
/// in: their render queue follows the panel's.
/// </summary>
public class SetRenderQDynamic : MonoBehaviour
{
    public int m_iQueueOffset = 1;

    public void FixedRQueue()
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        int iQueue = (panel != null ? panel.startingRenderQueue : 3000) + m_iQueueOffset;
        foreach (Renderer render in GetComponentsInChildren<Renderer>(true))
        {
            if (render.sharedMaterial != null)
            {
                render.sharedMaterial.renderQueue = iQueue;
            }
        }
    }
}
