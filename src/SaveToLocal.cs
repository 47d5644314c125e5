/*
 * Copies two bundled TextAssets into a Setting folder under the game's document folder on the
 * first Update. Files already on the device are left as they are. LocalFileMagr supplies that
 * folder path and writes raw bytes, creating the folder when needed.
 */
using UnityEngine;
using System.IO;
////////////////////////////////////

public class LocalFileMagr {

	public const string con_sSettingFolder	= "Setting";
	
	/// <summary>
	/// Rebuilt on every read from GameManager.st_sDocumentFolder.
	/// </summary>
	static public string SettingFolderPath {
		get{
			return ( GameManager.st_sDocumentFolder + "/" + con_sSettingFolder );
		}
	}
	
	public const string con_sFlagSC		= "flag.sc";
	public const string con_sWebSiteSC	= "website.sc";

	/// <summary>
	/// Returns false for an empty folder or file name, or for null or empty content, without
	/// writing anything. FileMode.Create replaces any existing file at the path.
	/// </summary>
	static public bool SaveFileToDevice( byte[] content , string sFolder , string sFileName ) {
		Debug.Log( "SaveFileToDevice( " +sFolder + ", " + sFileName + " )" );
		
		if ( string.IsNullOrEmpty( sFolder ) || string.IsNullOrEmpty( sFileName ) ) {
			Debug.LogError( "sFolder: " + sFolder + ", sFileName: " + sFileName );
			return false;
		}

		if ( !Directory.Exists( sFolder ) ) {
			Directory.CreateDirectory( sFolder );
		}
		
		string fileName = sFolder + "/" + sFileName;
		
		if (content != null && content.Length > 0) {
			FileStream createFile = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			createFile.Write( content, 0, content.Length );
			
			createFile.Close();

			return true;
		} else {
			Debug.Log( "Save Fail sFileName: " + sFileName );
			return false;
		}
	}
}

////////////////////////////////////

public class SaveToLocal : MonoBehaviour {
	public TextAsset m_AppFlagData;
	public TextAsset m_AppWebsiteData;

	bool m_bIsInit = false;
	
	// Update is called once per frame
	void Update () {
		// The flag makes the copy run only on the first frame.
		if ( !m_bIsInit ) {
			m_bIsInit	= true;
			
			SaveDataToLocalFromRef( m_AppFlagData	, LocalFileMagr.SettingFolderPath , LocalFileMagr.con_sFlagSC );
			SaveDataToLocalFromRef( m_AppWebsiteData, LocalFileMagr.SettingFolderPath , LocalFileMagr.con_sWebSiteSC );
		}
	}

	public void SaveDataToLocalFromRef( TextAsset assetData , string sLocalPath , string sFilename ) {
		if ( assetData == null || string.IsNullOrEmpty( sLocalPath ) || string.IsNullOrEmpty( sFilename ) ) {
			Debug.LogError( "assetData: may null, sLocalPath: " + sLocalPath + ", sFilename: " + sFilename  );
			return ;
		}
		
		string assetPath	= sLocalPath + "/" + sFilename;
		// An existing file is never replaced, so a newer bundled asset does not overwrite a copy
		// already on the device.
		if ( !File.Exists( assetPath ) ) {
			
			LocalFileMagr.SaveFileToDevice( assetData.bytes , sLocalPath , sFilename );
			Debug.Log("SaveFlagDataToLocal: " + sFilename + " to " + sLocalPath );
		} else {
			Debug.Log("SaveFlagDataToLocal Exist: " + assetPath );
		}
	}
}
