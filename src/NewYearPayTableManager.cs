/*
 * Runs a paged pay table panel that slides in from above and back out with a position tween. A
 * singleton gives access to it and can also find the PayTable object by name. Only the current
 * page is active, and page turns wrap at either end. Pages turn on direct calls or on left and
 * right swipes that the slice handler reports at a mouse release. Opening or re-enabling the panel
 * shows the first page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NewYearPayTableManager : MonoBehaviour
{
	private static NewYearPayTableManager _Instance = null;
	
	//===
	// 有Slice的子遊戲新介面
	public SliceInputHandler2 _SliceControll;
	public Transform _SliceBG;
	//========
	
	private TweenPosition _twp;
    public int PageNumber; //頁數

    public List<GameObject> _Page = new List<GameObject>();//分頁
    public List<GameObject> _Button = new List<GameObject>();//首頁、上一頁、下一頁、尾頁、關閉按鈕

	private NewYearPayTableManager()
	{
	}

	//===Singleton
	public static NewYearPayTableManager Instance
	{
		get
		{
			// When no instance is cached yet, the object named PayTable is looked up and its
			// component cached. If there is no such object, null is returned.
			if(!_Instance)
			{
				if( GameObject.Find("PayTable")!= null)
					_Instance = GameObject.Find("PayTable").GetComponent<NewYearPayTableManager>();
			}
			
			return _Instance;
		}
	}
	
	void OnApplicationQuit()
	{
		_Instance = null;
		
	}
	
	
	//==
	
	void Awake()
	{
		_Instance = this;
		
		//===
		// 有Slice的子遊戲新介面
		_SliceControll.AddToParentAndSetTransform(_SliceBG, 40f); // 40f 是為了和Gear結果文字做區別
	}
	
	// Use this for initialization
	void Start()
	{
		
		PageNumber = 0;
		SwitchPage(PageNumber);
		_twp = GetComponent<TweenPosition>();
		// The panel is hidden after setup, so OpenPayTable has to be called to show it.
		gameObject.SetActive(false);//印鈔賠率表初始值是不顯示
		
	}
	private bool _bPress;
	private bool _bClick;
	void OnEnable()
	{
		PageNumber = 0;
		SwitchPage(PageNumber);
	}
	
	void Update()
    {
		// A click counts only after a press and then a release. The slice handler's swipe result
		// is used at most once per click.
		if(!_bPress && Input.GetMouseButtonDown(0))
		{
			_bPress = true;
		}
		
		if(_bPress && Input.GetMouseButtonUp(0))
		{
			_bPress = false;
			_bClick = true;
		}
		
		if(_bClick)
		{
			_bClick = false;
			if(_SliceControll.IsSlice)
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
				}
				
				_SliceControll.DoReAction();
			}
		}
    }
	//=======Audio
    public List<AudioSource> _ButtonAudio = new List<AudioSource>();
	const int _nNextButtonAudio = 0;
	const int _nLastButtonAudio = 1;
    //===============
    //---------------------------- public method
    public void OpenPayTable()//開啟印鈔賠率表
    {
		gameObject.SetActive(true);
		// The tween is disabled and reset before the new endpoints are set, so it starts again
		// from the beginning. Opening slides from y 700 down to 0 with no end callback.
		_twp.enabled = false;
		_twp.Reset();
		_twp.eventReceiver = gameObject;
		_twp.callWhenFinished = "";
		_twp.from = new Vector3(-25f, 700f, transform.localPosition.z);
		_twp.to = new Vector3(-25f, 0f, transform.localPosition.z);
		_twp.enabled = true;
		MainGameAudioManager.Instance.PlayPayTableClickSound();
		// 有Slice的子遊戲新介面
		if(MainGameAgent.Instance != null){
			if(MainGameAgent.Instance.getMainGameHostInstance() != null){
				MainGameAgent.Instance.getMainGameHostInstance().closePropsWindow();
			}else{
				Debug.LogError("MainGameAgent.Instance.getMainGameHostInstance() == null");
			}
		}else{
			Debug.LogError("MainGameAgent.Instance == null");	
		}
	}

	public void ClosePayTable()//關閉印鈔賠率表
    {
		_twp.enabled = false;
		_twp.Reset();
		_twp.eventReceiver = gameObject;
		// Closing slides back up to y 700, then calls DisablePayTable on this object, which
		// deactivates it.
		_twp.callWhenFinished = "DisablePayTable";
		_twp.from = new Vector3(-25f, 0f, transform.localPosition.z);
		_twp.to = new Vector3(-25f, 700f, transform.localPosition.z);
		_twp.enabled = true;
		MainGameAudioManager.Instance.PlayPayTableClickSound();
	}
	void DisablePayTable()
    {
        gameObject.SetActive( false );
    }
    public void NextPage()//賠率表-下一頁
    {
        PageNumber = PageNumber + 1;
        // Wraps past the last page to page 0; with 4 pages, page 3 goes to page 0.
        if (PageNumber > (_Page.Count - 1))
        {
            PageNumber = 0;
        }
        SwitchPage(PageNumber);
	    // The next-page sound plays only if at least one audio source exists and sound is on.
	    if( _ButtonAudio.Count <= 0)
			return;
		if( !GameManager.Instance.m_bIsSoundOn)
			return;
		_ButtonAudio[_nNextButtonAudio].Play();
		
    }
    public void LastPage()//賠率表-上一頁
    {
        PageNumber = PageNumber - 1;
        if (PageNumber < 0)
        {
            PageNumber = (_Page.Count - 1);
        }
        SwitchPage(PageNumber);
	    if( _ButtonAudio.Count <= 1)
			return;
		if( !GameManager.Instance.m_bIsSoundOn)
			return;
		
		_ButtonAudio[_nLastButtonAudio].Play();
    }

    //private method
    void SwitchPage(int nPage)//指定賠率表頁數
    {
        int i = 0;
        foreach (GameObject iPage in _Page)
        {

            if (i == nPage)
            {
                iPage.SetActive(true);
            }
            else
            {
                iPage.SetActive(false);
            }
            i++;
        }
    }
}
