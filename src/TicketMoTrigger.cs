/*
 * Turns the current wheel angle, supplied each frame through SetAngle, into a slot index and
 * reports a press to TicketMoGameCore, waiting for the press animation to finish when there is
 * one. Part sets how many equal slots the circle has; Sync turns the index back into an angle and
 * places SyncObject and Ring to match.
 */
using UnityEngine;

public class TicketMoTrigger : MonoBehaviour
{
    public int Part = 12;
    public float Angle;
    public GameObject Ring;
    public GameObject SyncObject;
    private int _nIndex;
    private bool _bPressAnime;
    private Vector3 _Scale;

    public int Index { get { return _nIndex; } }
    
    void Awake()
    {
        _Scale = transform.localScale;
        TweenScale _TS = GetComponent<TweenScale>();
        if(!_TS)
        {
            // A missing scale tween is created as a ping-pong pulse between the original scale and
            // 90% of it; EnableTouch turns the pulse on and off.
            _TS = gameObject.AddComponent<TweenScale>();
            _TS.enabled = false;
            _TS.style = UITweener.Style.PingPong;
            _TS.duration = 0.4f;
            _TS.from = _Scale;
            _TS.to = new Vector3(_Scale.x * 0.9f, _Scale.y * 0.9f, 1);
        }
   }

	void Update()
    {
        if(_bPressAnime && !GetComponent<Animation>().isPlaying)
        {
            _bPressAnime = false;
            _nIndex = CalcIndex(Angle);
            TicketMoGameCore.Instance.OnTouchItem(0);
        }
	}

    // 碰撞開關
    public void EnableTouch(bool b)
    {
        GetComponent<Collider>().enabled = b;
        GetComponent<TweenScale>().enabled = b;
        if(!b)
        {
            transform.localScale = _Scale;
        }
    }
    public void SetAngle(float a)
    {
        Angle = a;
    }
    public void Sync()
    {
        // 360 / Part is integer division: Part 12 gives 30 degrees, so index 8 gives an angle of
        // 120.
        Angle = 360 - _nIndex * (360 / Part);
        if(SyncObject)
        {
            SyncObject.transform.eulerAngles = new Vector3(SyncObject.transform.eulerAngles.x, SyncObject.transform.eulerAngles.y, Angle);
        }
        // The ring is positioned from a fixed table of 12 entries, so only indices 0 to 11 move
        // it.
        if(Ring && _nIndex >= 0 && _nIndex < 12)
        {
            float[,] _nScorePoint = new float[,] { {-192, -48}, {-195, -51}, {-195, -60}, {-208, -57}, {-203, -54}, {-198, -48}, {-194, -47}, {-194, -56}, {-196, -58}, { -198, -50}, {-193, -47}, {-191, -45}, };
            Ring.transform.localPosition = new Vector3(_nScorePoint[_nIndex, 0], _nScorePoint[_nIndex, 1], 0);
        }
    }
    public int CalcIndex(float a)
    {
        // With Part 12, an angle of 100 gives 260 / 30 = 8.67, which is truncated to 8.
        return (int)((360-a) / (360 / Part));
    }
    public int RotateIndex(float a)
    {
        int i = (int)((360 - a) / (360 / Part));
        // Mirrors CalcIndex into the range 0 to Part-1: 8 becomes 4. Angle 0 gives i = 12, which
        // returns 0, and any i of 0 or less also returns 0.
        return i <= 0 || i > Part ? 0 : Part - i;
    }

    void OnPress(bool isDown)
    {
        // 按鈕放開
        if(!isDown)
        {
            return;
        }
        // Touch is disabled right away so the press cannot repeat. With an Animation, Update reads
        // and reports the index once the clip ends; otherwise it is done immediately below.
        EnableTouch(false);
        Animation _Anim = GetComponent<Animation>();
        if(_Anim)
        {
            _Anim.Play();
            _bPressAnime = true;
        }

        AudioManager.Instance.PlaySound(1);
        // 播獎發牌後,需大門表演持續設定時間,逾時會自動蓋回.
        // 結果煙火全破.仍先改回立刻.
        if(!_bPressAnime)
        {
            _nIndex = CalcIndex(Angle);
            TicketMoGameCore.Instance.OnTouchItem(0);
        }
    }
}
