/*
 * Drops a spider on a tween and pulls it back up. MoveDown tweens it down by a distance picked on
 * wake (360 to 419 units) and plays its sound one second later when sound is on. After a random
 * wait of 2 to 5 whole seconds, Update calls MoveUp to raise it by the same distance.
 */
using UnityEngine;

public class HalloWin_BG_Spider : MonoBehaviour {

    public int _MoveDistacne;

    TweenPosition   m_twpSpider;
    float           m_fLastTime;

    bool             m_bIsDown = false;
    float   m_fDelayTime        = -1.0f;
    float   m_fPlaySoundTime    = -1.0f;

    public bool IsMoveDown { get { return m_bIsDown; } }

	// Use this for initialization
	void Awake () {
        m_twpSpider = gameObject.GetComponent<TweenPosition>();
        _MoveDistacne   = Random.Range(360, 420);
	}
	
	// Update is called once per frame
	void Update () {
	    // Both timers count from the time of MoveDown; setting each to -1 makes it fire once.
	    if(m_fDelayTime > 0.0f && Time.time - m_fLastTime > m_fDelayTime)
        {
            m_fDelayTime    = -1.0f;

            if(m_bIsDown)
            {
                MoveUp();
            }
        }

        if(m_fPlaySoundTime > 0.0f && Time.time - m_fLastTime > m_fPlaySoundTime)
        {
            if (GameManager.Instance.m_bIsSoundOn)
                GetComponent<AudioSource>().Play();
            m_fPlaySoundTime    = -1.0f;
        }
	}

    public void MoveDown()
    {
        m_twpSpider.enabled = false;
        m_twpSpider.Reset();

        // From and to are taken from the current position, so a call made mid-tween starts from
        // wherever the spider is.
        m_twpSpider.from    = transform.localPosition;
        m_twpSpider.to      = new Vector3(transform.localPosition.x,
            transform.localPosition.y - _MoveDistacne, transform.localPosition.z);

        m_fPlaySoundTime    = 1.0f;
        m_fDelayTime        = Random.Range(2, 6);
        m_fLastTime         = Time.time;
        m_bIsDown           = true;
        m_twpSpider.enabled = true;
    }

    public void MoveUp()
    {
        m_twpSpider.enabled = false;
        m_twpSpider.Reset();

        m_twpSpider.from    = transform.localPosition;
        m_twpSpider.to      = new Vector3(transform.localPosition.x,
            transform.localPosition.y + _MoveDistacne, transform.localPosition.z);

        m_bIsDown = false;
        m_twpSpider.enabled = true;
    }
}
