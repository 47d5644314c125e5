/*
 * Downloads and installs asset bundle patches for one title, then loads bundles and scenes from
 * the installed folder. StartPatch runs PatchMain, which alternates Check and Download while the
 * status is CHECK or DOWNLOAD. Check posts a form to RemoteHost and parses the JSON reply;
 * Download fetches each listed file into a staging folder and verifies its size and MD5. A REPLACE
 * status then runs Patch, which rebuilds split files, carries over old installed files and swaps
 * the staging folder into place. All steps share _nPatchStatus, _Result and the size counters, and
 * report through OnPatchEvent; Initialize must run after Title is set and before any other call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using UnityEngine;
using UnityEngine.SceneManagement;

using MiniJSON;

/// <summary>
/// Each instance keeps its saved version, PlayerPrefs keys and folders apart from other instances
/// only through Title, so instances that run side by side need distinct Titles.
/// </summary>
public class NetPatch : MonoBehaviour
{
    // ========================================================================== //
    //
    public delegate AsyncOperation LoadSceneAsyncMethod(string strScene);
    public delegate void LoadSceneMethod(string strScene);
    /// <summary>
    /// Receives the event type, the group and optional data: 1 carries the float progress during
    /// downloads, 2 follows a successful replace, 3 follows any error, and 4 is sent when a check
    /// or query ends without replacing.
    /// </summary>
    public delegate void PatchEventMethod(int nType, int nGroup, object Args = null);

    /// <summary>
    /// The normal flow is CHECK, DOWNLOAD, CHECK, then REPLACE and SUCCESS; READY replaces REPLACE
    /// when AutoReplace is off, and QUERY is used only by the single-bundle Download overload.
    /// IsProgress counts NONE and READY as still in progress.
    /// </summary>
    public enum PatchStatus { NONE = -1, IDLE = 0, CHECK, DOWNLOAD, READY, REPLACE, SUCCESS, ERROR, QUERY }

    /// <summary>
    /// Prefix that lets WWW read bundles from local disk in the async load paths.
    /// </summary>
    public const string IO_PROTOCOL = "file:///";

    /// <summary>
    /// Prefixes both the PlayerPrefs keys and the staging folder name, e.g. "Patch-Demo".
    /// </summary>
    private const string NET_PATCH_TAG = "Patch-";


    // ========================================================================== //
    //
    public static bool AutoInitialize = true;
    public static bool AutoStart;

    // ========================================================================== //
    //
    public string Title;
    /// <summary>
    /// Sent as "projid". Load overwrites the inspector value during Initialize, either with the
    /// saved string or with "1.0.0" when nothing is saved.
    /// </summary>
    public string Version = "1.0.0";

    /// <summary>
    /// Prefixes the serial sent as "verssn", and the server's "verssn" must start with it, or
    /// CheckFormat yields -1 and the download fails.
    /// </summary>
    public string PatchCode;
    public string RemoteHost;
    /// <summary>
    /// Both folder fields must end with a path separator, because names are appended to them by
    /// plain string concatenation.
    /// </summary>
    public string PatchDirectory;
    public string GameDirectory;
    public string FileURI = IO_PROTOCOL;
    /// <summary>
    /// Appended to bundle names to form file names, and used by Find to match entries in the server
    /// list.
    /// </summary>
    public string Extension = "scene";
    public string SceneBundle;
    /// <summary>
    /// Sent with every patch event.
    /// </summary>
    public int Group = -1;

    /// <summary>
    /// If any of these bundles is missing from the installed folder, StartPatch resets the saved
    /// version before checking.
    /// </summary>
    public List<string> AllBundles = new List<string>();

    /// <summary>
    /// Buffer size for Combine's chunked reads. It also sets how many reads each part takes.
    /// </summary>
    public int MaxCombineSize = 500000;
    /// <summary>
    /// Combine XORs every byte of the split parts with this value while joining them.
    /// </summary>
    public byte HashCode = 0x6A;

    /// <summary>
    /// When off, a check that finds a new serial stops at IDLE and sends event 4 instead of
    /// downloading.
    /// </summary>
    public bool AutoDownload = true;
    public bool AutoReplace = true;

    public PatchStatus Status
    {
        get { return _nPatchStatus; }
    }

    public int SerialNo
    {
        get { return _nSerialNo; }
    }

    /// <summary>
    /// These fields are sent in the check form. Empty values become empty strings, and a missing
    /// MacAddress becomes the all-zero form.
    /// </summary>
    public string MacAddress;
    public string NetworkProvider;
    public string DeviceType;
    public string DeviceOs;

    /// <summary>
    /// Default to SceneManager. Set them to null to load the bundle without loading a scene.
    /// </summary>
    public LoadSceneMethod LoadScene = SceneManager.LoadScene;
    public LoadSceneAsyncMethod LoadSceneAsync = SceneManager.LoadSceneAsync;

    public PatchEventMethod OnPatchEvent;


    // ========================================================================== //
    //
    private string KEY_PREFIX;

    private PatchStatus _nPatchStatus = PatchStatus.NONE;

    /// <summary>
    /// _nSerialNo is the installed serial, kept in PlayerPrefs. _nNewSerialNo is the newest serial
    /// the server reported, and -1 means none is known yet.
    /// </summary>
    private int _nSerialNo;
    private int _nNewSerialNo = -1;

    /// <summary>
    /// Total bytes announced by the server, bytes of finished or skipped files, and the size of the
    /// file in flight. GetProgress combines all three.
    /// </summary>
    private int _nTotalSize;
    private int _nCurrentSize;
    private int _nTargetSize;

    /// <summary>
    /// Staging folder (PatchDirectory + "Patch-" + Title + "/") and installed folder (GameDirectory
    /// + Title + "/"), both derived in Initialize.
    /// </summary>
    private string _strPatchDirectory;
    private string _strGameDirectory;

    /// <summary>
    /// The last parsed server reply. Download reads its "data" object, so Download only works after
    /// a Check that parsed a reply.
    /// </summary>
    private IDictionary _Result;
    private WWW _Download;

    private float _fLastUpdate;


    // ========================================================================== //
    //
    private void Awake()
    {
        if (AutoInitialize)
            Initialize();
    }

    private void Start()
    {
        _fLastUpdate = Time.time;

        if( AutoStart && IsValidParam() )
            StartPatch();
    }

    private void Update()
    {
        // Throttles progress events to at most one every 0.1 s of game time; at 60 fps that is
        // roughly every sixth frame.
        if (Time.time - _fLastUpdate >= 0.1f)
        {
            _fLastUpdate = Time.time;

            if (_nPatchStatus == PatchStatus.DOWNLOAD)
                SendPatchMessage(1, Group, GetProgress());
        }
    }


    // ========================================================================== //
    //
    public void Initialize()
    {
        // Title 에 따라 PlayerPrefs KEY 가 달라지기 때문에 Title 이 설정된 후에 불려야 합니다.
        KEY_PREFIX = NET_PATCH_TAG + Title + "-";

        // 여기서 폴더 경로는 2 가지 용도 입니다.
        // 1. 다운로드 파일 임시 저장 폴더
        // 2. 기존 Scene 데이터 교체를 지원하지 않는 플랫폼에서 테스트 용도로 사용
        if (string.IsNullOrEmpty(PatchDirectory))
            PatchDirectory = Application.persistentDataPath + @"/Temp/";

        // 폴더가 없으면 전체 경로를 생성합니다.
        if (Directory.Exists(PatchDirectory) == false)
            Directory.CreateDirectory(PatchDirectory);

        // With Title "Demo" and the default folder this gives ".../Temp/Patch-Demo/". Initialize
        // does not create it; CheckDirectory does so before each check.
        _strPatchDirectory = PatchDirectory + NET_PATCH_TAG + Title + @"/";

        if (string.IsNullOrEmpty(GameDirectory))
            GameDirectory = Application.persistentDataPath + @"/Game/";

        // 폴더가 없으면 생성합니다.
        if (Directory.Exists(GameDirectory) == false)
            Directory.CreateDirectory(GameDirectory);

        // For example ".../Game/Demo/", the folder that every bundle load and existence check
        // reads from.
        _strGameDirectory = GameDirectory + Title + @"/";

        // 초기화 합니다.
        Reset(false);
    }

    /// <summary>
    /// Loads the bundle from the installed folder and instantiates its mainAsset. It returns null
    /// when the file is missing, the bundle fails to load or the asset is not a GameObject.
    /// </summary>
    public GameObject CreateGameObject(string strName)
    {
        if (IsBundleExist(strName) == false)
            return null;

        AssetBundle bundle = AssetBundle.LoadFromFile(_strGameDirectory + strName + "." + Extension);

        if (bundle == null)
            return null;

        GameObject GameObj = Instantiate(bundle.mainAsset) as GameObject;

        // Unload(false) frees the bundle but keeps the assets already loaded, so the new instance
        // stays intact.
        bundle.Unload(false);

        return GameObj;
    }

    public void StartPatch()
    {
        Debug.Log("!!! " + Title + " !!!!!!!StartPatch!!!!!!");
        // A missing required bundle resets the version to "1.0.0" and serial 0 before the request,
        // so the check starts from the base serial instead of the saved one.
        Reset(IsAllBundlesExist() == false);

        StartCoroutine(PatchMain());
    }

    public void StopPatch()
    {
        // Stops every coroutine on this component, including async bundle and scene loads, not
        // only the patch. Reset then reloads the saved serial, so an interrupted patch never
        // changes the installed version.
        StopAllCoroutines();
        Reset();
    }

    /// <summary>
    /// The in-flight file contributes its share by WWW progress. Example: total 1000, finished 400,
    /// and a 200-byte file at 0.5 gives (400 + 100) / 1000 = 0.5.
    /// </summary>
    public float GetProgress()
    {
        if (_nPatchStatus != PatchStatus.DOWNLOAD)
            return 0.0f;

        if (_nTotalSize <= 0)
            return 1.0f;

        float fCurrentSize = _nCurrentSize;

        if (_Download != null)
            fCurrentSize += _nTargetSize * _Download.progress;

        return fCurrentSize / _nTotalSize;
    }

    public void Reset(bool bResetVersion = false)
    {
        if (bResetVersion)
            ResetVersion();

        // Re-reads the saved values, discarding any Version or serial set in memory but not saved.
        Load();

        _nPatchStatus = PatchStatus.IDLE;

        _nNewSerialNo = -1;

        _nTotalSize = 0;
        _nCurrentSize = 0;
        _nTargetSize = 0;

        _Result = null;
        _Download = null;
    }

    public void ResetVersion()
    {
        Version = "1.0.0";
        _nSerialNo = 0;

        // Persists immediately, so a reset survives a restart even if no patch follows.
        Save();
    }

    public void RemoveVersion()
    {
        // Only the saved keys go; the in-memory values stay until the next Load, which then writes
        // "1.0.0" and 0.
        PlayerPrefs.DeleteKey(KEY_PREFIX + "Version");
        PlayerPrefs.DeleteKey(KEY_PREFIX + "SerialNo");
    }

    public bool IsProgress()
    {
        return (_nPatchStatus != PatchStatus.IDLE && _nPatchStatus != PatchStatus.SUCCESS && _nPatchStatus != PatchStatus.ERROR);
    }

    public bool IsLatest()
    {
        // False until a check reports a serial. After Patch it is true, because the installed
        // serial is set to the new one; Reset makes it false again.
        return (_nSerialNo == _nNewSerialNo);
    }

    public bool IsContainBundle(string strBundle)
    {
        if (string.IsNullOrEmpty(strBundle))
            return false;

        return AllBundles.Contains(strBundle);
    }

    public bool IsBundleExist(string strBundle)
    {
        if (string.IsNullOrEmpty(strBundle))
            return false;

        return File.Exists(_strGameDirectory + strBundle + "." + Extension);
    }

    public bool IsAllBundlesExist()
    {
        // An empty AllBundles list counts as all present.
        foreach (string strBundle in AllBundles)
        {
            if (IsBundleExist(strBundle) == false)
                return false;
        }

        return true;
    }

    //@note: 이 함수는 제작 테스트 용도나 기타 목적으로 Bundle 하나만 즉시 로드해야 할 때 호출합니다.
    public bool LoadBundle(string strBundle, bool bAsync = false)
    {
        if (IsBundleExist(strBundle) == false)
            return false;

        if (bAsync)
        {
            StartCoroutine(LoadBundleAsync(strBundle));

            return true;
        }

        AssetBundle bundle = AssetBundle.LoadFromFile(_strGameDirectory + strBundle + "." + Extension);

        if (bundle == null)
            return false;

        bundle.LoadAllAssets();

        return true;
    }

    public IEnumerator LoadBundleAsync(string strBundle)
    {
        if (IsBundleExist(strBundle) == false)
            yield break;

        // WWW needs a URI, so FileURI is prefixed to the local path.
        WWW www = new WWW(FileURI + _strGameDirectory + strBundle + "." + Extension);

        yield return www;

        if (string.IsNullOrEmpty(www.error) == false)
        {
            Debug.Log(www.error);
            yield break;
        }

        AssetBundle bundle = www.assetBundle;

        if (bundle == null)
            yield break;

        bundle.LoadAllAssets();

        yield return bundle;
    }

    // 이 함수는 Bundle 에서 Scene 을 로드할 때 사용합니다.
    public bool LoadSceneBundle(bool bAsync = false)
    {
        return LoadSceneBundle(SceneBundle, bAsync);
    }

    public bool LoadSceneBundle(string strBundle, bool bAsync = false)
    {
        if (IsBundleExist(strBundle) == false)
            return false;

        if (bAsync)
        {
            StartCoroutine(LoadSceneBundleAsync(strBundle));

            return true;
        }

        AssetBundle bundle = AssetBundle.LoadFromFile(_strGameDirectory + strBundle + "." + Extension);

        if (bundle == null)
        {
            Debug.LogWarning("bundle == null >> delete:" + Title);

            List<string> errorPatchFile = new List<string>();
            errorPatchFile.Add(Title);
            errorPatchFile.Add(NET_PATCH_TAG + Title);
            // A broken bundle makes this code pass the installed and staging folder names to
            // AssetDeleter. It then picks one of three GameManager calls by tournament flag and
            // game state, and returns false.
            MonoSingleton<AssetDeleter>.Instance.DeleteAllAssetBundle(errorPatchFile);
            
            if(GameData.Instance.IsTournament)
            {
                GameManager.Instance.LoadPassSceneToTournament();
            }
            else if(GameManager.Instance.Status == GameManager.State.TicketGame)
            {
                GameManager.Instance.LoadPassSceneToTicketCenter();
            }
            else
            {
                GameManager.Instance.LoadPassSceneToLobby();
            }
            
            return false;
        }

        bundle.LoadAllAssets();

        if (LoadScene != null)
        {
            // The handler is declared first so the lambda can remove itself. The bundle stays
            // loaded until the next scene finishes loading, because LoadScene does not complete
            // within this call.
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> onLoaded = null;
            onLoaded = (scene, mode) => { SceneManager.sceneLoaded -= onLoaded; bundle.Unload(false); };
            SceneManager.sceneLoaded += onLoaded;
            LoadScene(strBundle);
        }
        else
            bundle.Unload(false);
        
        return true;
    }

    public IEnumerator LoadSceneBundleAsync()
    {
        return LoadSceneBundleAsync(SceneBundle);
    }

    public IEnumerator LoadSceneBundleAsync(string strSceneBundle)
    {
        if (IsBundleExist(strSceneBundle) == false)
            yield break;

        WWW www = new WWW(FileURI + _strGameDirectory + strSceneBundle + "." + Extension);

        yield return www;

        if (string.IsNullOrEmpty(www.error) == false)
        {
            Debug.Log(www.error);
            yield break;
        }

        AssetBundle bundle = www.assetBundle;

        if (bundle == null)
        {
            Debug.LogWarning("bundle == null >> delete:" + Title);
            
            List<string> errorPatchFile = new List<string>();
            errorPatchFile.Add(Title);
            errorPatchFile.Add(NET_PATCH_TAG + Title);
            // Same recovery as the synchronous path: delete the title's folders and leave through
            // GameManager.
            MonoSingleton<AssetDeleter>.Instance.DeleteAllAssetBundle(errorPatchFile);
            
            if(GameData.Instance.IsTournament)
            {
                GameManager.Instance.LoadPassSceneToTournament();
            }
            else if(GameManager.Instance.Status == GameManager.State.TicketGame)
            {
                GameManager.Instance.LoadPassSceneToTicketCenter();
            }
            else
            {
                GameManager.Instance.LoadPassSceneToLobby();
            }
            yield break;
        }

        bundle.LoadAllAssets();

        yield return bundle;

        if (LoadSceneAsync != null)
        {
            AsyncOperation async = LoadSceneAsync(strSceneBundle);

            // Waits for the scene load to finish before unloading the bundle it reads from.
            yield return async;
        }

        bundle.Unload(false);
    }


    // ========================================================================== //
    //
    private IEnumerator PatchMain()
    {
        _nPatchStatus = PatchStatus.CHECK;

        // Each Download returns the status to CHECK, so the loop repeats until a reply settles on
        // REPLACE, READY, IDLE or ERROR. This lets several consecutive serials be fetched in one
        // run.
        while (_nPatchStatus == PatchStatus.CHECK || _nPatchStatus == PatchStatus.DOWNLOAD)
        {
            if (_nPatchStatus == PatchStatus.CHECK)
            {
                // Recreates the staging folder, which an earlier Patch moved away.
                CheckDirectory();

                yield return StartCoroutine(Check()); ;
            }

            if (_nPatchStatus == PatchStatus.DOWNLOAD)
            {
                yield return StartCoroutine(Download()); ;
            }
        }

        if (_nPatchStatus == PatchStatus.REPLACE)
        {
            yield return StartCoroutine(Patch()); ;
        }
    }

    private IEnumerator Check()
    {
        _nPatchStatus = PatchStatus.CHECK;

        if (IsValidParam() == false)
        {
            SetErrorStatus();
            yield break;
        }
        _Result = null;

        // The first request sends the installed serial. Later requests send the serial just
        // downloaded, so the server can report whether more remain.
        int nSerialNo = (_nNewSerialNo < 0) ? _nSerialNo : _nNewSerialNo;

        WWWForm wForm = new WWWForm();
        wForm.AddField("phcode", PatchCode);
        wForm.AddField("projid", Version);
        // Serial formatted to four digits after PatchCode, e.g. PatchCode "AB" and serial 12 give
        // "AB0012".
        wForm.AddField("verssn", PatchCode + nSerialNo.ToString("D4"));
        wForm.AddField("cltmac", !string.IsNullOrEmpty(MacAddress) ? MacAddress : "00-00-00-00-00-00");
        wForm.AddField("netwtp", 1);
        wForm.AddField("repstm", string.Empty);
        wForm.AddField("pakper", string.Empty);
        wForm.AddField("moblco", !string.IsNullOrEmpty(NetworkProvider) ? NetworkProvider : string.Empty);
        wForm.AddField("mobhvr", !string.IsNullOrEmpty(DeviceType) ? DeviceType : string.Empty);
        wForm.AddField("mobsvr", !string.IsNullOrEmpty(DeviceOs) ? DeviceOs : string.Empty);

        WWW www = new WWW(RemoteHost, wForm);

        yield return www;

        if (string.IsNullOrEmpty(www.error) == false)
        {
            Debug.Log(www.error);
            SetErrorStatus();
            yield break;
        }

        // If StopPatch or another run changed the status while the request was pending, this check
        // leaves without touching it.
        if (_nPatchStatus != PatchStatus.CHECK)
            yield break;

        object ObjResult = Json.Deserialize(www.text);

        if ((ObjResult is IDictionary) == false)
        {
            SetErrorStatus();
            yield break;
        }

        _Result = ObjResult as IDictionary;

        string strCode = Convert.ToString(_Result["code"]);

        if (strCode == "I0007")
        {
            IDictionary ResultData = _Result["data"] as IDictionary;

            // CheckFormat strips PatchCode and parses the rest. A mismatched prefix gives -1,
            // which Download then treats as an error.
            _nNewSerialNo = CheckFormat(Convert.ToString(ResultData["verssn"]));

            Debug.Log(_nNewSerialNo);
            _nPatchStatus = AutoDownload ? PatchStatus.DOWNLOAD : PatchStatus.IDLE;

            if( _nPatchStatus == PatchStatus.IDLE )
                SendPatchMessage(4, Group);

            yield break;
        }

        if (strCode == "I0008")
        {
            PatchStatus st = PatchStatus.IDLE;

            // Replace only when the reported serial is ahead of the installed one. An "I0008"
            // reply on the first request, with no new serial yet, ends in IDLE.
            if (_nSerialNo < _nNewSerialNo)
                st = AutoReplace ? PatchStatus.REPLACE : PatchStatus.READY;

            // Event 4 fires for IDLE and READY, before the status changes, so handlers still see
            // CHECK.
            if ( st != PatchStatus.REPLACE )
                SendPatchMessage(4, Group);

            _nPatchStatus = st;

            yield break;
        }

        // Any code other than the two handled ones is an error.
        SetErrorStatus();
    }

    private IEnumerator Download()
    {
        _nPatchStatus = PatchStatus.DOWNLOAD;

        Debug.Log(_nPatchStatus);

        if (_Result == null)
        {
            SetErrorStatus();
            yield break;
        }

        IDictionary ResultData = _Result["data"] as IDictionary;

        if (_nNewSerialNo < 0)
        {
            SetErrorStatus();
            yield break;
        }

        _nTotalSize = Convert.ToInt32(ResultData["totsiz"]);

        Debug.Log(Convert.ToInt32(ResultData["flenum"]));

        // Snapshot of the staging folder taken before the loop. Duplicate names inside one list
        // are handled by IsPassFile, not by this array.
        string[] AllFiles = Directory.GetFiles(_strPatchDirectory);

        IList ObjList = ResultData["list"] as IList;

        for (int i = 0; i < ObjList.Count; i++)
        {
            IDictionary ObjItem = ObjList[i] as IDictionary;

            string strFile = _strPatchDirectory + Convert.ToString(ObjItem["flenam"]);

            // Rejects list names that resolve outside the staging folder, e.g. "../x.scene" or an
            // absolute path.
            if (IsInsideDirectory(strFile, _strPatchDirectory) == false)
            {
                Debug.Log("[Download] Invalid: " + strFile);
                SetErrorStatus();
                yield break;
            }

            _nTargetSize = Convert.ToInt32(ObjItem["flesiz"]);

            // Skipped entries and reused files still add their size, so progress can reach the
            // total.
            if (IsPassFile(i))
            {
                Debug.Log("[Download] Pass: " + strFile);

                _nCurrentSize += _nTargetSize;
                _nTargetSize = 0;

                continue;
            }

            // An existing staged file with matching size and MD5 is kept, so a rerun after an
            // error or stop only fetches what is missing.
            if (Array.Exists(AllFiles, arg => arg == strFile) && IsSameFile(strFile, Convert.ToInt32(ObjItem["flesiz"]), Convert.ToString(ObjItem["flemd5"])))
            {
                Debug.Log("[Download] Same: " + strFile);

                _nCurrentSize += _nTargetSize;
                _nTargetSize = 0;

                continue;
            }

            _Download = new WWW(Convert.ToString(ObjItem["fleurl"]));
            _Download.threadPriority = ThreadPriority.Low;

            yield return _Download;

            // The status changed during the fetch, e.g. by StopPatch, so this run gives up without
            // writing.
            if (_nPatchStatus != PatchStatus.DOWNLOAD)
            {
                _Download = null;
                
                yield break;
            }

            if (string.IsNullOrEmpty(_Download.error) == false)
            {
                Debug.Log(_Download.error);
                SetErrorStatus();
                yield break;
            }

            // FileMode.Create overwrites any stale copy with the same name.
            FileStream file = new FileStream(strFile, FileMode.Create, FileAccess.Write);
            file.Write(_Download.bytes, 0, _Download.bytes.Length);
            file.Close();

            // Verifies the written file against the list. A mismatch stops with ERROR, and on the
            // next run the same check fails again, so the file is fetched anew.
            if (File.Exists(strFile) == false || IsSameFile(strFile, Convert.ToInt32(ObjItem["flesiz"]), Convert.ToString(ObjItem["flemd5"])) == false)
            {
                Debug.Log("[Download] Error: " + strFile);
                SetErrorStatus();
                yield break;
            }

            _nCurrentSize += _nTargetSize;
            _nTargetSize = 0;

            _Download = null;
        }

        // Returns to CHECK so PatchMain asks the server again with the new serial.
        _nPatchStatus = PatchStatus.CHECK;
    }

    private IEnumerator Patch()
    {
        _nPatchStatus = PatchStatus.REPLACE;

        Debug.Log(_nPatchStatus);

        // Order matters. Split parts are joined first, then installed files absent from staging
        // are copied in, so the staged folder holds a complete set before it replaces the
        // installed one.
        CombineFiles();

        // With bReplace false, files already in staging are never overwritten by older installed
        // copies.
        SyncDirectory(_strGameDirectory, _strPatchDirectory);

        string strNewBundleDirectory = GameDirectory + NET_PATCH_TAG + Title + @"/";

        // Moves staging beside the installed folder first, so the final rename happens inside
        // GameDirectory. When both base folders are the same, staging already sits at that path.
        if ((PatchDirectory != GameDirectory) && Directory.Exists(_strPatchDirectory))
            Directory.Move(_strPatchDirectory, strNewBundleDirectory);

        if (Directory.Exists(strNewBundleDirectory))
        {
            // The old installed folder is deleted before the rename, because Directory.Move fails
            // when the target exists.
            if (Directory.Exists(_strGameDirectory))
                Directory.Delete(_strGameDirectory, true);

            Directory.Move(strNewBundleDirectory, _strGameDirectory);

            // The serial is saved only after the swap, so a failure before this point leaves the
            // old serial.
            _nSerialNo = _nNewSerialNo;

            Save();
        }

        _nPatchStatus = PatchStatus.SUCCESS;

        SendPatchMessage(2, Group);
        yield break;
    }

    /// <summary>
    /// 경로가 지정한 폴더 안에 있는지 확인
    /// </summary>
    private bool IsInsideDirectory(string strPath, string strDirectory)
    {
        string strBase = Path.GetFullPath(strDirectory);

        // The trailing separator keeps "/a/Patch-X" from accepting "/a/Patch-XY/f". The length
        // test rejects the folder itself.
        if (strBase.EndsWith(Path.DirectorySeparatorChar.ToString()) == false && strBase.EndsWith(Path.AltDirectorySeparatorChar.ToString()) == false)
            strBase += Path.DirectorySeparatorChar;

        string strFull = Path.GetFullPath(strPath);

        return strFull.Length > strBase.Length && strFull.StartsWith(strBase, StringComparison.Ordinal);
    }

    /// <summary>
    /// 해당 파일을 건너뜀 여부 판단
    /// </summary> 
    private bool IsPassFile(int nIndex)
    {
        if (_Result == null)
            return true;

        IDictionary ResultData = _Result["data"] as IDictionary;

        if (ResultData == null)
            return true;

        IList ObjList = ResultData["list"] as IList;

        if ((nIndex < 0) || (nIndex >= ObjList.Count))
            return true;

        IDictionary dicFile = ObjList[nIndex] as IDictionary;

        for (int i = 0; i < ObjList.Count; i++)
        {
            if (i == nIndex)
                continue;

            IDictionary dicCompare = ObjList[i] as IDictionary;

            if (Convert.ToString(dicFile["flenam"]) != Convert.ToString(dicCompare["flenam"]))
                continue;

            if (Convert.ToInt32(dicFile["seqnum"]) < Convert.ToInt32(dicCompare["seqnum"]))
                return true;
        }

        return false;
    }

    /// <summary>
    /// 파일 크기 및 MD5 Hash 값 비교
    /// </summary>
    private bool IsSameFile(string strFilePath, int nSize, string strMD5)
    {
        if (string.IsNullOrEmpty(strFilePath))
            return false;

        FileInfo Info = new FileInfo(strFilePath);

        // A size of zero or less skips the size test. The MD5 comparison is an exact,
        // case-sensitive match against the server's string.
        if ((nSize > 0) && (Info.Length != nSize))
            return false;

        return (GetMD5HashFromFile(strFilePath) == strMD5);
    }

    /// <summary>
    /// 파일 크기 및 MD5 Hash 값 비교
    /// </summary>
    private bool IsSameFile(string strSrcPath, string strDestPath)
    {
        if (string.IsNullOrEmpty(strSrcPath))
            return false;

        if (string.IsNullOrEmpty(strDestPath))
            return false;

        FileInfo Info1 = new FileInfo(strSrcPath);
        FileInfo Info2 = new FileInfo(strDestPath);

        // The cheap length test runs first, so the hashes are computed only for files of equal
        // size.
        if (Info1.Length != Info2.Length)
            return false;

        return (GetMD5HashFromFile(strSrcPath) == GetMD5HashFromFile(strDestPath));
    }

    /// <summary>
    /// MD5 Hash 값 구하기
    /// </summary>
    private string GetMD5HashFromFile(string strFilePath)
    {
        if (string.IsNullOrEmpty(strFilePath))
            return string.Empty;

        FileStream Stream = new FileStream(strFilePath, FileMode.Open);
        MD5 DataMD5 = new MD5CryptoServiceProvider();
        byte[] hashValue = DataMD5.ComputeHash(Stream);

        Stream.Close();

        StringBuilder Builder = new StringBuilder();

        for (int i = 0; i < hashValue.Length; i++)
            Builder.Append(hashValue[i].ToString("x2"));

        return Builder.ToString();
    }
    
    /// <summary>
    /// Example with PatchCode "AB": "AB0013" gives 13, and "AB" gives -1.
    /// </summary>
    private int CheckFormat(string strSrc)
    {
        if(!strSrc.StartsWith(PatchCode))
            return -1;
        
        string strTrim = strSrc.Replace(PatchCode, string.Empty);
        return ((strTrim.Length > 0) ? Convert.ToInt32(strTrim) : -1);
    }

    private void CheckDirectory()
    {
        if (Directory.Exists(_strPatchDirectory) == false)
            Directory.CreateDirectory(_strPatchDirectory);

        if (Directory.Exists(_strGameDirectory) == false)
            Directory.CreateDirectory(_strGameDirectory);
    }

    /// <summary>
    /// Copies top-level files from the source folder into the destination when no file of the same
    /// name exists there. With bReplace true, it also copies over files whose size or MD5 differ.
    /// Names are found by removing the folder prefix from each path.
    /// </summary>
    private void SyncDirectory(string strSrcDir, string strDestDir, bool bReplace = false)
    {
        if (Directory.Exists(strSrcDir) == false)
            return;

        if (Directory.Exists(strDestDir) == false)
            return;

        string[] SrcFiles = Directory.GetFiles(strSrcDir);
        string[] DestFiles = Directory.GetFiles(strDestDir);

        foreach (string strFile in SrcFiles)
        {
            bool bCopy = true;
            string strName = strFile.Replace(strSrcDir, string.Empty);

            foreach (string strDestFile in DestFiles)
            {
                if (strName == strDestFile.Replace(strDestDir, string.Empty))
                {
                    if (bReplace == false || IsSameFile(strFile, strDestFile) )
                        bCopy = false;

                    break;
                }
            }

            if (bCopy)
                CopyFile(strFile, strSrcDir, strDestDir);
        }
    }

    /// <summary>
    /// Strips the source folder from the path and copies the file to the same name under the
    /// destination, overwriting it. An empty destination means the source folder itself.
    /// </summary>
    private void CopyFile(string strFile, string strSrcPath, string strDestPath)
    {
        if (string.IsNullOrEmpty(strFile))
            return;

        if (string.IsNullOrEmpty(strSrcPath))
            return;

        if (string.IsNullOrEmpty(strDestPath))
            strDestPath = strSrcPath;

        string strNewFile = strFile;

        if (strNewFile.StartsWith(strSrcPath))
            strNewFile = strNewFile.Replace(strSrcPath, string.Empty);

        if (string.IsNullOrEmpty(strNewFile))
            return;

        FileInfo Info = new FileInfo(strSrcPath + strNewFile);

        Info.CopyTo(strDestPath + strNewFile, true);
    }

    private void Save()
    {
        PlayerPrefs.SetString(KEY_PREFIX + "Version", Version);
        PlayerPrefs.SetInt(KEY_PREFIX + "SerialNo", _nSerialNo);
        PlayerPrefs.Save();
    }

    private void Load()
    {
        // If either key is missing, both are rewritten together, so Version and serial always stay
        // paired.
        if (PlayerPrefs.HasKey(KEY_PREFIX + "Version") == false || PlayerPrefs.HasKey(KEY_PREFIX + "SerialNo") == false)
        {
            ResetVersion();

            return;
        }

        Version = PlayerPrefs.GetString(KEY_PREFIX + "Version", "1.0.0");
        _nSerialNo = PlayerPrefs.GetInt(KEY_PREFIX + "SerialNo", 0);
    }

    private bool IsValidParam()
    {
        if (string.IsNullOrEmpty(PatchCode) || string.IsNullOrEmpty(Version) || string.IsNullOrEmpty(RemoteHost))
            return false;

        return true;
    }

    //@note: PatchDirectory 에서 확장자가 두 자리 숫자로 시작하는 분할 파일을 찾아 합칩니다.
    private void CombineFiles()
    {
        // Parts have an extension that starts with two digits, e.g. "m.scene.01".
        string[] Files = Directory.GetFiles(_strPatchDirectory);

        foreach (string strFile in Files)
        {
            // Combining the first part of a set deletes all its parts, so the remaining paths from
            // this listing no longer exist and are skipped here.
            if (File.Exists(strFile) == false)
                continue;

            string strExt = Path.GetExtension(strFile);

            if ((strExt.Length >= 3) && (strExt[0] == '.') && char.IsDigit(strExt[1]) && char.IsDigit(strExt[2]))
                Combine(strFile);
        }
    }

    private bool Combine(string strFile)
    {
        // Every part of a set maps to the same output, e.g. "m.scene.02" gives "m.scene", and
        // reading always starts at ".01".
        string strNewFile = Path.GetDirectoryName(strFile) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(strFile);
        byte[] arrBuffer = new byte[MaxCombineSize];
        FileStream WriteStream = new FileStream(strNewFile, FileMode.Create, FileAccess.Write);

        // Reads parts .01 upward until the first missing number, up to 100 parts.
        for (int i = 0; i < 100; i++)
        {
            string strSrc = strNewFile + "." + (i + 1).ToString("D2");

            if (File.Exists(strSrc) == false)
                break;

            FileStream ReadStream = new FileStream(strSrc, FileMode.Open, FileAccess.Read);

            int nSrcSize = (int)ReadStream.Length;
            // Ceiling division, e.g. 1,200,000 bytes with a 500,000 buffer takes 3 reads.
            int nLoops = (nSrcSize / MaxCombineSize) + ((nSrcSize % MaxCombineSize == 0) ? 0 : 1);

            for (int j = 0; j < nLoops; j++)
            {
                int nReadSize = ReadStream.Read(arrBuffer, 0, MaxCombineSize);

                if (nReadSize <= 0)
                    break;

                for (int k = 0; k < nReadSize; k++)
                    arrBuffer[k] ^= HashCode;

                WriteStream.Write(arrBuffer, 0, nReadSize);
            }

            ReadStream.Close();
        }

        WriteStream.Close();

        // Deletes parts .01 to .100 whether or not they were read.
        DeleteFiles(strNewFile, 100);

        arrBuffer = null;

        return true;
    }

    private void DeleteFiles(string strFile, int nCount)
    {
        for (int i = 0; i < nCount; i++)
        {
            string strCombine = strFile + "." + (i + 1).ToString("D2");

            if (File.Exists(strCombine))
                File.Delete(strCombine);
        }
    }

    private void SetErrorStatus()
    {
        // The status is set before the event so handlers already see ERROR.
        _nPatchStatus = PatchStatus.ERROR;

        SendPatchMessage(3, Group);
    }

    private void SendPatchMessage(int nType, int nGroup, object Args = null)
    {
        if (OnPatchEvent != null)
            OnPatchEvent(nType, Group, Args);
    }

    // ========================================================================== //
    //
    private IEnumerator Download(string strSceneBundle)
    {
        if (string.IsNullOrEmpty(strSceneBundle))
            yield break;

        // Queries from serial 0 and, on an "I0007" reply, fetches only the newest list entry for
        // one bundle. Other replies and unknown bundles end the query with the status still QUERY.
        _nPatchStatus = PatchStatus.QUERY;

        if (IsValidParam() == false)
        {
            SetErrorStatus();
            yield break;
        }

        _Result = null;
        _Download = null;

        int nSerialNo = 0;

        Debug.Log(_nPatchStatus);

        WWWForm wForm = new WWWForm();
        wForm.AddField("phcode", PatchCode);
        wForm.AddField("projid", Version);
        wForm.AddField("verssn", PatchCode + nSerialNo.ToString("D4"));
        wForm.AddField("cltmac", !string.IsNullOrEmpty(MacAddress) ? MacAddress : "00-00-00-00-00-00");
        wForm.AddField("netwtp", 1);
        wForm.AddField("repstm", string.Empty);
        wForm.AddField("pakper", string.Empty);
        wForm.AddField("moblco", !string.IsNullOrEmpty(NetworkProvider) ? NetworkProvider : string.Empty);
        wForm.AddField("mobhvr", !string.IsNullOrEmpty(DeviceType) ? DeviceType : string.Empty);
        wForm.AddField("mobsvr", !string.IsNullOrEmpty(DeviceOs) ? DeviceOs : string.Empty);

        WWW www = new WWW(RemoteHost, wForm);

        yield return www;

        if (string.IsNullOrEmpty(www.error) == false)
        {
            Debug.Log(www.error);
            SetErrorStatus();
            yield break;
        }

        if (_nPatchStatus != PatchStatus.QUERY)
            yield break;

        object ObjResult = Json.Deserialize(www.text);

        if (ObjResult == null || (ObjResult is IDictionary) == false)
        {
            SetErrorStatus();
            yield break;
        }

        _Result = ObjResult as IDictionary;

        if (_Result == null)
        {
            SetErrorStatus();
            yield break;
        }

        string strCode = Convert.ToString(_Result["code"]);

        Debug.Log(strCode);

        if (strCode != "I0007")
            yield break;

        IDictionary ResultData = _Result["data"] as IDictionary;

        int nIndex = Find(strSceneBundle, ResultData);

        if (nIndex < 0)
            yield break;

        _nPatchStatus = PatchStatus.DOWNLOAD;

        Debug.Log(_nPatchStatus);

        if (_Result == null)
        {
            SetErrorStatus();
            yield break;
        }

        IList ObjList = ResultData["list"] as IList;

        if (nIndex >= ObjList.Count)
            yield break;

        IDictionary ObjItem = ObjList[nIndex] as IDictionary;

        _Download = new WWW(Convert.ToString(ObjItem["fleurl"]));
        _Download.threadPriority = ThreadPriority.Low;

        yield return _Download;

        if (_nPatchStatus != PatchStatus.DOWNLOAD)
        {
            _Download = null;

            yield break;
        }

        if (string.IsNullOrEmpty(_Download.error) == false)
        {
            Debug.Log(_Download.error);
            SetErrorStatus();
            _Download = null;
            yield break;
        }

        // Reached only after the fetch completes without error while the status is still DOWNLOAD.
        SendPatchMessage(4, Group);

        _nPatchStatus = PatchStatus.IDLE;
    }

    /// <summary>
    /// Returns the index of the entry named bundle + "." + Extension with the highest seqnum; ties
    /// keep the first found. It returns -1 for no match or no data. Example: entries at index 2
    /// with seqnum 4 and index 5 with seqnum 7 give 5.
    /// </summary>
    private int Find(string strSceneBundle, IDictionary ResultData)
    {
        if (string.IsNullOrEmpty(strSceneBundle))
            return -1;

        if (ResultData == null)
            return -1;

        int nIndex = -1;

        IList ObjList = ResultData["list"] as IList;

        string strSceneFile = strSceneBundle + "." + Extension;

        for (int i = 0; i < ObjList.Count; i++)
        {
            IDictionary ObjItem = ObjList[i] as IDictionary;

            if (Convert.ToString(ObjItem["flenam"]) != strSceneFile)
                continue;

            if (nIndex < 0 || Convert.ToInt32((ObjList[nIndex] as IDictionary)["seqnum"]) < Convert.ToInt32(ObjItem["seqnum"]))
                nIndex = i;
        }

        return nIndex;
    }
}
