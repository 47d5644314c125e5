/*
 * Plays fire animations over scatter symbols ("MG_Symbol_013") on one reel, and each Update drives
 * them from this object's G42_Wheel status and the WheelManager's reels. While the reel moves, an
 * overlay sprite above each scatter loops through the "MG_Symbol_013a_" frames. Once the reel
 * stops, the overlays switch to a single play of "MG_Symbol_013b_" that hides at its end. Start
 * finds the reel index by matching the object name to "Wheel_" plus an index and subscribes to
 * that reel's stop event; OnDestroy removes the handler.
 */
using UnityEngine;
using System.Collections;

public class G42_PrewinAnim : MonoBehaviour
{
    [SerializeField]
    private WheelManager m_WheelManager;
    [SerializeField]
    private WheelStateController m_WheelStateController;

    [SerializeField]
    private UISprite[] m_SymbolSprite;

    [SerializeField]
    private UISprite[] m_SpriteAnim;

    /// <summary>
    /// Stays -1 if no reel name matches.
    /// </summary>
    private int m_iWheelIndex = -1;

    /// <summary>
    /// While true, the next PlayFireEffect call restarts the looped animation; it is cleared there
    /// and set again when reel 4 stops.
    /// </summary>
    private bool m_bResetFireEffect = true;

    /// <summary>
    /// Makes CheckAndPlayScatterInSound run once per stop.
    /// </summary>
    private bool m_bStopEffectPlayed;

