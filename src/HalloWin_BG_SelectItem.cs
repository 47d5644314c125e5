/*
 * One pickable cell of the bonus board. A press reports the item's index to the bonus core and
 * plays the leaf opening. After the delay set by TouchEffect, it reveals the result chosen by
 * Point: a special prop above 1, a pumpkin at exactly 1, and a frog otherwise. While shaking is
 * enabled, Update rolls a random leaf shake each interval. During reveal-all, DarkenDisplay starts
 * a tween whose finish calls OpenNextObj, which forwards to the select manager.
 */
using UnityEngine;

public class HalloWin_BG_SelectItem : MonoBehaviour {

    public int IndexID;
    public int Point;

    public float TouchEffectTime;

    public GameObject _SelectMgr;

    public HalloWin_BG_Leaf _Leaf;
    public HalloWin_BG_Pumpkin _Pumpkin;
    public HalloWin_BG_Frog _Frog;
    public HalloWin_BG_SpecialProp _SpecialProp;

    bool m_bIsOpen  = false;
    bool m_bShake   = false;

    float   m_fDelayTime;

    TweenColor m_twc;

    bool m_bShowResult = true;

    Timer   m_ShakeTimer    = new Timer();
    float   m_fShakeTime    = 10.0f;

    float   m_fLastTime     = -1.0f;

    public bool IsOpen { get { return m_bIsOpen; } }

	// Use this for initialization
	void Start () {
        m_twc   = GetComponent<TweenColor>();
	}
	
	// Update is called once per frame
	void Update () {
	    // Fires once per TouchEffect; it also ends shaking, and shows the result only while
	    // m_bShowResult is true.
	    if(m_fDelayTime > 0.0f && Time.time - m_fLastTime > m_fDelayTime)
        {
            m_fDelayTime    = -1.0f;
            m_bShake = false;
            if (m_bShowResult)
                                ShowScore();
        }

        // Each time the timer passes m_fShakeTime a shake roll happens, and the sound plays on
        // every roll even when the roll produces no shake.
        if(m_bShake && m_ShakeTimer.IsAbove(m_fShakeTime, true))
        {
            ShakeLeaf();
            SoundManager.Instance.PlaySound("PumpkinLeaf");
        }
	}

    public void ShowScore()
    {
        _Leaf.Display(false);

        if(Point > 1)
        {
            _SpecialProp.ShowUpAnim();
        }
        else if(Point == 1)
        {
            _Pumpkin.ShowUpAnim();
            SoundManager.Instance.PlaySound("SelectPumpkin");
        }
        else
        {
            _Frog.ShowUpAnim();
            SoundManager.Instance.PlaySound("SelectFrog");
        }
    }

    public void SetPoint(int nPoint)
    {
        Point   = nPoint;

        _SpecialProp.SetPropScore(nPoint);
    }


    public void RecoverPoint(int nPoint)
    {
        Point = nPoint;

        // Zero is treated as not revealed: Point is stored, but nothing is shown and the item
        // stays closed.
        if (nPoint == 0)
            return;

        // A special prop gets its score label through SetPoint after Recovery.
        if (Point > 1)
        {
            _SpecialProp.Recovery();
            SetPoint(nPoint);
        }
        else if (Point == 1)
        {
            _Pumpkin.Display(true);
            _Pumpkin.PlayLoopAnim();
        }
        else
        {
            _Frog.Display(true);
            _Frog.PlayLoopAnim();
        }
        m_bIsOpen = true;

        _Leaf.Display(false);
    }

    public void DarkenDisplay()
    {
        _Leaf.Display(false);

        if (Point > 1)
            _SpecialProp.PlayDarkenAnim();
        else if (Point == 1)
            _Pumpkin.PlayDarkenAnim();
        else
            _Frog.PlayDarkenAnim();
    }

    public void TouchEffect(float fDuration, int nCount)
    {
        m_fLastTime     = Time.time;
        // Example: TouchEffectTime 0.5 with nCount 3 reveals after 3 s; with nCount 0 the delay is
        // 0, which Update's positive check never accepts, so no reveal is scheduled.
        m_fDelayTime    = fDuration * nCount * 2.0f;

        _Leaf.OpenAnim();
    }

    public void Open()
    {
        m_bIsOpen   = true;
        m_bShake    = false;
    }

    public void OpenNextObj()
    {
        _SelectMgr.GetComponent<HalloWin_BG_SelectManager>().OpenNextObj();
    }

    public void EnableShakeEffect()
    {
        m_bShake = true;
    }

    void ShakeLeaf()
    {
        // The integer Random.Range excludes its upper bound, so this is a 1 in 6 chance.
        int nRandom = Random.Range(1, 7);
        if (nRandom == 1)
        {
            _Leaf.ShakeAnim();
        }
    }

    void OnPress(bool isDown)
    {
        if (!isDown)
            return;

        if (IsOpen)
            return;

        // The collider also guards against repeat presses: it is disabled before the core is told,
        // so a second press on the item returns here.
        if (!GetComponent<Collider>().enabled)
            return;

        GetComponent<Collider>().enabled = false;

        TouchEffect(TouchEffectTime, HalloWin_BG_BonusGameCore.Instance.OnTouchItem(IndexID)? 3 : 0);
    }
}
