using UnityEngine;

/// <summary>
/// The rank notice of the last rank data: once both ranks are in, the notice made at login closes
/// after its display time.
/// </summary>
public class NotifyPlayerRank : MonoBehaviour
{
    public bool b_IsLoginState;
    public bool b_IsReceiveTotal;
    public bool b_IsReceiveSingle;

    public void SetInfoToNotifyRankData()
    {
        if (!b_IsReceiveTotal || !b_IsReceiveSingle)
        {
            return;
        }

        NotifyRankData myRank = NotifyPlayerRankData.Instance.m_MyNotifyRankData;
        if (b_IsLoginState && myRank.m_fDisplayTime > 0f)
        {
            Destroy(gameObject, myRank.m_fDisplayTime);
        }
    }
}
