/*
 * Downloads a configured list of video files for one game into persistent storage and plays them
 * full screen. Awake records persistentDataPath and sets the static Instance. Start picks a patch
 * URL by the player's country and starts one StartDownload coroutine per entry in m_sVideoList.
 * Each download is skipped if the file already exists at persistentDataPath/Video/game/file;
 * otherwise it is fetched and written there. PlayVideo builds that same path, so a name passed to
 * it finds the file a download wrote.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO; //這個要記得打開才能叫用FileStream

public class MainGameVideoDownloader : MonoBehaviour
{
    public string m_sGameName;

    string m_sPatchUrl;

    string m_sStreamAssetPath;
    /// <summary>
    /// Every StartDownload coroutine overwrites this field, so it holds the path of the most
    /// recently started download.
    /// </summary>
    string m_sVideoPath;

    public string[] m_sVideoList;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static MainGameVideoDownloader Instance = null;

    void Awake()
    {
        m_sStreamAssetPath = Application.persistentDataPath;
        Instance = this;
    }

    void Start()
    {
        if (m_sGameName == null)
        {
            return;
        }

        // Country "CN" selects the TS patch URL. Any other value selects the S3 one.
        m_sPatchUrl = ((PlayerData.Instance.m_sIPCountry == "CN") ? ArgsCtrl.Instance.m_sPatchUrl_TS : ArgsCtrl.Instance.m_sPatchUrl_S3);

		foreach(string sFileName in m_sVideoList){
			// All downloads start in the same frame and run concurrently. For example, game "G"
			// and file "a.mp4" give the URL patchUrl/Video/G/a.mp4.
			StartCoroutine(StartDownload(m_sPatchUrl + "/Video/"+m_sGameName+"/" + sFileName, sFileName));
		}
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void PlayVideo(string videoStr)
    {
		string playPath = string.Empty;

		playPath = m_sStreamAssetPath + "/Video/" + m_sGameName + "/" + videoStr;
		Debug.Log("[MainGameVideoDownloader] PlayVideo path = " + playPath, Debug.PrintLevel.all);
		Handheld.PlayFullScreenMovie(playPath, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.Fill);
	}

    IEnumerator StartDownload(string url, string fileName)
    {
        string videoPath = m_sStreamAssetPath + "/Video/" + m_sGameName + "/" + fileName;
        // videoPath mirrors the file name in the URL under the local Video folder.
        m_sVideoPath = videoPath;

        Debug.Log("[MainGameVideoDownloader] StreamingAsset path = " + m_sVideoPath, Debug.PrintLevel.all);
        Debug.Log("[MainGameVideoDownloader] Download file name = " + fileName, Debug.PrintLevel.all);

        //如果檔案已存在..就不用再下載了 
        if (File.Exists(videoPath))
        {
            Debug.Log("[MainGameVideoDownloader] StartDownload : File exists! file path = " + videoPath, Debug.PrintLevel.all);
            yield break;
        }

        Debug.Log("[MainGameVideoDownloader] StartDownload : Start! url = " + url + "?" + DateTime.Now.ToString("yyyyMMddHHmmss"), Debug.PrintLevel.all);
        // The current time is appended as a yyyyMMddHHmmss query, so runs at different seconds
        // request different URLs.
        WWW www = new WWW(url + "?" + DateTime.Now.ToString("yyyyMMddHHmmss"));
        yield return www;

        //產生錯誤訊息 
        if (www.error != null)
        {
            // On error nothing is written. Because the file still doesn't exist, the next Start
            // tries again.
            Debug.LogError("www.error != null:" + www.error);
            yield break;
        }

        //下載完成後就把檔案複製到我們想放置檔案的地方.. 
        try
        {

            //創立存放的目錄(需要try catch不知為何) 
            if (!Directory.Exists(m_sStreamAssetPath + "/Video"))
            {
                // The parent folder is created first, then the per-game folder beneath it.
                Directory.CreateDirectory(m_sStreamAssetPath + "/Video");
            }
            if (!Directory.Exists(m_sStreamAssetPath + "/Video/" + m_sGameName))
            {
                Directory.CreateDirectory(m_sStreamAssetPath + "/Video/" + m_sGameName);
            }

            // FileMode.Create replaces any existing file at this path with the downloaded bytes.
            Debug.Log("[MainGameVideoDownloader] start write:" + videoPath, Debug.PrintLevel.all);
            //開啟檔案
            FileStream file = new FileStream(videoPath, FileMode.Create, FileAccess.Write);
            //把檔案寫到指定地方去
            file.Write(www.bytes, 0, www.bytes.Length);
            //關閉連結
            file.Close();
        }
        catch (Exception e)
        {

            // Write or directory errors are logged and this download ends.
            Debug.LogError(e.ToString());
            yield break;
        }

        //最後一定要銷毀www 
        www.Dispose();

    }
}
