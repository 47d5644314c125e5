/*
 * Shows a web page in a native web view and closes the surrounding UI when the view reports back.
 * Start opens the view and passes this object's name and the callback name. WebViewCallBack and
 * CloseButton both lead into Close, which releases the lobby's front flag, hides the overlays and
 * may return to the lobby.
 */
using UnityEngine;
using System.Collections;

public class WebWindowMsg : MonoBehaviour
{
    public GameObject m_graph;
    public AudioSource m_CloseUI_Audio;
    NativeWebView NWV = null;

    private GameManager m_gameMager = GameManager.Instance;

    public string m_sWebsiteUrl = string.Empty;

    void CloseButton()
    {
        PlaySound(m_CloseUI_Audio);
        Close();
    }

    void Close()
    {
        //for LobbyHostAgent isSomeThingShowInFront
        if (LobbyHostAgent.Instance != null)
        {
            LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
        }

        StartCoroutine(CloseWaitForSec(0.2f));
        if (m_graph != null)
            m_graph.SetActive(false);

        SystemMessageControl.SystemMsgBlackHide();

        if (NetworkConnt.Instance.m_bIsOpenCouponSite)
        {
            //開啟禮物商城網頁後，需立即回到大廳面板，依選取分頁(首頁/trunk)顯示禮物商城中的子分頁(禮物券/獎品/禮物/聖誕貨櫃/更多福袋)
            NetworkConnt.Instance.m_bIsOpenCouponSite = false;
            GameManager.Instance.LoadPassSceneToLobby();
        }
    }

    IEnumerator CloseWaitForSec(float fSec)
    {
        yield return new WaitForSeconds(fSec);
        SystemMessageControl.SystemMsgHide(false);
    }

    void PlaySound(AudioSource audio)
    {
        // With sound off nothing plays, and a missing source is not logged.
        if (m_gameMager.m_bIsSoundOn)
        {
            if (audio != null)
            {
                audio.Play();
            }
            else
            {
                Debug.LogError("no audio reference");
            }
        }
    }


    void Start()
    {
        NWV = new NativeWebView();
        open();
    }

    void open()
    {
        Debug.Log("WebWindowMsg Open!");
        string news = AnnounceCtrl.Instance.NewsWebSite;
        // A non-empty inspector URL overrides the announcement URL; with neither set, nothing is
        // shown.
        if (m_sWebsiteUrl != string.Empty)
        {
            news = m_sWebsiteUrl;
        }

        if (string.IsNullOrEmpty(news))
        {
            Debug.LogError("No AnnounceCtrl m_sNewsWebSite");
            return;
        }
        NWV.SetEnableJavaScripts_View0(true);
        // The view calls back by object name and method name, so renaming the GameObject or
        // WebViewCallBack breaks closing.
        NWV.ShowWebView(news, this.gameObject.name, "WebViewCallBack", PlayerData.Instance.m_sAutoID);
    }

    public void WebViewCallBack(string message)
    {
        Close();
        Debug.Log("WebView Close");
    }
}
