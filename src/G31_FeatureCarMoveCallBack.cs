using UnityEngine;

/// <summary>
/// 特色 獎車 動畫callBack
/// </summary>
public class G31_FeatureCarMoveCallBack : MonoBehaviour
{
    public G31_FeatureCarCtrl m_FeatureCarCtrl;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 狗標啟動
    /// </summary>
    public void MineCarGo()
    {
        Debug.Log("G31 MineCarGo ", Debug.PrintLevel.all);
        // Called by name from an animation event, so this method name must match the event set on
        // the clip.
        m_FeatureCarCtrl.PlayMoveToTurnAnim();
    }


}
