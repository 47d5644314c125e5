/*
 * Builds the main game's shared UI in Awake by loading prefabs from Resources and parenting them
 * under this object. It creates a top bar, PK tournament objects and a lower part, in that order.
 * Any prefab that fails to load is skipped. In PK tournament mode it also sets up the window
 * handler and its download component, aims the PK top bar's anchor at the UI root's camera, and
 * subscribes BattleTourCtrl callbacks to NetworkConnt events. OnDestroy removes those
 * subscriptions. _CheckScreenScale supplies the local scale of every bar.
 */
using UnityEngine;
using BattleTournament;

public class MainGameUICloner : MonoBehaviour
{
    private GameObject _topBarPrefab;
    private GameObject _pkTopBarPrefab;
    private GameObject _lowPartPrefab;
    private GameObject m_TopBarObject;
    /// <summary>
    /// These flags let a scene turn off the top bar or the lower part independently.
    /// </summary>
    public bool m_bIsCreateTopBar = true;
    public bool m_bIsCreateLowerBar = true;
    
    void Awake()
    {
        // Create TopBar
        if (m_bIsCreateTopBar)
        {
            // The `as` cast yields null if nothing is found at that path or the asset is not a
            // GameObject.
            _topBarPrefab = Resources.Load("TopBarPrefab") as GameObject;
            if (_topBarPrefab != null)
            {
                m_TopBarObject = (GameObject)Instantiate(_topBarPrefab);
                // Setting transform.parent keeps the world position. The local position is
                // therefore reset to zero right after.
                m_TopBarObject.transform.parent = gameObject.transform;
                m_TopBarObject.transform.localPosition = Vector3.zero;
                m_TopBarObject.transform.localScale = _CheckScreenScale();
            }
        }

        // The PK block runs after the top bar is created, so m_TopBarObject is already set, or
        // null, when the shift below checks it.
        if (GameData.Instance.IsPKTournament)
        {
            GameObject windowHandlerPrefab = Resources.Load("PKWindowHandler") as GameObject;
            if (windowHandlerPrefab != null)
            {
                GameObject windowHandler = (GameObject)Instantiate(windowHandlerPrefab);
                windowHandler.transform.parent = gameObject.transform;
                windowHandler.transform.localPosition = Vector3.zero;
                windowHandler.transform.localScale = Vector3.one;

                GameObject msgObject = GameObject.FindGameObjectWithTag("Message");
                Transform msgRoot = (msgObject != null) ? msgObject.transform : null;
                // A BattleTourDownloadProc is added to the new handler only while its static
                // Instance is null.
                if (BattleTourDownloadProc.Instance == null)
                    windowHandler.AddComponent<BattleTourDownloadProc>();

                // The handler prefab must carry a BattleTourWindowHandler, since GetComponent here
                // is not null-checked.
                if (msgRoot != null)
                    windowHandler.GetComponent<BattleTourWindowHandler>().m_MsgRoot = msgRoot;
                else
                    Debug.LogError("Message root is missing");
            }

            _pkTopBarPrefab = Resources.Load("PKTopBar2017") as GameObject;
            if (_pkTopBarPrefab != null)
            {
                GameObject PKinstTopBar = (GameObject)Instantiate(_pkTopBarPrefab);
                PKinstTopBar.transform.parent = gameObject.transform;
                PKinstTopBar.transform.localPosition = Vector3.zero;
                PKinstTopBar.transform.localScale = _CheckScreenScale();
                PKinstTopBar.SetActive(true);

                // The regular top bar moves only if it was created. It shifts by 500 on its local
                // y.
                if (m_TopBarObject != null)
                    m_TopBarObject.transform.localPosition += new Vector3(0, 500, 0);

                // A missing controller or camera throws here. It is only logged, and the rest of
                // Awake still runs.
                try
                {
                    BattleTourContestTopBarCtrl battleTouTopBarCtrl = PKinstTopBar.GetComponent<BattleTourContestTopBarCtrl>();
                    // The camera is searched for among the children of the PK top bar's NGUI root.
                    battleTouTopBarCtrl.m_Anchor.uiCamera = NGUITools.GetRoot(PKinstTopBar).GetComponentInChildren<Camera>();
                }
                catch (System.Exception ex)
                {
                    Debug.LogError(ex.ToString());
                    Debug.LogError("set TopBarCtrl.m_Anchor.uiCamera error");
                }
            }

            // OnDestroy removes these handlers only if IsPKTournament is still true and
            // BattleTourCtrl.Instance is not null.
            NetworkConnt.Instance.ListenSpinCallbackEvent += BattleTourCtrl.Instance.ReceivedSpinCallback;
            NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += BattleTourCtrl.Instance.ReceivedFeverNextLevelCallback;
        }

        // Create LowerPart
        if (m_bIsCreateLowerBar)
        {
            _lowPartPrefab = Resources.Load("LowerPart") as GameObject;
            if (_lowPartPrefab != null)
            {
                GameObject instLowPart = (GameObject)Instantiate(_lowPartPrefab);
                instLowPart.transform.parent = gameObject.transform;
                instLowPart.transform.localPosition = Vector3.zero;
                instLowPart.transform.localScale = _CheckScreenScale();

                // In tournaments the lower part is still created but left inactive.
                if(GameData.Instance.IsTournament)
                    instLowPart.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        if (GameData.Instance.IsPKTournament && BattleTourCtrl.Instance != null)
        {
            NetworkConnt.Instance.ListenSpinCallbackEvent -= BattleTourCtrl.Instance.ReceivedSpinCallback;
            NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= BattleTourCtrl.Instance.ReceivedFeverNextLevelCallback;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Whatever the screen size, this returns (1, 1, 1). The logged width and height do not affect
    /// the result.
    /// </summary>
    Vector3 _CheckScreenScale()
    {
        Debug.Log("Get Height of Screen ---" + Screen.height, Debug.PrintLevel.all);
        Debug.Log("Get width of Screen ---" + Screen.width, Debug.PrintLevel.all);

        float scale = 1;

        Vector3 instScale = new Vector3(scale, 1, 1);

        return instScale;
    }
}
