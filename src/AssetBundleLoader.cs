using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Downloads one asset bundle (from the patch site, or the device's patch folder once saved
/// there) and reports it with AssetBundleDownLoadCompleteEvent.
/// </summary>
public class AssetBundleLoader : MonoBehaviour
{
    /// <summary>What the bundle is for, so the one who asked knows what to do with it.</summary>
    public enum AssetTypes
    {
        Default,
        Scene,
        MachineMenu,
    }

    public class DownloadCompleteArgs : EventArgs
    {
        public bool IsDownloadSuccess;
        public string FileName;
        public AssetBundle AssetBundle;
    }

    public AssetTypes Type = AssetTypes.Default;

    public event EventHandler AssetBundleDownLoadCompleteEvent;

    public void LoadAssetBundle(string sFileName)
    {
        StartCoroutine(Download(sFileName));
    }

    private IEnumerator Download(string sFileName)
    {
        string sLocalPath = System.IO.Path.Combine(Application.persistentDataPath, sFileName);
        string sURL = System.IO.File.Exists(sLocalPath)
            ? ResourceManager.FileURI + sLocalPath
            : ArgsCtrl.Instance.m_sPatchUrl_S3 + "/" + sFileName;
        WWW www = new WWW(sURL);
        yield return www;

        DownloadCompleteArgs args = new DownloadCompleteArgs();
        args.FileName = sFileName;
        args.IsDownloadSuccess = string.IsNullOrEmpty(www.error);
        if (args.IsDownloadSuccess)
        {
            args.AssetBundle = www.assetBundle;
        }
        if (AssetBundleDownLoadCompleteEvent != null)
        {
            AssetBundleDownLoadCompleteEvent(this, args);
        }
    }
}
