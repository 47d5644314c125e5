/*
 * Runs a paged pay table that slides in and out with a TweenPosition. Only one page in _Page is
 * active at a time, each enable returns to page 0, and swipes seen by the slice handler step
 * through the pages with wrap-around. Opening activates the object and slides it down; closing
 * slides it up and deactivates it from the tween's finish callback. Open and close both use the
 * tween that Start caches.
 */
using UnityEngine;
using System.Collections.Generic;

public class RainBowLuckPayTableManager : MonoBehaviour 
{
    public int PageNumber;

	public List<GameObject>	_Page = new List<GameObject>();
	public List<GameObject> _Button = new List<GameObject>();
	public List<AudioSource> _ButtonAudio = new List<AudioSource>();

	[SerializeField]
	public 	SliceInputHandler2 _SliceControll;
	public 	Transform _SliceBG;

	TweenPosition _twp;

	/// <summary>
	/// Indices into _ButtonAudio: slot 0 plays on the next page and slot 1 on the previous page.
	/// </summary>
	const int _nNextButtonAudio = 0;
	const int _nLastButtonAudio = 1;

	private RainBowLuckPayTableManager() { }

    private static RainBowLuckPayTableManager _Instance = null;
    /// <summary>
    /// Returns the instance set in Awake, or else looks up the object named PayTable; the result is
    /// null if neither exists.
    /// </summary>
    public static RainBowLuckPayTableManager Instance
    {
		get
		{
			if(!_Instance && GameObject.Find("PayTable") != null)
			{
				_Instance = GameObject.Find("PayTable").GetComponent<RainBowLuckPayTableManager>();
			}
        	return _Instance;
		}
    }

    void OnApplicationQuit()
    {
        _Instance = null;
    }

	void Awake()
	{
		_Instance = this;
		_SliceControll.AddToParentAndSetTransform(_SliceBG, 40.0f);
	}

	// Use this for initialization
	void Start () 
	{
        PageNumber = 0;
		SwitchPage(PageNumber);

		_twp = GetComponent<TweenPosition>();

		// The table starts hidden; OpenPayTable activates it again.
		gameObject.SetActive(false);
	}


	void OnEnable()
	{
        PageNumber = 0;
        SwitchPage(PageNumber);
	}

	void Update()
	{
		// A click is a left-button press followed by its release; only then is a pending swipe
		// acted on, and its flag is cleared so each swipe turns the page once.
		if(_bPress == false)
		{
			if(Input.GetMouseButtonDown(0))
			{
				_bPress = true;
			}
		}
		if(_bPress == true)
		{
			if(Input.GetMouseButtonUp(0))
			{
				_bPress = false;
				_bClick = true;
			}
		}
		if(_bClick)
		{
			_bClick = false;

			if(_SliceControll.IsSlice == true)
			{
				_SliceControll.IsSlice = false;
				switch(_SliceControll.GetSliceType())
				{
					case SliceInputHandler2.SLICE_TYPE._RIGHT:
						NextPage();
						break;
					case SliceInputHandler2.SLICE_TYPE._LEFT:
						LastPage();
						break;
					default:
						break;
				}
				_SliceControll.DoReAction();
			}
		}
	}

	bool _bPress = false;
	bool _bClick = false;

	public void OpenPayTable()
	{	
		gameObject.SetActive(true);	

		_twp.enabled = false;
		_twp.Reset();

		_twp.eventReceiver = this.gameObject;
		// With no finish callback, the table stays active after sliding from y 700 down to 0.
		_twp.callWhenFinished = string.Empty;
		
		_twp.from = new Vector3(0, 700, transform.localPosition.z);
		_twp.to = new Vector3(0, 0, transform.localPosition.z);
		_twp.enabled = true;

		MainGameAudioManager.Instance.PlayPayTableClickSound();

		if (MainGameAgent.Instance != null)
        {
            if (MainGameAgent.Instance.getMainGameHostInstance() != null)
            {
                MainGameAgent.Instance.getMainGameHostInstance().closePropsWindow();
            }
            else Debug.LogError("MainGameAgent.Instance.getMainGameHostInstance() == null");
        }
        else Debug.LogError("MainGameAgent.Instance == null");
	}
	
	public void ClosePayTable()
	{
		_twp.enabled = false;
		_twp.Reset();

		_twp.eventReceiver = this.gameObject;
		// When the slide up ends, the tween calls DisablePayTable on this object to hide it.
		_twp.callWhenFinished = "DisablePayTable";

		_twp.from = new Vector3(-25, 0, transform.localPosition.z);
		_twp.to = new Vector3(-25, 700, transform.localPosition.z);
		_twp.enabled = true;

		MainGameAudioManager.Instance.PlayPayTableClickSound();
	}

	void DisablePayTable()
	{
		gameObject.SetActive(false);
	}

	public void NextPage()
	{

		PageNumber++;

		// Wraps past the last page to the first: with 3 pages, page 2 goes to 0.
		if(PageNumber > (_Page.Count - 1))
		{
			PageNumber = 0;
		}
		SwitchPage(PageNumber);
		if(_ButtonAudio.Count <= 0)return;
		if(GameManager.Instance.m_bIsSoundOn == false)
		{
			return;
		}
		else
		{
			_ButtonAudio[_nNextButtonAudio].Play();
		}
	}
	
	public void LastPage()
	{	
		PageNumber--;
		
		if(PageNumber < 0 )
		{
            PageNumber = _Page.Count - 1;
		}
		SwitchPage(PageNumber);
		// At least two clips are needed, since the previous-page sound is slot 1.
		if(_ButtonAudio.Count <= 1)return;
		if(GameManager.Instance.m_bIsSoundOn == false)
		{
			return;
		}
		else
		{
			_ButtonAudio[_nLastButtonAudio].Play();
		}
	}
	
	/// <summary>
	/// Activates only the page at nPage; an index outside the list leaves every page inactive.
	/// </summary>
	private void SwitchPage(int nPage)
	{
		int count = 0;
		foreach(GameObject obj in _Page)
		{
			if(count == nPage)
			{
				obj.SetActive(true);
			}
			else
			{
				obj.SetActive(false);
			}
			count++;
		}
	}
}