    UISpriteAnimationPlus m_UISpriteAnimationPlus;
    UISpriteAnimationPlus m_SpAnimPlus;
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < m_SpriteAnim.Length; i++)
        {
            m_SpriteAnim[i].gameObject.SetActive(false);
        }
        if (m_WheelManager != null)
        {
            for (int i = 0; i < m_WheelManager.Wheels.Length; i++)
            {
                // For example, an object named "Wheel_2" subscribes to Wheels[2] only.
                if (gameObject.name == ("Wheel_" + i).ToString())
                {
                    m_WheelManager.Wheels[i].OnWheelDownEvent += PlayScatterStopSound;
                    m_iWheelIndex = i;
                }
            }
        }
        else
        {
            Debug.LogError("m_WheelManager = null");
        }
    }
	
    // Update is called once per frame
    void Update()
    {
        ScatterPrewinFireAnim();
    }

    void ScatterPrewinFireAnim()
    {
        // Looks up G42_Wheel on this object every frame, so that component must be present.
        if (gameObject.GetComponent<G42_Wheel>().Status != UniWheelState.STOPPED)
        {
            PlayFireEffect();
            m_bStopEffectPlayed = false;
        }
        else
        {
			
            if (!m_bStopEffectPlayed)
            {
                CheckAndPlayScatterInSound();
                m_bStopEffectPlayed = true;
            }
			
            for (int i = 0; i < m_SpriteAnim.Length; i++)
            {
				
                // Each overlay whose loop has reached frame "MG_Symbol_013a_19" switches to the
                // once-played 013b frames, unless the reel is shiny.
                if (m_SpriteAnim[i] && m_SpriteAnim[i].spriteName == "MG_Symbol_013a_19" && !gameObject.GetComponent<G42_Wheel>().ShinyNow)
                {
                    m_SpriteAnim[i].spriteName = "MG_Symbol_013b_20";
                    m_UISpriteAnimationPlus = m_SpriteAnim[i].gameObject.GetComponent<UISpriteAnimationPlus>();
                    m_UISpriteAnimationPlus.style = UITweener.Style.Once;
                    m_UISpriteAnimationPlus.namePrefix = "MG_Symbol_013b_";
                    m_UISpriteAnimationPlus.hideWhenEnd = true;
                }
				
                // Two conditions switch every overlay at once: wheels 0 and 2 stopped with 2 not
                // shiny, or wheel 4 stopped. This needs at least five reels, and the checks repeat
                // for each overlay because they sit inside the loop.
                if (m_WheelManager.Wheels[0].Status == UniWheelState.STOPPED && 
                    m_WheelManager.Wheels[2].Status == UniWheelState.STOPPED &&
                    !m_WheelManager.Wheels[2].ShinyNow)
                {
                    for (int j = 0; j < m_SpriteAnim.Length; j++)
                    {
                        m_SpriteAnim[j].spriteName = "MG_Symbol_013b_20";
                        m_UISpriteAnimationPlus = m_SpriteAnim[j].gameObject.GetComponent<UISpriteAnimationPlus>();
                        m_UISpriteAnimationPlus.style = UITweener.Style.Once;
                        m_UISpriteAnimationPlus.namePrefix = "MG_Symbol_013b_";
                        m_UISpriteAnimationPlus.hideWhenEnd = true;
                    }
                }
                if (m_WheelManager.Wheels[4].Status == UniWheelState.STOPPED)
                {
                    for (int k = 0; k < m_SpriteAnim.Length; k++)
                    {
                        m_SpriteAnim[k].spriteName="MG_Symbol_013b_20";
                        m_UISpriteAnimationPlus = m_SpriteAnim[k].gameObject.GetComponent<UISpriteAnimationPlus>();
                        m_UISpriteAnimationPlus.style = UITweener.Style.Once;
                        m_UISpriteAnimationPlus.namePrefix = "MG_Symbol_013b_";
                        m_UISpriteAnimationPlus.hideWhenEnd = true;
                    }
                    // Only reel 4 stopping re-arms the reset, so the next spin restarts the loop
                    // from frame 00.
                    m_bResetFireEffect = true;
                }
            }
        }
    }

    void CheckAndPlayScatterInSound()
    {
    }

    void PlayFireEffect()
    {
        if (m_bResetFireEffect)
        {
            m_bResetFireEffect = false;
            // Overlay i pairs with symbol sprite i, so m_SpriteAnim needs at least as many entries
            // as m_SymbolSprite.
            for (int i = 0; i < m_SymbolSprite.Length; i++)
            {
                m_SpriteAnim[i].spriteName = "MG_Symbol_013a_00";
                m_SpAnimPlus = m_SpriteAnim[i].gameObject.GetComponent<UISpriteAnimationPlus>();
                m_SpAnimPlus.Reset();
                m_SpAnimPlus.enabled = true;
                m_SpAnimPlus.style = UITweener.Style.Loop;
                m_SpAnimPlus.namePrefix = "MG_Symbol_013a_";
                m_SpAnimPlus.hideWhenEnd = false;
            }
        }
        for (int i = 0; i < m_SymbolSprite.Length; i++)
        {
            if (m_SymbolSprite[i].spriteName == "MG_Symbol_013")
			{
				m_SpriteAnim[i].gameObject.SetActive(true);
                m_SpriteAnim[i].enabled = true;
                Vector3 bossPos = m_SymbolSprite[i].gameObject.transform.localPosition;
                // Places the overlay 39 units above the scatter, keeping the overlay's own z.
                m_SpriteAnim[i].gameObject.transform.localPosition = new Vector3(bossPos.x, bossPos.y+39f, m_SpriteAnim[i].gameObject.transform.localPosition.z);
			}
			else
			{
                m_SpriteAnim[i].gameObject.SetActive(false);
			}
        }
    }

    void PlayScatterStopSound()
    {
        StartCoroutine(DelayPlayScatterStopSound());
    }
    IEnumerator DelayPlayScatterStopSound()
    {
        bool PlaySound = false;
        // Re-checks every 0.1 s by starting a fresh coroutine and ending this one, until
        // WheelManager reports the reel stopped.
        if (!m_WheelManager.IsStopSingle(m_iWheelIndex))
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(DelayPlayScatterStopSound());
            yield break;
        }

        if (!PlaySound)
        {
            for (int i = 0; i < m_SymbolSprite.Length; i++)
            {
                if (m_SymbolSprite[i].spriteName == "MG_Symbol_013")
                {
                    int iSpriteWheelIndex = 0;
                    // A scatter's rank is the count of sprites strictly lower than it; the search
                    // ends at the first scatter ranked 2 to 5.
                    for (int j = 0; j < m_SymbolSprite.Length; j++)
                    {
                        if (m_SymbolSprite[i].transform.localPosition.y > m_SymbolSprite[j].transform.localPosition.y)
                            iSpriteWheelIndex++;
                    }
                    if (iSpriteWheelIndex >= 2 && iSpriteWheelIndex <= 5)
                    {
                        PlaySound = true;
                        break;
                    }
                }
            }
        }
    }

    void OnDestroy()
    {
        if (m_WheelManager != null)
        {
            for (int i = 0; i < m_WheelManager.Wheels.Length; i++)
            {
                // Runs over every reel although only one was subscribed; removing a handler that
                // is not attached leaves the delegate unchanged.
                if (m_WheelManager.Wheels[i].OnWheelDownEvent != null)
                    m_WheelManager.Wheels[i].OnWheelDownEvent -= PlayScatterStopSound;
            }
        }
    }
}
