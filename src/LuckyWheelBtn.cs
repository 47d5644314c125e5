using UnityEngine;

/// <summary>
/// 幸运转盘开始游戏按紐类
/// </summary>
public class LuckyWheelBtn : MonoBehaviour {
	public GameObject m_LuckyWheelHandle;	//处理消息对象
	public string m_clickHandleMethod;//处理消息的方法名

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 设置按紐是否可点击
	/// </summary>
	/// <param name="isCanClick"></param>
	public void setClickable(bool isCanClick)
	{
		GetComponent<Collider>().enabled = isCanClick;
	}

	/// <summary>
	/// 按紐是否可以点击
	/// </summary>
	public bool getClickable()
	{
		return GetComponent<Collider>().enabled;
	}

	/// <summary>
	/// 点击事件
	/// </summary>
	/// <param name="isDown">Is down.</param>
	void OnPress(bool isDown)
	{
		// Acts only on press-down, so one tap sends one message rather than two.
		if (!isDown) 
			return;
		// A disabled collider already blocks NGUI presses; this check keeps the rule if OnPress is
		// raised some other way.
		if (!GetComponent<Collider>().enabled)
			return;
		// SendMessage finds the handler by name at runtime; a renamed method or wrong string fails
		// only when pressed.
		m_LuckyWheelHandle.SendMessage (m_clickHandleMethod);
	}
}
