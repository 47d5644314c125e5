using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bonus 瘋狂等級 Symbol 呈現效果
/// </summary>
public class G35_BonusSymbol : MonoBehaviour
{
    [SerializeField]
    private	MainGameHostPlus_Grid m_MainGameHost;

    public List<GameObject> _BonusSymbols = new List<GameObject>();

	// Use this for initialization
	void Start () 
    {
        // 设定 MainGameHost
		if(m_MainGameHost == null)
		{
			// Falls back to the running host; a host of another type makes this null and the next
			// line throws.
			m_MainGameHost = MainGameAgent.Instance.getMainGameHostInstance() as MainGameHostPlus_Grid;
		}
		m_MainGameHost.Event_StopAllWheel += StopAllSymbol;

		for ( int i = 0; i < m_MainGameHost.WheelController.Wheels.Length; i ++ )
		{
            // One handler per wheel; OnDisable removes the same set, so wheel count must not
            // change in between.
            m_MainGameHost.WheelController.Wheels[i].Event_PlaySymbolStop += PlaySymbolStop;
        }

        CloseSymbols();
	}


	// Update is called once per frame
	void Update () 
    {
	
	}

	void OnDisable()
	{
		for ( int i = 0; i < m_MainGameHost.WheelController.Wheels.Length; i ++ )
		{
			m_MainGameHost.WheelController.Wheels[i].Event_PlaySymbolStop -= PlaySymbolStop;
		}

		// 清除 MainGameHost
		m_MainGameHost.Event_StopAllWheel -= StopAllSymbol;
	}

    /// <summary>
    /// Symbol 停止事件
    /// </summary>
    /// <param name="WheelNo"></param>
    /// <param name="SymbolType"></param>
    private void PlaySymbolStop(int WheelNo, int SymbolType)
    {
        // 如果為bonus 將此輪的symbol打開
        if ( SymbolType == 3 )
        {
            if(_BonusSymbols[WheelNo] != null)
            {
                _BonusSymbols[WheelNo].SetActive(true);
            }
        }
    }

    /// <summary>
    /// 停所有輪事件
    /// </summary>
    private void StopAllSymbol()
    {
        // During bonus play the overlays stay lit after all wheels stop.
        if ( GameData.Instance.IsBonus ) return;
        CloseSymbols();
    }

    /// <summary>
    /// 關掉所有Symbols
    /// </summary>
    private void CloseSymbols()
    {
        foreach(GameObject symbol in _BonusSymbols)
            symbol.SetActive(false);
    }

}
