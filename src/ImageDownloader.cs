/*
 * Downloads files from URLs into folders under persistentDataPath and reports each outcome by key
 * through the Action fields. A file already on disk is reported through Event_FileExisted without
 * a request; otherwise a coroutine fetches it with a 7-second limit, writes the bytes, then raises
 * the finish events, or raises Event_DownloadError on timeout, request error or write failure. The
 * clear methods prune those folders by creation time, and the static helpers derive file names and
 * turn files or responses into textures.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public class ImageDownloader : MonoBehaviour {
    /// <summary>
    /// Seconds of accumulated frame time before a pending request is abandoned.
    /// </summary>
    private const float m_TimeOut = 7f;
    /// <summary>
    /// Action<FilePath,Url>
    /// </summary>
    public Action<string, string> Event_DownloadFinished;
    /// <summary>
    /// Called with the key and the local file path, the same argument order as
    /// Event_DownloadFinished.
    /// </summary>
    public Action<string, string> Event_FileExisted;

    /// <summary>
    /// Receives the live WWW, which is disposed right after the handlers return, so anything needed
    /// from it must be read during the call.
    /// </summary>
    public Action<string, WWW> Event_DownloadFinishedWithWWW;
    public Action<string> Event_DownloadError;

    private string m_StreamAssetPath;
    private string m_PatchUrl;

    /// <summary>
    /// Requests started but not yet ended; Download raises it and DecreaseImageCount lowers it,
    /// never below zero.
    /// </summary>
    private int m_LoadImages = 0;

    void Start()
    {
        m_LoadImages = 0;

        Init();
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Fills the path and URL; the public methods call Init themselves when the path is not yet
    /// set, so they also work before Start has run.
    /// </summary>
    void Init()
    {
        m_StreamAssetPath = Application.persistentDataPath;
        // The patch URL source depends on whether PlayerData reports the country code CN.
        m_PatchUrl = PlayerData.Instance.m_sIPCountry == "CN" ? ArgsCtrl.Instance.m_sPatchUrl_TS : ArgsCtrl.Instance.m_sPatchUrl_S3;
    }

    /// <summary>
    /// Removes the folder and everything in it; a missing folder is ignored.
    /// </summary>
    public void ClearDirectory(string DirectoryName)
    {
        if (m_StreamAssetPath == null)
        {
            Init();
        }

        string Path = m_StreamAssetPath + "/" + DirectoryName;
        if (Directory.Exists(Path))
        {
            Debug.Log("[ImageDownloader] Clear :Directory exists! Directory path = " + Path, Debug.PrintLevel.all);
            Directory.Delete(Path, true);
        }
    }
    /// <param name="DirectoryName"></param>
    /// <param name="DeadLineTime">如果早於此時間則刪除資料夾</param>
    public void ClearDirectoryByDate(string DirectoryName,DateTime DeadLineTime)
    {
        if (m_StreamAssetPath == null)
        {
            Init();
        }

        string Path = m_StreamAssetPath + "/" + DirectoryName;
        if (Directory.Exists(Path))
        {
            // The folder as a whole goes only when its own creation time is earlier than the
            // deadline; the files' times are not examined.
            if(Directory.GetCreationTime(Path).CompareTo(DeadLineTime) == -1) 
            {  //如果早於DeadLineTime時間，則刪除資料夾
                Debug.Log("[ImageDownloader] Clear : Directory path = " + Path, Debug.PrintLevel.all);
                Directory.Delete(Path, true);
            }
        }
    }
    /// <param name="DirectoryName"></param>
    /// <param name="DeadLineTime">如果早於此時間則刪除檔案</param>
    public void ClearFilesByDate(string DirectoryName, DateTime DeadLineTime)
    {
        if (m_StreamAssetPath == null || m_StreamAssetPath == string.Empty)
        {
            Init();
        }

        string Path = m_StreamAssetPath + "/" + DirectoryName;
        if (Directory.Exists(Path))
        {
            string[] strFiles = Directory.GetFiles(Path);
            // With fewer than two files nothing is deleted, so a lone file is kept whatever its
            // age; otherwise each file older than the deadline is removed.
            if (strFiles.Length < 2) { return; }

            foreach(string file in strFiles)
            { 
                if(File.GetCreationTime(file).CompareTo(DeadLineTime) == -1)
                {  //如果早於DeadLineTime時間，則刪除檔案
                    File.Delete(file);
                    Debug.Log("[ImageDownloader] Clear File path = " + file, Debug.PrintLevel.all);
                }
            }
        }
    }
    /// <summary>
    /// Keys are the array positions as strings, so the third URL is reported as "2".
    /// </summary>
    public void Download(string[] Urls, string DirectoryName = "GameImages")
    {
        int Count = 0;
        foreach (string Url in Urls)
        {
            Download((Count++) + string.Empty, Url, DirectoryName);
        }
    }

    public void Download(string Key, string Path, string DirectoryName = "GameImages")
    {
        if (m_StreamAssetPath == null || m_StreamAssetPath == string.Empty)
        {
            Init();
        }

        // The file name comes from the URL's last segment, so two URLs ending in the same name
        // share one file, and the second is reported as existing if the first has finished by
        // then.
        string FileName = GetFileName(Path);
        string FilePath = m_StreamAssetPath + "/" + DirectoryName + "/" + FileName;
        m_LoadImages++;

        StartCoroutine(DoDownload(Key, Path, FilePath, DirectoryName));
    }

    IEnumerator DoDownload(string Key, string Url, string FilePath, string FolderName)
    {
        if (File.Exists(FilePath))
        {
            Debug.Log("[ImageDownloader] File exists! file path = " + FilePath, Debug.PrintLevel.all);
            DecreaseImageCount();

            if (Event_FileExisted != null)
            {
                Event_FileExisted(Key, FilePath);
            }

            yield break;
        }

        // Appends the current local time, to the second, as a query string, so repeated requests
        // use a different URL.
        WWW www = new WWW(Url + "?" + DateTime.Now.ToString("yyyyMMddHHmmss"));

        float _Timer = 0f;
        bool _IsTimeOut = false;
        // The limit is checked against accumulated Time.deltaTime, added once per frame, which
        // follows Time.timeScale rather than wall-clock time.
        while (!www.isDone)
        {
            if (_Timer > m_TimeOut)
            {
                DecreaseImageCount();
                _IsTimeOut = true;

                if (Event_DownloadError != null)
                {
                    Event_DownloadError(Key);
                }

                www.Dispose();
                www = null;
                yield break;
            }
            _Timer += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        // An error string after completion ends the attempt with Event_DownloadError, and nothing
        // is written.
        if (www.error != null)
        {
            Debug.LogError("www.error != null:" + www.error);
            DecreaseImageCount();

            if (Event_DownloadError != null)
            {
                Event_DownloadError(Key);
            }
            www.Dispose();
            www = null;
            yield break;
        }

        // The folder is created on demand; any exception while creating it or writing the file is
        // logged and reported as a download error.
        try
        {
            if (!Directory.Exists(m_StreamAssetPath + "/" + FolderName))
            {
                Directory.CreateDirectory(m_StreamAssetPath + "/" + FolderName);
            }

            Debug.Log("[MainGameVideoDownloader] start write:" + FilePath, Debug.PrintLevel.all);
            FileStream file = new FileStream(FilePath, FileMode.Create, FileAccess.Write);
            file.Write(www.bytes, 0, www.bytes.Length);
            file.Close();
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            if (!_IsTimeOut)
            {
                DecreaseImageCount();

                if (Event_DownloadError != null)
                {
                    Event_DownloadError(Key);
                }
            }
            www.Dispose();
            www = null;

            yield break;
        }

        // Both finish events fire only after the file is written: the WWW one first, then the one
        // with the path.
        if (!_IsTimeOut)
        {
            if (Event_DownloadFinishedWithWWW != null)
            {
                Event_DownloadFinishedWithWWW(Key, www);
            }

            if (Event_DownloadFinished != null)
            {
                Event_DownloadFinished(Key, FilePath);
            }
        }

        www.Dispose();
        www = null;

        yield break;
    }
    
    private void DecreaseImageCount()
    {
        m_LoadImages--;
            
        if (m_LoadImages < 0)
        {
            m_LoadImages = 0;
        }
    }
    #region 讀圖/檔路徑名稱/轉圖
    /// <summary>
    /// Get the file name from path ex:AA/AA.png => AA.png
    /// </summary>
    /// <param name="Path"></param>
    /// <returns></returns>
    public static string GetFileName(string Path)
    {
        // Takes the text after the last "/": a name with no slash comes back whole, and a path
        // ending in "/" gives an empty string.
        int Index = Path.LastIndexOf("/");

        if (Index + 1 >= Path.Length)
        {
            return string.Empty;
        }
        else
        {
            return Path.Substring(Index + 1);
        }
    }

    /// <summary>
    /// Get the texture 2D from FilePath
    /// </summary>
    /// <param name="FilePath"></param>
    public static Texture2D LoadTexture2DFromFile(string FilePath)
    {
        // File.ReadAllBytes throws when the file is missing; the 1x1 texture is only a starting
        // size that LoadImage replaces with the decoded image's size.
        byte[] datas = File.ReadAllBytes(FilePath);
        Texture2D texture2D = new Texture2D(1, 1);
        texture2D.LoadImage(datas);

        return texture2D;
    }

    public static Texture2D GetTexture2DFromWWW(WWW WwwObj)
    {
        if (WwwObj != null && (BaseFunc.IsPNG(WwwObj) || BaseFunc.IsJPG(WwwObj)))
        {
            return WwwObj.texture;
        }

        return null;
    }
    #endregion
}      
