/*
 * Displays a win total that counts up over time, with a scale-in/scale-out popup and a dark
 * background. Call SetWinNumber before PlayCalculateScore, because the per-second step is derived
 * from m_WinScore. Update then adds that step each frame, and once the given time passes it writes
 * the exact total.
 */
using UnityEngine;

public class G35_MG_OverallNumber : MonoBehaviour {
	
	public GameObject _Win;
	public GameObject _Number;
	public GameObject _DarkScreen;
	
	private TweenScale m_tws;
	
	private UISprite m_WinSprite;
	private UILabel m_NumberLabel;

	private int m_WinScore;
	private int m_AddScore;
	private float m_TempScore;
	
	private bool m_bCalculate;
	private float m_fLastTime;
	private float m_fDelay = -1.0f;
	
	
	private void Awake()
	{
		m_tws = GetComponent<TweenScale>();
		
		m_WinSprite = _Win.GetComponent<UISprite>();
		m_NumberLabel = _Number.GetComponent<UILabel>();
		
		Close();
	}
	
	private void Update()
	{
		if( m_bCalculate == false )
			return;
		
		if( Time.time - m_fLastTime > m_fDelay )
		{
			Calculate( m_WinScore );
			m_fDelay = -1.0f;
			m_bCalculate = false;
		}
		else
		{
			// m_AddScore is points per second, because it is multiplied by deltaTime.
			m_TempScore += m_AddScore * Time.deltaTime;
			Calculate( (int)m_TempScore );
		}
	}
	
	public void SetWinNumber( int nScore )
	{
		m_WinScore = nScore;
		m_TempScore = 0f;
	}
	
	
	public void Display( bool bEnable )
	{
		m_tws.enabled = false;
		m_tws.Reset();
		
		if( bEnable == true )
		{
			m_tws.from = new Vector3( 0.1f, 0.1f, 1f );
			m_tws.to = new Vector3( 1f, 1f, 1f );
			m_tws.callWhenFinished = string.Empty;
			m_tws.duration = 1f;
		
			m_WinSprite.enabled = true;
			m_NumberLabel.enabled = true;
			_DarkScreen.SetActive( true );
		}
		else
		{
			m_tws.from = new Vector3( 1f, 1f, 1f );
			m_tws.to = new Vector3( 0f, 0f, 0f );
			// Names the method that the tween calls once the shrink ends, which hides the sprite,
			// the label and the dark screen.
			m_tws.callWhenFinished = "Close";
			m_tws.duration = 0.8f;
		}
			
		m_tws.enabled = true;
	}
	
	public void PlayCalculateScore( float fTime )
	{
		// For example, with a 1000 win and fTime 5: nFrame is 4, so the step is 250 per second and
		// the count reaches 1000 at about 4 s. Calculate then clamps it until Update writes the
		// final total at 5 s. If fTime is below 1.25, nFrame is forced to 1, so the step equals
		// the whole win.
		int nFrame = (int)( fTime * 0.8f );
		if( nFrame < 1 )
			nFrame = 1;
		
		m_AddScore = m_WinScore / nFrame;
		m_bCalculate = true;
		m_fDelay = fTime;
		m_fLastTime = Time.time;
	}
	
	private void Calculate( int nScore )
	{
		// The clamp keeps the display from overshooting the total, since the float accumulator can
		// pass it before the timer ends.
		if( nScore > m_WinScore )
			nScore = m_WinScore;
		m_NumberLabel.text = nScore.ToString();
	}
	
	private void Close()
	{
		m_WinSprite.enabled = false;
		m_NumberLabel.enabled = false;
		_DarkScreen.SetActive( false );
	}
	
}
