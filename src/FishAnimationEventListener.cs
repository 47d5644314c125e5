/*
 * Relays animation events to UnityEvents assigned in the inspector, so a clip can trigger scene
 * callbacks without referencing their receivers. Each On... method skips the invoke when its event
 * field is null.
 */
using UnityEngine;
using UnityEngine.Events;

public class FishAnimationEventListener : MonoBehaviour
{
    /// <summary>
    /// This is a serializable subclass, so a UnityEvent that carries a float can be shown and wired
    /// in the inspector.
    /// </summary>
    [System.Serializable]
    public class FloatEvent : UnityEvent<float>
    { }
    public UnityEvent SwimEnd;
    public UnityEvent CatchEnd;
    public UnityEvent BiteEnd;
    public UnityEvent SpitFireEnd;
    public FloatEvent MoveFoward;

    public UnityEvent CowerEnd;

    public void OnSwimEnd()
    {
        if (SwimEnd != null)
        {
            SwimEnd.Invoke();
        }
    }

    public void OnCatchEnd()
    {
        if (CatchEnd != null)
        {
            CatchEnd.Invoke();
        }
    }

    public void OnBiteEnd()
    {
        if (BiteEnd != null)
        {
            BiteEnd.Invoke();
        }
    }

    public void OnSpitFireEnd()
    {
        if (SpitFireEnd != null)
        {
            SpitFireEnd.Invoke();
        }
    }
	public void OnCowerEnd(){
		if( CowerEnd != null )
            {
                CowerEnd.Invoke();
		}
	}

    /// <summary>
    /// The float passed by the animation event reaches MoveFoward listeners unchanged.
    /// </summary>
    public void OnMoveFoward(float Delta)
    {
        if (MoveFoward != null)
        {
            MoveFoward.Invoke(Delta);
        }
    }
}
