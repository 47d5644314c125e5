using UnityEngine;

/// <summary>
/// Base of a title's free game. It registers itself with FreeGameAgent; when free spins start the
/// host sets IsStarted, when they end IsEnding, and lets PlayPerform run (its return value is the
/// time the scenery change takes); between, it asks CheckFreeHaveChanged after each spin.
/// </summary>
public class FreeGameBase : MonoBehaviour
{
    private bool m_bIsStarted;
    private bool m_bIsChanged;
    private bool m_bIsEnding;

    public virtual bool IsStarted
    {
        get { return m_bIsStarted; }
        set { m_bIsStarted = value; }
    }

    public virtual bool IsRunning { get { return false; } }
    public virtual bool IsEnding
    {
        get { return m_bIsEnding; }
        set { m_bIsEnding = value; }
    }

    public virtual bool IsChanged
    {
        get { return m_bIsChanged; }
        set { m_bIsChanged = value; }
    }

    protected virtual void OnEnable()
    {
        FreeGameAgent.Instance.FreeGame = this;
    }

    protected virtual void OnDisable()
    {
        if (FreeGameAgent.Instance.FreeGame == this)
        {
            FreeGameAgent.Instance.FreeGame = null;
        }
    }

    public virtual bool CheckFreeHaveChanged(int[] nResultAry)
    {
        return false;
    }

    public virtual float PlayPerform(int[] nResultAry)
    {
        return 0f;
    }
}
