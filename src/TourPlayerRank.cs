/*
 * Keeps the rank display in step with TourRankCtrl. Start fills TourRankManager with the player's
 * rank, the neighbouring ranks before and after it, and the top three. Update then applies new
 * data only when TourRankCtrl raises its received flags, and only while the main game is in a
 * phase that allows updates.
 */
using System.Collections.Generic;
using UnityEngine;

public class TourPlayerRank : MonoBehaviour
{
    public TourRankManager m_TourRankManager;
    TourRankData m_playerRankData;
    List<TourRankData> m_frontRankDataList = new List<TourRankData>();  // 上兩名
    List<TourRankData> m_backRankDataList = new List<TourRankData>();   // 下兩名
    List<TourRankData> m_topRankDataList = new List<TourRankData>();

    // Use this for initialization
    void Start()
    {
        m_TourRankManager.SetPlayRankData(TourRankCtrl.Instance.GetPlayerData());
        m_TourRankManager.SetTourRanksData(TourRankCtrl.Instance.GetFrontRankData(),TourRankCtrl.Instance.GetBackRankData());
        m_TourRankManager.SetTop3RankData(TourRankCtrl.Instance.GetTopRankData());
    }

    // Update is called once per frame
    void Update()
    {
        UpdateRankData();
    }

    /// <summary>
    /// Updates are skipped unless the main game host is in fever, showing a spin result, or ready
    /// to spin. The received flags stay set while skipped, so pending data is applied later.
    /// </summary>
    void UpdateRankData()
    {
        // 結算當下暫時關閉
        if (MainGameAgent.Instance != null)
        {
            if (!MainGameAgent.Instance.getMainGameHostInstance().IsFeverProccess() &&
                !MainGameAgent.Instance.getMainGameHostInstance().IsShowSpinResult() &&
                !MainGameAgent.Instance.getMainGameHostInstance().IsReadyToSpin())
            {
                return;
            }
        }

        // 自己的
        if (TourRankCtrl.Instance.m_bIsReceivedPlayer)
        {
            // Each flag is cleared before its data is read, so every notification is consumed
            // once.
            TourRankCtrl.Instance.m_bIsReceivedPlayer = false;
            m_playerRankData = TourRankCtrl.Instance.GetPlayerData();
            m_frontRankDataList = TourRankCtrl.Instance.GetFrontRankData();
            m_backRankDataList = TourRankCtrl.Instance.GetBackRankData();
            m_TourRankManager.SetPlayRankData(m_playerRankData);
            m_TourRankManager.SetTourRanksData(m_frontRankDataList, m_backRankDataList);
        }

        // 前三的
        if (TourRankCtrl.Instance.m_bIsReceivedTopRank)
        {
            TourRankCtrl.Instance.m_bIsReceivedTopRank = false;
            m_topRankDataList = TourRankCtrl.Instance.GetTopRankData();
            m_TourRankManager.SetTop3RankData(m_topRankDataList);
        }
	}
}
