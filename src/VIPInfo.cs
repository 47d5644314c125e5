/// <summary>
/// Holds a player's VIP points, level and rates, and maps a level number through parallel lookup
/// tables to a status type, a star count, an icon address and a star caption. Each lookup checks
/// that the number lies within its table and otherwise falls back to Default, 0 or an empty string.
/// The starting level of -1 therefore yields those fallbacks. The two properties apply the lookups
/// to m_iVIPLv.
/// </summary>
public class VIPInfo {
	public const int con_iRubyStar1Status = 3;
	public const int con_iRubyStar3Status = 5;
	public const int con_iDiamondStar1Status = 6;
	public const int con_iDiamondStar3Status = 8;

	public int m_iVIPPoint;
	public int m_iVIPLv = -1;
	public int m_iVIPNextLv = -1;
	public float m_fBuyCoinRate;
	public float m_fBuyGemRate;
	public float m_fDailyRate;

	public float m_fVPRate;
	public float m_fSharePostRate;

	public int m_iThisLvVp;
	public int m_iNextLvVp;

	public bool m_bHigherBetFlag;


	private readonly VIPStatusType[] rd_VIPStatusTypeOfNo = new VIPStatusType[] { VIPStatusType.One, VIPStatusType.Two, VIPStatusType.Three, VIPStatusType.Four, VIPStatusType.Five, VIPStatusType.Six, VIPStatusType.Seven, VIPStatusType.Eight, VIPStatusType.Nine };
	/// <summary>
	/// Lines up with the status table by index; for example, level 4 maps to Five with 2 stars.
	/// </summary>
	private readonly int[] rd_iVIPStarsOfNo = new int[] { 0, 0, 0, 1, 2, 3, 1, 2, 3 };
	// 預先放優化 icon 的網址, 目前用不到就選填
	private readonly string[] rd_sVIPIconWebSite = new string[] { string.Empty };

	public VIPStatusType vVIPStatusType {
		get {
			return GetVIPStatusType( m_iVIPLv );
		}
	}

	public int iStarNum {
		get {
			return GetStarNum( m_iVIPLv );
		}
	}

	public VIPStatusType GetVIPStatusType( int iVIPTypeNo ) {
		if( 0 <= iVIPTypeNo && iVIPTypeNo < rd_VIPStatusTypeOfNo.Length ) {
			return rd_VIPStatusTypeOfNo[ iVIPTypeNo ];
		}

		//	無效的 VIP Type 沒處理 (基準點獨立)
		return VIPStatusType.Default;
	}

	public int GetStarNum( int iVIPTypeNo ) {
		if( 0 <= iVIPTypeNo && iVIPTypeNo < rd_iVIPStarsOfNo.Length ) {
			return rd_iVIPStarsOfNo[ iVIPTypeNo ];
		}

		return 0;
	}

	public string GetVIPIconWebsite( int iVIPTypeNo ) {
		if( 0 <= iVIPTypeNo && iVIPTypeNo < rd_sVIPIconWebSite.Length ) {
			return rd_sVIPIconWebSite[ iVIPTypeNo ];
		}

		return string.Empty;
	}

	/// <summary>
	/// Appends one star per GetStarNum result; for example, type 5 gives three stars. strAns is
	/// never changed, so an out-of-range type yields an empty string.
	/// </summary>
	public string GetVIPTypeCaption( int iType ) {
		string strAns = string.Empty;
		int iNum = GetStarNum( iType );

		string strStars = string.Empty;
		for( int i = 0; i < iNum; i++ ) {
			strStars += "★";
		}

		return strAns + strStars;
	}
}
