using UnityEngine;
using System.Collections;
using System.IO;

public class FileUpDownloadSample : MonoBehaviour {

	public string uploadURL = "http://127.0.0.1:8080/web_upload";
	public string downloadURL = "http://127.0.0.1:8080/web_download";

	public string _fileName = "test";

	void OnGUI () {

		if(GUI.Button (new Rect(10, 10, 150, 50), "Upload a Picture"))
		{
			int width = Screen.width;
			int height = Screen.height;
			Texture2D tex = new Texture2D(width,height,TextureFormat.RGB24,false);
		
			tex.ReadPixels(new Rect(0,0,width,height),0,0);
			tex.Apply();
			byte[] bytes = tex.EncodeToPNG();
			
			// Destroy  object 
			UnityEngine.Object.Destroy(tex);

			// Downloads use the latest name.
			_fileName = Path.GetFileNameWithoutExtension(_fileName) + ".png";
			StartCoroutine(HTTPUploadFile(bytes));

		}

		if(GUI.Button (new Rect(10, 60, 150, 50), "Upload a TextAsset"))
		{

			TextAsset  t = Resources.Load("Data") as TextAsset;
			Debug.Log(t.text, Debug.PrintLevel.all);

			byte[] bytes = t.bytes;
			// Example: the default "test" becomes "test.txt"; a later picture upload turns
			// "test.txt" into "test.png".
			_fileName = Path.GetFileNameWithoutExtension(_fileName) + ".txt";
			StartCoroutine(HTTPUploadFile(bytes));
		}
	
		if(GUI.Button (new Rect(10, 110, 150, 50), "Download a File"))
		{

			StartCoroutine(HTTPDownloadFile());
		}
	}

	IEnumerator HTTPUploadFile(byte[] uBytes)
	{
		byte[] bytes = uBytes;
		
		WWWForm form = new WWWForm();
		form.AddBinaryData("myFile", bytes, _fileName);
		
		WWW w = new WWW(uploadURL, form);
		yield return w;
		
		if (w.error != null) {
			Debug.Log(w.error, Debug.PrintLevel.all);
		} else {
			Debug.Log(w.text, Debug.PrintLevel.all);
		}
	}


	IEnumerator HTTPDownloadFile()
	{
		WWWForm form = new WWWForm();
		form.AddField("myFile", _fileName);
		
		WWW w = new WWW(downloadURL, form);
		yield return w;
		
		if (w.error != null) {
			Debug.Log(w.error, Debug.PrintLevel.all);
		} else {
			//get WWW class bytes data, send to download
			Debug.Log (w.text, Debug.PrintLevel.all);
			
			byte[] bytes = w.bytes;

			try
			{
				// Android saves under persistentDataPath. Other platforms save to a download
				// folder under dataPath, and WriteAllBytes needs that folder to exist; if it is
				// missing, the IOException is caught and printed.
				if (Application.platform == RuntimePlatform.Android)
				{
					File.WriteAllBytes(Application.persistentDataPath + "/" + _fileName, bytes);
				}
				else
				{
					File.WriteAllBytes(Application.dataPath + "/download/" + _fileName, bytes);
				}
			}
			catch (IOException e)
			{
				print (e);
			}
		}
	}
}
