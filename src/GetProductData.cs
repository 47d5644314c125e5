/*
 * Carries what getting a product yielded: coin, gem and PK ticket amounts, VIP points before and
 * after, whether the VIP level rose with the current and next VIPInfo, rotary and treasure data,
 * and a TYPE tag. It can be built empty, copied from another instance or filled from explicit
 * values, and ToString prints the fields for logging.
 */
using UnityEngine;

public class GetProductData{
	public double m_dCoin;
	public double m_dGem;
	public double m_dPKTicket;

	public int m_iVPOri;
	public int m_iVPAdd;
	/// <summary>
	/// Derived, not stored: m_iVPOri 120 and m_iVPAdd 30 give 150.
	/// </summary>
	public int m_iVpAfter
	{
		get
		{
			return m_iVPOri + m_iVPAdd;
		}
	}
	public bool m_bIsVIPUp;
	public VIPInfo m_nowVIP = null;
	public VIPInfo m_nextVIP = null;

	public RotaryData m_RotaryData;

	public TreasureGame.BuyProductCallBackArgs m_TreauserProduct;


	public enum TYPE
	{
		DEFAULT = 0,
		NOMARL,
		STORAGE,
		SUPER_DEAL,
		WEB_OBTAIN,
		STORAGE_TREASURE,
	}

	public TYPE m_type = TYPE.DEFAULT;
	/// <summary>
	/// Only this constructor creates a RotaryData; the other two take the one they are given.
	/// </summary>
	public GetProductData() { m_RotaryData = new RotaryData(); }
	/// <summary>
	/// m_TreauserProduct is not copied and stays at its default.
	/// </summary>
	public GetProductData(GetProductData vData) 
	{ 
		m_dCoin = vData.m_dCoin; 
		m_dGem  = vData.m_dGem; 
		m_dPKTicket = vData.m_dPKTicket;

		m_iVPOri = vData.m_iVPOri;
		m_iVPAdd = vData.m_iVPAdd;

		m_bIsVIPUp = vData.m_bIsVIPUp;
		
		m_nowVIP = vData.m_nowVIP;
		m_nextVIP = vData.m_nextVIP;

		m_type = vData.m_type;
		m_RotaryData = vData.m_RotaryData;
	}

	/// <summary>
	/// m_dPKTicket and m_TreauserProduct are not parameters and keep their defaults.
	/// </summary>
	public GetProductData(double dCoin, double dGem, int iVPOri, int iVPAdd, VIPInfo nowVIP, VIPInfo nextVIP, bool bIsVIPUp, TYPE type, RotaryData vRotaryData)
	{
		m_dCoin = dCoin;
		m_dGem = dGem;
		m_iVPOri = iVPOri;
		m_iVPAdd = iVPAdd;
		m_nowVIP = nowVIP;
		m_nextVIP = nextVIP;
		m_bIsVIPUp = bIsVIPUp;
		m_type = type;
		m_RotaryData = vRotaryData;
	}

	/// <summary>
	/// The rotary and treasure fields are left out of the output.
	/// </summary>
	public override string ToString()
	{
		return string.Format(
			"dCoin:{0} \ndGem:{1} \ndPKTicket:{2} \niVPOri:{3} \niVPAdd:{4} \nnowVIP:{5} \nnextVIP:{6} \nbIsVIPUp:{7} \ntype:{8} \n",
			m_dCoin, m_dGem, m_dPKTicket, m_iVPOri, m_iVPAdd,
			m_nowVIP, m_nextVIP, m_bIsVIPUp, m_type
		);
	}
}
