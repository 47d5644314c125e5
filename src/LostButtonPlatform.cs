using UnityEngine;

/// <summary>
/// G08 bonus: the platform with the three move buttons. Rise() brings it up (then LostMain
/// resets it for a pick); a button press reports to LostMain, which fills Moves (from the host,
/// or keeps the local Moves offline) and calls OnSelected: the pressed button's move becomes
/// PressMoveStep, every button shows its number, and after m_fShowTime the platform falls
/// (LostMain.OnPlatformFall moves the pieces).
/// </summary>
public class LostButtonPlatform : MonoBehaviour
{
    public LostMoveButton[] _Buttons = new LostMoveButton[3];
    public int[] Moves = { 1, 2, 3 };
    public bool isClick = false;
    public int PressMoveStep = 0;
    public float m_fRiseTime = 0.5f;
    public float m_fShowTime = 1.5f;

    private enum State { Idle, Rising, Showing }
    private State m_State = State.Idle;
    private Timer m_Timer = new Timer();

    public void Rise()
    {
        gameObject.SetActive(true);
        m_State = State.Rising;
        m_Timer.Reset();
    }

    public void Reset()
    {
        foreach (LostMoveButton b in _Buttons)
        {
            b.Reset();
        }
        isClick = false;
    }

    public void OnClicked()
    {
        foreach (LostMoveButton b in _Buttons)
        {
            b.DisableTouch();
        }
    }

    public void OnSelected()
    {
        for (int i = 0; i < _Buttons.Length; i++)
        {
            LostMoveButton b = _Buttons[i];
            if (i >= Moves.Length)
                continue;
            if (b.IsClick)
            {
                PressMoveStep = Moves[i];
                b.ShowNumber(Moves[i]);
            }
            else
            {
                b.Darken(Moves[i]);
            }
        }
        m_State = State.Showing;
        m_Timer.Reset();
    }

    void Update()
    {
        switch (m_State)
        {
            case State.Rising:
                if (m_Timer.IsAbove(m_fRiseTime))
                {
                    m_State = State.Idle;
                    LostMain.Instance.OnPlatformRise();
                }
                break;
            case State.Showing:
                if (m_Timer.IsAbove(m_fShowTime))
                {
                    m_State = State.Idle;
                    LostMain.Instance.OnPlatformFall();
                }
                break;
        }
    }
}
