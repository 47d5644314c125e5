using UnityEngine;

/// <summary>
/// A row of a list window (CommonGridListView and the social lists): its background takes the
/// sprite of its row number, so rows alternate, and it is put under the list's grid node.
/// </summary>
public class UIListItemCommon : MonoBehaviour
{
    public NGUISpriteChange m_LabSpriteChange;

    /// <summary>
    /// Puts the row under the node at its natural scale, at that depth (z) in front of it; the
    /// grid places it on x and y.
    /// </summary>
    public void AttachToNode(Transform node, float fZ)
    {
        transform.parent = node;
        transform.localScale = Vector3.one;
        transform.localPosition = new Vector3(0f, 0f, fZ);
    }
}
