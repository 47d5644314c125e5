/*
 * Drives a row of LED sprite objects in one of two modes: white with their alpha tweens running,
 * or stepping through a color list at a fixed interval with the tweens stopped. Awake caches each
 * LED's TweenAlpha and Start hides every LED. SetLEDActive picks the mode. While cycling,
 * LateUpdate calls UpdateColor each time the shared timer passes the gap, and UpdateColor restarts
 * the timer and moves a wrapping index through m_RandomColor.
 */
using UnityEngine;

public class SevenSlotLED : MonoBehaviour {

    #region Member Var
    public GameObject[] m_LED_List;
    public Color[] m_RandomColor;
    float m_fColorTimeGap;

    public bool m_bRandomColor;
    public int m_bRandomColorIndex;

    TweenAlpha[] m_TweenAlphaList;

    Timer m_Timer = new Timer();
    #endregion


    #region Unity Event
    void Awake () {

        if (m_LED_List != null) {
            // Parallel to m_LED_List, so slot i holds the tween of LED i, and a null LED leaves a
            // null slot.
            m_TweenAlphaList = new TweenAlpha[m_LED_List.Length];
            for (int i = 0; i < m_LED_List.Length; ++i) {
                if (m_LED_List[i] != null) {
                    m_TweenAlphaList[i] = m_LED_List[i].GetComponent<TweenAlpha>();
                }
            }
        }
	}

    void Start () {
        SetLEDActive(false, false);
	}

	void LateUpdate () {

        if (m_bRandomColor && m_Timer.IsAbove(m_fColorTimeGap)) {
            Proccess();
        }
	}

    void Proccess () {

          UpdateColor();
    }
    #endregion


    public void SetLEDActive ( bool bActive , bool bRandColor , float fShingGap = 0.1f) {

        for (int i = 0; i < m_LED_List.Length; ++i) {
            m_LED_List[i].SetActive(bActive);
        }

        if (!bActive) {
            return;
        }

        // Stored only when activating, and used both as the color-step interval and as the tween
        // duration, so it must be set before SetTweenAlphaActive runs.
        m_fColorTimeGap = fShingGap;


        m_bRandomColor = bRandColor;

        if (!m_bRandomColor) {
            ChangeColor(Color.white);
            SetTweenAlphaActive(true);
        } else {

            m_bRandomColorIndex = 0;
            UpdateColor();
            SetTweenAlphaActive(false);
        }
    }

    void SetTweenAlphaActive (bool bActive) {

        for (int i = 0; i < m_TweenAlphaList.Length; ++i) {
            m_TweenAlphaList[i].enabled = bActive;
            m_TweenAlphaList[i].Reset();
            m_TweenAlphaList[i].duration = m_fColorTimeGap;
        }       
    }

    void UpdateColor () {

        // An empty or missing color list returns before the timer reset, so nothing changes color.
        if (m_RandomColor == null || m_RandomColor.Length <= m_bRandomColorIndex) {
            return;
        }

        m_Timer.Reset();

        ChangeColor(m_RandomColor[m_bRandomColorIndex]);

        ++m_bRandomColorIndex;
        // Wraps the index, so with three colors the sequence is 0, 1, 2, 0.
        m_bRandomColorIndex = m_bRandomColorIndex >= m_RandomColor.Length ? 0 : m_bRandomColorIndex;
    }

    void ChangeColor ( Color pColor ) {

        for (int i = 0; i < m_LED_List.Length; ++i) {
            UISprite pSprite = m_LED_List[i].GetComponent<UISprite>();
            if (pSprite != null) {
                pSprite.color = pColor;
            }
        }
    }
}
