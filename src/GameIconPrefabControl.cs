/*
 * Loads and places a machine's animated icon from Resources and controls it once it is placed. The
 * static methods find the prefab and add an instance under a parent through NGUI. The instance
 * methods play or stop its dance animation, show its border and tint every widget under it.
 */
using UnityEngine;

/// <summary>
/// A machine's animated icon (prefab "GameIcon/GameIcon_&lt;game id&gt;", or "..._VIP" in the VIP
/// lobby): its dance animation, border and colour.
/// </summary>
public class GameIconPrefabControl : MonoBehaviour
{
    private const string con_sPrefabPath = "GameIcon/GameIcon_";

    public Animation m_DanceAnimation;
    public GameObject m_Border;

    public static bool IsAnimateGameIconExist(int iGameID)
    {
        return Resources.Load(con_sPrefabPath + iGameID) != null;
    }

    public static GameObject createAnimateGameIcon(int iGameID, GameObject parent, bool bIsVIPLobby = false)
    {
        Object prefab = null;
        // In the VIP lobby the "_VIP" prefab is tried first, and the normal prefab is used when
        // there is none.
        if (bIsVIPLobby)
            prefab = Resources.Load(con_sPrefabPath + iGameID + "_VIP");
        if (prefab == null)
            prefab = Resources.Load(con_sPrefabPath + iGameID);
        return createAnimateGameIcon(prefab as GameObject, parent);
    }

    public static GameObject createAnimateGameIcon(GameObject prefab, GameObject parent)
    {
        // A missing parent gives null and creates nothing.
        if (parent == null)
            return null;
        return NGUITools.AddChild(parent, prefab);
    }

    public void PlayDanceAnimation(bool bIsPlay)
    {
        // Icons without a dance animation ignore the call.
        if (m_DanceAnimation == null)
            return;
        if (bIsPlay)
            m_DanceAnimation.Play();
        else
            m_DanceAnimation.Stop();
    }

    public void SetBorderShow(bool bIsShow)
    {
        if (m_Border != null)
            m_Border.SetActive(bIsShow);
    }

    public void SetGameIconColor(Color color)
    {
        // Passing true includes inactive children, so widgets that are hidden now also get the
        // colour and keep it when shown.
        foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
            widget.color = color;
    }
}
