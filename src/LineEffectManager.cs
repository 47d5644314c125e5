/*
 * Runs the win-line effects for a reel display. SetUp builds one LineBingoEffect per line from a
 * prefab and routes each along the sprite line of the matching AwardDisplayControl entry. It can
 * also load a wheel-frame effect from Resources. Callers then show lines by index, all lines
 * together, or the per-symbol frame effects. OnDestroy destroys the created objects and clears the
 * static instance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// LineEffectManager
/// 後來定義為WheelEffect
/// 擴充將Symbols的Line判斷畫Effect的功能放上來.
/// </summary>
public class LineEffectManager : MonoBehaviour
{
	public AwardDisplayControl _AwardDisplayControl;
	public Transform _LineTransformParent;
	public GameObject _LineEffectObj;
	public int Lines = 0;
	public LineEffect[] _SymbolFrameEffect = null;
	public bool IsWheelFrameEffectUse = false;
    public bool IsFrameEffectUse = true;//Symbol上四角紅框
    public bool IsLineEffectUse = true;

    private static LineEffectManager m_Instance;
	/// <summary>
	/// Set in Awake and reset to null in OnDestroy, so it is null before any manager has awoken.
	/// </summary>
	public static LineEffectManager Instance{ get { return m_Instance;}	}
	
	LineEffect m_WheelFrameEffect;
	private List<LineBingoEffect> m_LineEffectList;
	
	bool IsSymbolFrameShow = false;


	string m_strLineAnimPrefix = "Lines50-"; 
    private Timer m_Timer = new Timer();

	#region MonoBehaviour Override (Call By Unity Only)
	void Awake()
	{
		m_Instance = this;
	}
	
	void OnDestroy()
	{
		if(m_LineEffectList != null)
		{
			// Each pass destroys the front effect's object and removes that entry, until the list
			// is empty.
			while(m_LineEffectList.Count != 0)
			{
				LineBingoEffect tempEffect = m_LineEffectList[0];
				if(tempEffect != null)
				{
					GameObject.Destroy(tempEffect.gameObject);
					tempEffect = null;
				}			
				m_LineEffectList.RemoveAt(0);
			}
			
			m_LineEffectList.Clear();
			m_LineEffectList = null;
		}
		
		if(m_WheelFrameEffect != null)
		{
			GameObject.Destroy(m_WheelFrameEffect.gameObject);
			m_WheelFrameEffect = null;
		}
		
		m_Instance = null;
	}
	
	void Start()
	{
		ShowSymbolFrameEffectAll(false);
	}
	
	void Update()
	{	
		
	}

	#endregion
	
	#region Public Methods
	public void ShowAll(bool bShow)
	{
		// With no lines built, this returns before reaching the wheel frame, so the wheel frame is
		// not toggled either.
		if(Lines==0||m_LineEffectList == null || m_LineEffectList.Count==0) return;
		
		for(int i = 0; i < m_LineEffectList.Count; i++)
		{
			ShowLineEffect(i, bShow);
		}
		ShowWheelFrameEffect(bShow);
	}
	
	public void ShowLineEffect(int iLineID, bool bShow)
	{
        if (!IsLineEffectUse) return;

		// iLineID is a zero-based position in the order SetUpLines built the list; IDs at or past
		// the count are ignored.
		if(Lines == 0 || m_LineEffectList == null || iLineID>=m_LineEffectList.Count) 
		{
			return;
		}

		LineBingoEffect effect = m_LineEffectList[iLineID];
		
		if(effect.gameObject.activeSelf != bShow) 
		{
			effect.gameObject.SetActive(bShow);
		}
		
		if(bShow) 
		{
			// The coroutine is started by name on the line's own component, so deactivating that
			// object stops it. Showing the same line again while it runs starts a second run
			// alongside the first.
			effect.StartCoroutine("PlayEffect");
		}
	}
	
	public void ShowWheelFrameEffect(bool bShow)
	{
		if(m_WheelFrameEffect == null) 
		{
			return;
		}

		// The wheel frame is only ever created when IsWheelFrameEffectUse was true during SetUp;
		// this flag is checked again on every call.
		if(!IsWheelFrameEffectUse) return;

		if(bShow)
		{
			m_WheelFrameEffect.Play();
		}
		else
		{
			m_WheelFrameEffect.Stop();
		}
	}
	
	public void ShowSymbolFrameEffect(int index, bool bShow)
	{
		// Logs an error and returns when the array is unset or empty, or when index is past its
		// end.
		if(_SymbolFrameEffect == null || _SymbolFrameEffect.Length <= 0  || index >= _SymbolFrameEffect.Length)
		{
			Debug.LogError("LineEffectManager Show Symbol Frame Effect error, check effect frame setting");
			return;
		}
		
		if(bShow)
		{
			_SymbolFrameEffect[index].Play();
		}
		else
		{
			_SymbolFrameEffect[index].Stop();
		}
	}
	
	public void ShowSymbolFrameEffectAll(bool bShow)
	{
		if(_SymbolFrameEffect == null || _SymbolFrameEffect.Length <= 0)
		{
			Debug.LogError("LineEffectManager ShowSymbolFrameEffectAll, check effect frame setting");
			return;
		}
		
		for(int i=0; i<_SymbolFrameEffect.Length; i++)
		{
			if(bShow)
			{
				_SymbolFrameEffect[i].Play();
			}
			else
			{
				_SymbolFrameEffect[i].Stop();
			}
		}
	}


	#endregion
	
	#region Setup Effect Instance ( Called by AwardDisplayControl.Start() )
	public void SetUp(int iLines,Transform parent = null)
	{
		// A count of zero leaves Lines, the parent and any existing effects unchanged.
		if(iLines==0)	return;
		Lines = iLines;
		if(parent!=null)
		{
			_LineTransformParent = parent;
		}
		// The two flags are read only here, so changing them later does not build the missing
		// effects.
		if(IsLineEffectUse) SetUpLines();
		if(IsWheelFrameEffectUse)SetUpWheelFrame();
	}
	/// <summary>
	/// Setups the lines.
	/// </summary>
	public void SetUpLines()
	{
		if(Lines == 0) return;
				
		if(_LineEffectObj == null)
		{
			Debug.LogWarning(" LineEffect prefab is not found ");
			return;
		}
		
		//Clear Previous Instance
		if(m_LineEffectList != null)
		{
			m_LineEffectList.Clear();
			m_LineEffectList = null;
		}

		m_LineEffectList = new List<LineBingoEffect>();
		
		for(int i = 0; i < Lines; i++)
		{
			GameObject effectObj = (GameObject)GameObject.Instantiate(_LineEffectObj);
			effectObj.transform.parent = _LineTransformParent;
			effectObj.transform.localScale = Vector3.one;
			effectObj.transform.localPosition = Vector3.zero;
			// The name uses the one-based line number padded to two digits: i = 0 gives
			// "LineEffect_01" and i = 11 gives "LineEffect_12".
			effectObj.name = "LineEffect_" + (i +1).ToString().PadLeft(2, '0');
			
			LineBingoEffect instance = effectObj.GetComponent<LineBingoEffect>();

			// --- Set Specific Line Effect
			instance.SetLineEffectRoute(_AwardDisplayControl.Lines[i].line);
			m_LineEffectList.Add(instance);
			
			// Each instance starts inactive until ShowLineEffect turns it on.
			effectObj.SetActive(false);
		}
	}
	

	/// <summary>
	/// Setups the wheel frame.
	/// 初始化轉盤動畫效果
	/// </summary>
	public void SetUpWheelFrame()
	{
		Object prefab = Resources.Load("Wheel_Line_ParticleSystem");
		if(prefab == null)
		{
			// Without the prefab m_WheelFrameEffect stays null, so ShowWheelFrameEffect then does
			// nothing.
			Debug.LogError(" Wheel_Line_ParticleSystem prefab is not found ");
			return;
		}

		GameObject wheelEffectObj = ((GameObject)Instantiate(prefab));
		wheelEffectObj.transform.parent = _LineTransformParent;
		wheelEffectObj.transform.localScale = Vector3.one;
		wheelEffectObj.transform.localPosition = Vector3.zero;
		wheelEffectObj.name = "Wheel_Line_ParticleSystem";
		
		m_WheelFrameEffect = wheelEffectObj.GetComponent<LineEffect>();
		m_WheelFrameEffect.init(0, "Lines_wheel_Particle System");
		m_WheelFrameEffect.gameObject.SetActive(false);
	}
	#endregion
}
