/*
 * Runs a paged pay-table panel that slides in and out vertically and flips pages on left or right
 * swipes. Awake registers this component as the shared instance and attaches the swipe handler to
 * its background. Start shows page 0, caches the TweenPosition and then hides the panel, so
 * OpenPayTable depends on Start having run. OnEnable returns to page 0 each time the panel is
 * shown. Update turns a mouse press followed by a release into one click, and only then checks the
 * swipe handler for a swipe.
 */
using UnityEngine;
using System.Collections.Generic;

public class AladdinPayTableManager : MonoBehaviour 
{
    private const int _nNextButtonAudio= 0;
    private const int _nLastButtonAudio = 1;

	// How many pages on the pay-table
	public int PageNumber = 0;

    public SliceInputHandler2 _SliceControll;
    public Transform _SliceBG;

	public List<GameObject> _Page = new List<GameObject>();
	public List<GameObject> _Button = new List<GameObject>();

	/// <summary>
	/// Index 0 plays on the next page and index 1 on the previous page.
	/// </summary>
	public List<AudioSource> _ButtonAudio = new List<AudioSource>();

    private TweenPosition   _twp = null;

    private bool _bPress = false;
    private bool _bClick = false;

    private AladdinPayTableManager() { }

    private static AladdinPayTableManager _Instance = null;
	/// <summary>
	/// Returns the cached instance if there is one; otherwise it looks for an object named
	/// PayTable, then for any object of this type, and returns null if neither exists.
	/// </summary>
	public static AladdinPayTableManager Instance
	{
		get
		{

			if(!_Instance)
			{
				if(GameObject.Find("PayTable") != null)
				{
					_Instance = GameObject.Find("PayTable").GetComponent(typeof(AladdinPayTableManager)) as AladdinPayTableManager;
				}
                else if ((AladdinPayTableManager)FindObjectOfType(typeof(AladdinPayTableManager)) != null)
                {
                    _Instance = FindObjectOfType(typeof(AladdinPayTableManager)) as AladdinPayTableManager;
                }
			}
			return _Instance;
		}
	}

    void OnApplicationQuit() { _Instance = null; }

    void Awake()
    {
        _Instance = this;
        _SliceControll.AddToParentAndSetTransform(_SliceBG, 40f);
        
    }

	void Start () 
	{
		PageNumber = 0;
		SwitchPage(PageNumber);

        _twp = GetComponent<TweenPosition>();

        gameObject.SetActive(false);
	}

	void OnEnable()
	{
		PageNumber = 0;
		SwitchPage(PageNumber);
	}
	
	void Update () 
	{
        if (!_bPress)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _bPress = true;
            }
        }

        if (_bPress)
        {
            if (Input.GetMouseButtonUp(0))
            {
                _bPress = false;
                _bClick = true;
            }
        }

        // A swipe is acted on only at release. A right swipe goes to the next page and a left
        // swipe to the previous one; DoReAction runs after any detected swipe, whatever its type.
        if (_bClick)
        {
            _bClick = false;

            if (_SliceControll.IsSlice)
            {
                _SliceControll.IsSlice = false;

                switch (_SliceControll.GetSliceType())
                {
                    case SliceInputHandler2.SLICE_TYPE._RIGHT:
                        {
                            NextPage();
                        }
                        break;
                    case SliceInputHandler2.SLICE_TYPE._LEFT:
                        {
                            LastPage();
                        } break;
                }

                _SliceControll.DoReAction();
            }

        }
	}

    /// <summary>
    /// Slides the panel from y 700 down to y -15 while keeping its current z. An empty
    /// callWhenFinished clears the DisablePayTable callback that ClosePayTable may have left on the
    /// tween. It also asks the main game host to close its props window and logs an error if the
    /// agent or the host is missing.
    /// </summary>
    public void OpenPayTable()
    {
        gameObject.SetActive(true);

        _twp.enabled = false;
        _twp.Reset();
        _twp.eventReceiver = gameObject;
        _twp.callWhenFinished = string.Empty;
        _twp.from = new Vector3(0, 700f, transform.localPosition.z);
        _twp.to = new Vector3(0, -15f, transform.localPosition.z);
        _twp.enabled = true;

        MainGameAudioManager.Instance.PlayPayTableClickSound();

        if (MainGameAgent.Instance != null)
        {
            if (MainGameAgent.Instance.getMainGameHostInstance() != null)
            {
                MainGameAgent.Instance.getMainGameHostInstance().closePropsWindow();
            }
            else
            {
                Debug.LogError("MainGameAgent.Instance.getMainGameHostInstance() == null");
            }
        }
        else
        {
            Debug.LogError("MainGameAgent.Instance == null");
        }
    }

    /// <summary>
    /// Reverse slide from -15 to 700. When the tween finishes, it calls DisablePayTable by name on
    /// this object, which hides the panel.
    /// </summary>
    public void ClosePayTable()
    {
        _twp.enabled = false;
        _twp.Reset();
        _twp.eventReceiver = gameObject;
        _twp.callWhenFinished = "DisablePayTable";
        _twp.from = new Vector3(0, -15f, transform.localPosition.z);
        _twp.to = new Vector3(0, 700f, transform.localPosition.z);
        _twp.enabled = true;

        MainGameAudioManager.Instance.PlayPayTableClickSound();
    }

    void DisablePayTable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Wraps past the last page to page 0, so with three pages, page 2 goes to 0. The sound plays
    /// only if at least one audio source exists and sound is on.
    /// </summary>
    public void NextPage()
    {
        PageNumber++;
        if (PageNumber > _Page.Count - 1)
        {
            PageNumber = 0;
        }

        SwitchPage(PageNumber);
        
        if (_ButtonAudio.Count <= 0)
            return;

        if (!GameManager.Instance.m_bIsSoundOn)
            return;

        _ButtonAudio[_nNextButtonAudio].Play();
    }

    /// <summary>
    /// Wraps below 0 to the last page. Its sound is index 1, so it plays only when there are at
    /// least two audio sources.
    /// </summary>
    public void LastPage()
    {
        PageNumber--;
        if (PageNumber < 0)
        {
            PageNumber = _Page.Count - 1;
        }

        SwitchPage(PageNumber);

        if (_ButtonAudio.Count <= 1)
            return;

        if (!GameManager.Instance.m_bIsSoundOn)
            return;

        _ButtonAudio[_nLastButtonAudio].Play();
    }

	/// <summary>
	/// Activates only the page whose list index equals nPage; an out-of-range value leaves every
	/// page inactive.
	/// </summary>
	void SwitchPage(int nPage)
	{
		int nCount = 0;
		foreach(GameObject go in _Page)
		{
			if(nCount == nPage)
			{
				go.SetActive(true);
			}
			else
			{
				go.SetActive(false);
			}
			nCount ++;
		}
	}
}
