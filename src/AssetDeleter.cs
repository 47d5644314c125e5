/*
 * Records which game titles have been removed and deletes their downloaded folders under the
 * document folder. Removal markers live in a title-keyed dictionary mirrored in PlayerPrefs.
 * Update calls Initialize every frame until ResourceManager supplies a title array, and Initialize
 * then reloads the stored markers for those titles. DeleteAssetBundle, reached directly or from a
 * game ID, writes the marker first and then removes the title's Game folder and Temp patch folder.
 * DeleteAllAssetBundle instead empties subfolders of Game and Temp, optionally limited to a list
 * of folder names.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class AssetDeleter : MonoSingleton<AssetDeleter>
{
    /// <summary>
    /// Stays false until Initialize gets a non-null title array, so Update keeps retrying until
    /// then.
    /// </summary>
    private bool m_bInit = false;
    /// <summary>
    /// A key being present means the title is marked removed; the value is the stored marker text.
    /// </summary>
    private Dictionary<string, string> m_removeDataDic = new Dictionary<string, string>();

    private void ReceiveEventFun(object sender, EventArgs e)
    {
        Debug.Log("AssetDeleter ReceiveEventFun", Debug.PrintLevel.all);

        Debug.Log("AssetDeleter ReceiveEventFun - end", Debug.PrintLevel.all);
    }

    private void Start()
    {

    }

    private void Update()
    {

        if (m_bInit == false)
        {
            Initialize();
        }
    }

    /// <summary>
    /// Returns null for an unmarked title; before Initialize succeeds, only markers saved this
    /// session are found.
    /// </summary>
    public string GetRemoveData(string sTitle)
    {
        if (m_removeDataDic.ContainsKey(sTitle) == true)
        {
            return m_removeDataDic[sTitle];
        }
        return null;
    }

    public void SaveRemoveData(string sTitle)
    {
        string key = sTitle;
        string sValue = "Has been removed";
        Debug.Log("SaveRemoveData " + sTitle + ": " + sValue, Debug.PrintLevel.all);
        // The indexer overwrites, so saving the same title twice is harmless.
        m_removeDataDic[key] = sValue;
        PlayerPrefs.SetString(sTitle, sValue);
        PlayerPrefs.Save();
    }

    public void DeleteRemoveData(string sTitle)
    {
        if (m_removeDataDic.ContainsKey(sTitle) == true)
        {
            m_removeDataDic.Remove(sTitle);
        }
        else
        {
            // The PlayerPrefs key is deleted below even when the dictionary lacks it.
            Debug.LogError("DeleteRemoveData No Contain key: " + sTitle);
        }
        Debug.Log("DeleteRemoveData " + sTitle, Debug.PrintLevel.all);
        PlayerPrefs.DeleteKey(sTitle);
        PlayerPrefs.Save();
    }

    // GameCenter上での削除
    public void DeleteAssetBundleByGameID(int GameID)
    {

        Debug.Log("DeleteAssetBundleByGameID( " + GameID + ")", Debug.PrintLevel.all);

        // ResourceManager maps the ID to a title, which then goes through the same path as a title
        // deletion.
        string sTitle = MonoSingleton<ResourceManager>.Instance.GetTitleName(GameID);
        DeleteAssetBundle(sTitle);

    }

    // Singleton版
    public void DeleteAssetBundle(string sTitle)
    {
        Debug.Log("DeleteAllAssetBundle: " + sTitle, Debug.PrintLevel.all);
        // The marker is written before any folder is touched, and each of the three steps has its
        // own try, so an IOException in one is logged and the next still runs; other exception
        // types are not caught.
        try
        {
            SaveRemoveData(sTitle);
        }
        catch (IOException e)
        {
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }

        // アセットバンドル削除
        try
        {
            string sFilePath = GameManager.st_sDocumentFolder + "/Game/" + sTitle;

            if (Directory.Exists(sFilePath))
            {
                Debug.Log("Delete " + sFilePath, Debug.PrintLevel.all);
                Directory.Delete(sFilePath, true);
            }
        }
        catch (IOException e)
        {
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }

        // Patch削除
        try
        {
            string sFilePath = GameManager.st_sDocumentFolder + "/Temp/Patch-" + sTitle;

            if (Directory.Exists(sFilePath))
            {
                Debug.Log("Delete " + sFilePath, Debug.PrintLevel.all);
                Directory.Delete(sFilePath, true);
            }

        }
        catch (IOException e)
        {
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
    }


    /// <summary>
    // Documentフォルダ直下にあるアセットバンドルを全て削除するメソッド
    /// </summary>
    /// <param name="sShouldDeleteName"> アセットバンドル以外を削除しないようリストで管理</param>
    public void DeleteAllAssetBundle(List<string> sShouldDeleteName = null)
    {
        Debug.Log("DeleteAllAssetBundle", Debug.PrintLevel.all);
        FileInfo FI;
        string[] dirs = null, files = null;
        string sDirrectoryName = string.Empty, sFileName = string.Empty;
        string sFilePath = GameManager.st_sDocumentFolder + "/Game";
        string sPath = string.Empty;
        sFilePath = GameManager.st_sDocumentFolder + "/Game";
        Debug.Log("sFilePath: " + sFilePath, Debug.PrintLevel.all);
        if (Directory.Exists(sFilePath))
        {
            dirs = Directory.GetDirectories(sFilePath);
            foreach (string dir in dirs)
            {
                FI = new FileInfo(dir);
                sDirrectoryName = FI.Name.ToString().Trim();
                // A null list selects every subfolder; otherwise the trimmed folder name must
                // equal an entry exactly.
                if (sShouldDeleteName == null || sShouldDeleteName.Contains(sDirrectoryName))
                {
                    Debug.Log("Delete: " + sFilePath + "/" + sDirrectoryName, Debug.PrintLevel.all);
                    // Only files directly in the subfolder are deleted; nested folders and the
                    // subfolder itself remain.
                    files = Directory.GetFiles(sFilePath + "/" + sDirrectoryName);
                    foreach (string file in files)
                    {
                        FI = new FileInfo(file);
                        sFileName = FI.Name.ToString().Trim();
                        Debug.Log("Delete: " + sFilePath + "/" + sDirrectoryName + "/" + sFileName, Debug.PrintLevel.all);
                        try
                        {
                            File.Delete(sFilePath + "/" + sDirrectoryName + "/" + sFileName);
                        }
                        catch (IOException e)
                        {
                            // The failure goes to the console rather than the Unity log, and the
                            // loop continues with the next file.
                            Console.WriteLine(e.Message);
                        }
                    }
                }
            }
        }
        // The same pass runs over Temp; a patch folder matches only by its full name, such as
        // Patch-A.
        sFilePath = GameManager.st_sDocumentFolder + "/Temp";
        Debug.Log("sFilePath: " + sFilePath, Debug.PrintLevel.all);
        if (Directory.Exists(sFilePath))
        {
            dirs = Directory.GetDirectories(sFilePath);
            foreach (string dir in dirs)
            {
                FI = new FileInfo(dir);
                sDirrectoryName = FI.Name.ToString().Trim();
                if (sShouldDeleteName == null || sShouldDeleteName.Contains(sDirrectoryName))
                {
                    Debug.Log("Delete: " + sFilePath + "/" + sDirrectoryName, Debug.PrintLevel.all);
                    files = Directory.GetFiles(sFilePath + "/" + sDirrectoryName);
                    foreach (string file in files)
                    {
                        FI = new FileInfo(file);
                        sFileName = FI.Name.ToString().Trim();
                        Debug.Log("Delete: " + sFilePath + "/" + sDirrectoryName + "/" + sFileName, Debug.PrintLevel.all);
                        try
                        {
                            File.Delete(sFilePath + "/" + sDirrectoryName + "/" + sFileName);
                        }
                        catch (IOException e)
                        {
                            Console.WriteLine(e.Message);
                        }
                    }
                }
            }
        }
    }


    public override void Initialize()
    {
        if (MonoSingleton<ResourceManager>.Instance != null)
        {
            string[] arrTitle = MonoSingleton<ResourceManager>.Instance.GetTitleArray();
            if (arrTitle != null)
            {
                // Set before the loop, so Initialize is not retried even if no title has a marker.
                m_bInit = true;
                for (int i = 0; i < arrTitle.Length; i++)
                {
                    string sTitle = arrTitle[i];
                    // A missing key yields an empty string, which is skipped.
                    string sContent = PlayerPrefs.GetString(sTitle);
                    if (string.IsNullOrEmpty(sContent) == false)
                    {
                        Debug.Log("sTitle: " + sTitle + ", sContent: " + sContent, Debug.PrintLevel.all);
                        m_removeDataDic.Add(sTitle, sContent);
                    }
                }
            }
        }
    }
}
