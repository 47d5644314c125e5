using UnityEngine;

/// <summary>
///	糖果的钥匙
/// </summary>
public class FeverCandyKey : MonoBehaviour
{
	public GameObject m_receiveGameObj;
	public string m_receiveMethodName;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		UISpriteAnimationPlus oiraSpAnimPlus = this.GetComponent<UISpriteAnimationPlus>();
		oiraSpAnimPlus.eventReceiver = this.m_receiveGameObj;
		oiraSpAnimPlus.callWhenFinished = this.m_receiveMethodName;
	}

	/// <summary>
	/// 打开锁
	/// </summary>
	public void openLock()
	{
		// 开锁动画开始
		UISpriteAnimationPlus oiraSpAnimPlus = this.GetComponent<UISpriteAnimationPlus>();
		// Reset first so a key that has already opened plays its unlock again from the first
		// frame.
		oiraSpAnimPlus.Reset();
		oiraSpAnimPlus.PlaySpriteAnim();

		CandyShopFeverGame.Instance.PlaySound(CandyShopFeverGame.CandyFeverSoundType.KEY_UNLOCK, false);
	}
}
