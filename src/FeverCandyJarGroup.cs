using UnityEngine;

public class FeverCandyJarGroup : MonoBehaviour
{
	public FeverCandyJar[] m_candyJarList;
	// 当前罐子的索引
	private int m_currReadyJarIndex;

	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		m_currReadyJarIndex = 0;
	}

	public int readyJarIndex
	{
		get { return m_currReadyJarIndex; }
		set { m_currReadyJarIndex = value; }
	}
	/// <summary>
	/// 设置初期状态
	/// </summary>
	/// <param name="num"></param>
	public void setCandyJarInit( int num )
	{
		int count = this.getCandyJarNum();
		// 确保那里开始
		readyJarIndex = count - num;

		for( int i = 0; i < count; ++i )
		{
			// 未获得的原则，不使⽤
			if( i < readyJarIndex )
			{
				// 罐重新定位
				m_candyJarList[i].gameObject.SetActive( false );
			}
			else
			{
				// 罐重新定位
				m_candyJarList[i].gameObject.SetActive( true );
				m_candyJarList[i].setInitStatus();
			}
		}
	}
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	/// <summary>
	/// 罐子数量
	/// </summary>
	public int getCandyJarNum()
	{
		return m_candyJarList.Length;
	}

	/// <summary>
	/// 获取罐子
	/// </summary>
	public FeverCandyJar getCandyJarFromIndex( int index )
	{
		// An out of range index gives null, so callers must check.
		if( index < 0 || index >= m_candyJarList.Length )
		{
			return null;
		}

		return m_candyJarList[index];
	}
	/// <summary>
	/// 开始进入
	/// </summary>
	public void startEnter()
	{
		Animation anim = this.gameObject.GetComponent<Animation>();
		// Disabling the component before Play and enabling it after restarts the entry animation
		// from its first frame.
		anim.enabled = false;
		anim.wrapMode = WrapMode.Once;
		anim.Play();
		anim.enabled = true;

		CandyShopFeverGame.Instance.PlaySound(CandyShopFeverGame.CandyFeverSoundType.CANDY_APPROACH, false);
	}
	/// <summary>
	/// 进入播放结束
	/// </summary>
	public void enterEnd()
	{
		CandyShopFeverGame.Instance.candyEnterLater();
	}
}
