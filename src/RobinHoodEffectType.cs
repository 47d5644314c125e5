/// <summary>
/// Holds a position and an effect kind; its numbers 4, 5 and 6 differ from
/// RobinHoodFeature.EffectType's.
/// </summary>
public class RobinHoodEffectType {
	public enum EffectType {
		NONE 							= 0,
		CROSS 							= 4,
		X								= 5,
		BOX								= 6
	}

	int m_iPos;
	EffectType m_type;
	
	public RobinHoodEffectType(int iPos, EffectType type) {
		m_iPos = iPos;
		m_type = type;
	}
	
	public int pos {
		get {return m_iPos;}
	}
	
	public EffectType type {
		get {return m_type;}
	}
}
