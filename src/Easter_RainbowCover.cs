/*
 * Animates one wheel's lock cover: locking shows the cover sprite and fires a Lock trigger, after
 * a paused wait with a looping cue chosen by the object's name when the delay is long, and
 * unlocking fires UnLock and hides the sprite. IsLocked reports the cover's state to its owner,
 * and each animation ends by disabling the Animator through CloseAni.
 */
using UnityEngine;
using System.Collections;

public class Easter_RainbowCover : MonoBehaviour {

    public Animator _FeverAnimator;
    public SpriteRenderer _FeverCoverSprite;

    public bool IsLocked = false;
	private BgmManager.LoopMusic m_musicName = BgmManager.LoopMusic.None;

	/// <summary>
	/// Looks up the Animator and SpriteRenderer on this object, replacing any assigned in the
	/// Inspector.
	/// </summary>
	void Start ()
    {
	    _FeverAnimator = this.GetComponent<Animator>();
        _FeverCoverSprite = this.GetComponent<SpriteRenderer>();
	}

    /// <summary>
    /// can use event to loop music
    /// </summary>
    public void LockFeverWheel(float fDelay)
    {
		// Delays above 1 second pause the animator and loop a name-based cue during the wait;
		// shorter delays lock at once and ignore fDelay.
		if (fDelay > 1) 
		{
			// Looping cue is chosen by the GameObject name.
			switch (name) 
			{
				case "Up":
					m_musicName = BgmManager.LoopMusic.FEVER_LOCK_UP;
					break;
				case "Right":
					m_musicName = BgmManager.LoopMusic.FEVER_LOCK_RIGHT;
					break;
				case "Down":
					m_musicName = BgmManager.LoopMusic.FEVER_LOCK_DOWN;
					break;
				case "Left":
					m_musicName = BgmManager.LoopMusic.FEVER_LOCK_LEFT;
					break;
				case "Middle":
					m_musicName = BgmManager.LoopMusic.FEVER_LockWheel;
					break;
				default:
					break;
			}

			BgmManager.Instance.LoopPlayBgm(m_musicName);
            StartCoroutine(LockFeverWheelSpine(fDelay));
			return;
		}

        _FeverAnimator.SetTrigger("Lock");
        _FeverCoverSprite.enabled = IsLocked = true;
         StartCoroutine(CloseAni(1f));
    }

    public void UnLockFeverWheel(float fDelay)
    {
        StartCoroutine(UnlockFeverWheelSpine(fDelay));
    }

    /// <summary>
    /// Close Animator beteween each state
    /// </summary>
    IEnumerator CloseAni(float fTime)
    {
        yield return new WaitForSeconds(fTime);
        _FeverAnimator.enabled = false;
    }

    /// <summary>
    /// Toggling enabled restarts an Animator that CloseAni disabled; speed 0 holds it until the
    /// wait ends.
    /// </summary>
    IEnumerator LockFeverWheelSpine(float fDelay)
    {
        _FeverAnimator.enabled = false;
        _FeverAnimator.enabled = true;
        _FeverAnimator.speed = 0;

        yield return new WaitForSeconds(fDelay);

        BgmManager.Instance.StopBgm(m_musicName);
        _FeverAnimator.SetTrigger("Lock");
        _FeverAnimator.speed = 1;
        _FeverCoverSprite.enabled = IsLocked = true;
        StartCoroutine(CloseAni(1.5f));
    }

    /// <summary>
    /// With fDelay 0.6 the animation resumes at 0.6 s, IsLocked clears at 1.1 s and the animator is
    /// disabled at 1.2 s.
    /// </summary>
    IEnumerator UnlockFeverWheelSpine(float fDelay)
    {
        _FeverAnimator.enabled = false;
        _FeverAnimator.enabled = true;
       
        _FeverAnimator.SetTrigger("UnLock");
        _FeverAnimator.speed = 0;

        yield return new WaitForSeconds(fDelay);

        _FeverAnimator.speed = 1;
        
        StartCoroutine(CloseAni(0.6f));
        yield return new WaitForSeconds(fDelay - 0.1f);
        IsLocked = false;
        _FeverCoverSprite.enabled = false;
    }
}
