/*
 * Serves as the entry point of the lucky-wheel component. It keeps a static instance, relays show
 * and hide requests through two static events, and on Init turns on the right-side controller that
 * matches the product's special view type. Awake hides every controller, so only the one chosen by
 * Init is visible.
 */
using UnityEngine;


/// <summary>
/// 扭蛋組件入口
/// </summary>
public class RotaryMainCtrl : MonoBehaviour
{
    public class RotaryCloseData : System.EventArgs
    {
        public bool m_bIsBuyClose;
    }

	private static RotaryMainCtrl _instance;
    
    public bool TestMode = false;
    public RotaryRightUICtrl[] m_RotaryRightUICtrl; //一般的是0、特殊是1。



    void Awake()
    {
        for (int i = 0; i < m_RotaryRightUICtrl.Length; i++)
            m_RotaryRightUICtrl[i].gameObject.SetActive(false);
    }
    void Start()
	{
		// Set in Start rather than Awake, so events raised before Start pass a null sender.
		_instance = this;
	}
	void OnDestroy()
	{
		_instance = null;
	}

    // = = = = = = = = = = 

    public static event System.EventHandler s_ShowLuckyWheelEvent;
    public static event System.EventHandler s_HideLuckyWheelEvent;
    public static void SendShowRotaryWheelEvent()
    {
        if (null != s_ShowLuckyWheelEvent)
            s_ShowLuckyWheelEvent(_instance, null);
    }
    public static void SendHideRotaryWheelEvent(RotaryCloseData data)
    {
        if (null != s_HideLuckyWheelEvent)
            s_HideLuckyWheelEvent(_instance, data);
    }

    // = = = = = = = = = = 
    public void Init(GetProductData vProduct, bool testMode = false)
    {
        // 根據是否是特殊的扭蛋機，來開啟不同控制項。
        if (m_RotaryRightUICtrl != null)
        {
            // Normal (0) picks element 0 and Special (1) picks element 1, so the array needs an
            // entry for each type in use.
            m_RotaryRightUICtrl[(int)vProduct.m_RotaryData.m_SpecialViewType].gameObject.SetActive(true);
            m_RotaryRightUICtrl[(int)vProduct.m_RotaryData.m_SpecialViewType].Init(vProduct, false);
        }
    }


    public static RotaryMainCtrl Instance
    {
        get { return _instance; }
    }



}
