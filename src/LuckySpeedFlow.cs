/// <summary>
/// 幸运转盘匀速旋转数据类
/// </summary>
public class LuckySpeedFlow
{
	/// <summary>
	/// Holds one fixed speed step of the wheel; the value is never changed after construction.
	/// </summary>
	private float m_speedPerFrame;
	private int m_time;

	public LuckySpeedFlow(float speed,int time)
	{
		m_speedPerFrame = speed;
		m_time = time;
	}

	/// <summary>
	/// 每一帧的速度快慢
	/// </summary>
	public float speedFrame{
			get{ return m_speedPerFrame; }
	}

	/// <summary>
	/// 这种速度的表示转盘转多久
	/// </summary>
	public int timeOfSpeed{
			get{ return m_time;}
	}
}
