/*
 * Runs the update dialog, whose page is chosen by the window data's status: an app update prompt,
 * a game download prompt, a download progress page or a finished page. For the download prompt it
 * builds the list of requested game IDs whose scenes are not yet present, and closes at once if
 * none remain. Yes acts according to the current page and starts the background download on the
 * prompt page. ReceiveDownloadProgress then moves a fill bar and an "n/N" counter until the last
 * finish switches to the finished page.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BattleTournament
{
    public class BattleTourUpdateMsg : BattleTourMsgBase
    {
        /// <summary>
        /// Only the initial capacity of the download list; longer lists still grow.
        /// </summary>
        const int MAX_DOWN_CNT = 11; //估計拉霸必須下場數
        public enum Status
        {
            AppUpdate,
            AskGameDownload,
            GameDownloadProc,
            GameDownloadFinish,
        }
        /// <summary>
        /// Indexed by Status value, so the array must follow the enum's order for ChangeState to
        /// show the right page.
        /// </summary>
        public GameObject[] m_StatusPages;

        Status m_Status;
        List<int> m_DownloadGameIdList;
        bool m_IsDownloadDone;

        //for 顯示
        int m_NowDownloadCnt;
        public UISprite m_DownloadProgress;
        public UILabel m_DownloadLabel;

        void Start()
        {
        }

        public override void OnOpenWindowEvent()
        {
            Init(m_data);
        }

        void Init(JSON data)
        {
            m_Status = (Status)m_data.ToInt("status");
            // Logs and stops when the status value exceeds the number of pages.
            if (m_StatusPages.Length < (int)m_Status)
            {
                //If This Happen. Fix the program
                Debug.LogError("Status Page Setup not current!");
                return;
            }
            //初始化下載檢查
            if (m_Status == Status.AskGameDownload)
            {
                //初始化
                m_NowDownloadCnt = 0;
                if (m_DownloadGameIdList == null)
                {
                    m_DownloadGameIdList = new List<int>(MAX_DOWN_CNT);
                }
                else
                {
                    // The list is reused across openings, so it is cleared before refilling.
                    m_DownloadGameIdList.Clear();
                }
                //添加需下載列表
                if (m_data.fields.ContainsKey("game_id_list"))
                {
                    m_DownloadGameIdList.AddRange(m_data.ToArray<int>("game_id_list"));
                    //瀏覽已經下載過的資源，把ID移除
                    for (int i = 0; i < m_DownloadGameIdList.Count; i++)
                    {
                        //由DownloadSceneTable存在的資料判斷是否已經下載過
                        if (MonoSingleton<ResourceManager>.Instance.IsSceneExist(m_DownloadGameIdList[i]) == true)
                        {
                            m_DownloadGameIdList.RemoveAt(i);
                            // Stepping back after RemoveAt re-checks the element that shifted into
                            // slot i. Without it, two downloaded games in a row would leave the
                            // second one in the list.
                            i--;
                        }
                    }
                }
                if (m_DownloadGameIdList.Count == 0)
                {
                    //全部都下載則結束頁面
                    OnClose();
                    return;
                }
                //開始下載
                m_NowDownloadCnt = 1;
                m_DownloadLabel.text = m_NowDownloadCnt.ToString() + "/" + m_DownloadGameIdList.Count.ToString();
                m_DownloadProgress.fillAmount = 0.0f;
            }
            // Other statuses show their page directly without touching the download list.
            ChangeState(m_Status);
            this.gameObject.SetActive(true);
        }

        public void Yes()
        {
            switch (m_Status)
            {
                case Status.AppUpdate:
                    // The install URL comes from the network layer, and the dialog closes after
                    // opening it.
                    Application.OpenURL(GetUpdateURL());
                    OnClose();
                    break;
                case Status.AskGameDownload:
                    //Start Game Download
                    StartGameDownload();
                    break;
                case Status.GameDownloadProc:
                    //do nothing if now downloading
                    break;
                case Status.GameDownloadFinish:
                    //Download Finish & Close
                    OnClose();
                    break;
                default:
                    break;
            }
        }

        public void No()
        {
            //main game => lobby
            if (m_Status == Status.AppUpdate
                && GameManager.Instance.Status == GameManager.State.MainGame)
            {
                BattleTourCtrl.Instance.ToPKLobby();
            }
            OnClose();
        }

        void ChangeState(Status status)
        {
            m_Status = status;
            for (int i = 0; i < m_StatusPages.Length; i++)
            {
                if (i == (int)status)
                {
                    m_StatusPages[i].SetActive(true);
                }
                else
                {
                    m_StatusPages[i].SetActive(false);
                }
            }
        }

        string GetUpdateURL()
        {
            string URL = NetworkConnt.Instance.GetInstallURL();
            return URL;
        }

        void StartGameDownload()
        {
            //開始背景下載
            BattleTourDownloadProc.Instance.StartDonwload(m_DownloadGameIdList.ToArray(), ReceiveDownloadProgress, false);
            //換頁到下載中
            ChangeState(Status.GameDownloadProc);
        }

        void ReceiveDownloadProgress(int nType , int gameID , object Args = null)
        {
            // Events for IDs outside the pending list are ignored, so other downloads do not move
            // this dialog's bar.
            if (m_DownloadGameIdList.Count > 0 && m_DownloadGameIdList.Contains(gameID))
            {
                if (nType == (int)ResourceManager.DOWNLOAD_COMMAND.CHECK_PERCENTAGE)
                {
                    //更新下載進度條
                    m_DownloadProgress.fillAmount = (float)Args;
                }
                else if (nType == (int)ResourceManager.DOWNLOAD_COMMAND.CHECK_FINISH)
                {
                    // Finish events are counted, not matched to IDs. With 3 games, the first two
                    // finishes move the label to 2/3 and 3/3. The third finish, with the counter
                    // at 3, switches to the finished page.
                    if (m_DownloadGameIdList.Count == m_NowDownloadCnt)
                    {
                        //digest All iDs           
                        ChangeState(Status.GameDownloadFinish); //換頁到下載完成顯示
                    }
                    else
                    {
                        //digest next ID
                        m_DownloadProgress.fillAmount = 0.0f;
                        m_NowDownloadCnt = m_NowDownloadCnt + 1;
                        m_DownloadLabel.text = m_NowDownloadCnt.ToString() + "/" + m_DownloadGameIdList.Count.ToString();
                    }
                }
                else
                {
                    Debug.LogError("Download Error:" + nType);
                }
            }
        }

    }
}
