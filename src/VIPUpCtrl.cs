/*
 * Holds the latest VIP level-up data sent by the server. The single instance subscribes in its
 * constructor to NetworkConnt's VIP-up event. When a reply carries after_vip_level_info, the
 * handler fills VIPUpInfo and sets IsVIPUp. It also copies any auto_spin flag into GameData. Reset
 * clears both VIP values. Init clears IsVIPUp only on its first call.
 */
using UnityEngine;
using System.Collections;

public class VIPUpCtrl{

    /// <summary>
    /// Built at type initialization, which is also when the constructor's event subscription
    /// happens.
    /// </summary>
    private static readonly VIPUpCtrl _instance = new VIPUpCtrl();
    /// <summary>
    /// Static and never reset here, so Init clears IsVIPUp at most once, even after Reset.
    /// </summary>
    static bool st_bIsInit = false;

    public static VIPUpCtrl Instance{
		get{
            return _instance;
		}
	}

    private VIPUpCtrl(){
        NetworkConnt.Instance.ReceiveVIPUpInfoEvent += new System.EventHandler(ReceiveVipupInfoEventFun);
    }

    ~VIPUpCtrl(){
        NetworkConnt.Instance.ReceiveVIPUpInfoEvent -= new System.EventHandler(ReceiveVipupInfoEventFun);
    }


    private VIPInfo m_VIPUpInfo;
    public VIPInfo VIPUpInfo{
        get{ return m_VIPUpInfo; }
        set{ m_VIPUpInfo = value; }
    }

    private bool m_bIsVIPUp;
    public bool IsVIPUp {
        get{
            return m_bIsVIPUp;
        }
        set{
            m_bIsVIPUp = value;
        }
    }



    public void Init(){
        if(!st_bIsInit){
            st_bIsInit = true;
            m_bIsVIPUp = false;
        }
    }

    public void Reset(){
        Debug.Log("Reset  m_bIsVIPUp: " + m_bIsVIPUp, Debug.PrintLevel.all);
        m_bIsVIPUp = false;
        m_VIPUpInfo = null;
    }



    private void ReceiveVipupInfoEventFun(object sender, System.EventArgs e) {
        Debug.Log("VIPUpCtrl ReceiveVipupInfoEventFun", Debug.PrintLevel.all);
        NetworkConnt.ReceiveDataArgs receiveDataArgs = e as NetworkConnt.ReceiveDataArgs;

        // Only a reply with code 0 and data is processed. Any other reply leaves VIP state and
        // GameData unchanged.
        if (receiveDataArgs.m_iCode == 0 && (receiveDataArgs.m_Data != null)) {

            // Without this key, the previous VIPUpInfo and IsVIPUp are kept.
            if (receiveDataArgs.m_Data.Contains("after_vip_level_info")) {
                System.Collections.IDictionary vipUpDic = (System.Collections.IDictionary)receiveDataArgs.m_Data["after_vip_level_info"];

                if (vipUpDic != null) {
                    m_VIPUpInfo = new VIPInfo();
                    // A missing field becomes 0. Values go through Convert, so a string "3" for
                    // vip_level yields 3, and a double 1.5 for buy_coin_odds yields 1.5f.
                    m_VIPUpInfo.m_iVIPLv            = vipUpDic.Contains("vip_level") ? System.Convert.ToInt32(vipUpDic["vip_level"]) : 0;
                    m_VIPUpInfo.m_fBuyCoinRate      = vipUpDic.Contains("buy_coin_odds") ? (float)System.Convert.ToDouble(vipUpDic["buy_coin_odds"]) : 0;
                    m_VIPUpInfo.m_fVPRate           = vipUpDic.Contains("add_point_odds") ? (float)System.Convert.ToDouble(vipUpDic["add_point_odds"]) : 0;
                    m_VIPUpInfo.m_fSharePostRate    = vipUpDic.Contains("share_post_odds") ? (float)System.Convert.ToDouble(vipUpDic["share_post_odds"]) : 0;

                    m_bIsVIPUp = true;
                    Debug.Log("VIPUpCtrl m_iVIPTypeNo: " + m_VIPUpInfo.m_iVIPLv + 
                              ", m_fBuyCoinRate: " + m_VIPUpInfo.m_fBuyCoinRate + 
                              ",\n m_fVPRate: " + m_VIPUpInfo.m_fVPRate + 
                              ", m_fSharePostRate: " + m_VIPUpInfo.m_fSharePostRate + 
                              ",\n m_bIsVIPUp: " + m_bIsVIPUp, Debug.PrintLevel.all);

                }
                else
                {
                    Debug.LogError("Error VIPUpCtrl ReceiveVipupInfoEventFun vipUpDic == null");
                }
            }



            // m_bUpdateAutoPlay records whether this reply set m_bCanUseAutoPlay. If auto_spin is
            // absent or null, the flag is cleared and m_bCanUseAutoPlay keeps its old value.
            if(receiveDataArgs.m_Data.Contains("auto_spin") && receiveDataArgs.m_Data["auto_spin"] != null) 
            {
                GameData.Instance.m_bCanUseAutoPlay = System.Convert.ToBoolean(receiveDataArgs.m_Data["auto_spin"]);
                GameData.Instance.m_bUpdateAutoPlay = true;
            }
            else
            {
                GameData.Instance.m_bUpdateAutoPlay = false;
            }
        }

        Debug.Log("VIPUpCtrl ReceiveVipupInfoEventFun - end", Debug.PrintLevel.all);
    }
}
