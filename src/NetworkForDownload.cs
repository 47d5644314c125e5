using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads a file (a profile picture, a news or coupon image) into a folder on the device.
/// </summary>
public class NetworkForDownload : MonoBehaviour
{
    /// <summary>
    /// Gets the URL and saves it as sFolder/sFileName (the folder is made when missing). A failed
    /// or empty download leaves any old file in place.
    /// </summary>
    public static IEnumerator FileDownload(string sURL, string sFolder, string sFileName)
    {
        if (string.IsNullOrEmpty(sURL) || string.IsNullOrEmpty(sFolder) || string.IsNullOrEmpty(sFileName))
        {
            Debug.LogError("NetworkForDownload.FileDownload: url, folder and file name are needed");
            yield break;
        }

        WWW www = new WWW(sURL);
        yield return www;

        if (!string.IsNullOrEmpty(www.error) || www.bytes == null || www.bytes.Length == 0)
        {
            Debug.LogError("NetworkForDownload.FileDownload " + sURL + " failed: " + www.error);
            yield break;
        }

        try
        {
            Directory.CreateDirectory(sFolder);
            File.WriteAllBytes(Path.Combine(sFolder, sFileName), www.bytes);
        }
        catch (IOException e)
        {
            Debug.LogError("NetworkForDownload.FileDownload save " + sFileName + " failed: " + e.Message);
        }
    }
}
