/// <summary>
/// Holds three symbol ids that are set once in the constructor and read back through down, center
/// and up. It has no other behaviour.
/// </summary>
public class RobinHoodPrepareInfo {
	private int m_iDownSymbol = 0;
	private int m_iCenterSymbol = 0;
	private int m_iUpSymbol = 0;

	public RobinHoodPrepareInfo(int iDownSymbol, int iCenterSymbol, int iUpSymbol) {
		m_iDownSymbol = iDownSymbol;
		m_iCenterSymbol = iCenterSymbol;
		m_iUpSymbol = iUpSymbol;
	}

	public int down {
		get {
			return m_iDownSymbol;
		}
	}

	public int center {
		get {
			return m_iCenterSymbol;
		}
	}

	public int up {
		get {
			return m_iUpSymbol;
		}
	}
}
