/*
 * Shows a non-negative integer with one NGUISpriteChange per digit slot, m_numbers[0] being the
 * ones digit. Awake records the spacing between slots and the group's outer edges from their
 * positions and scales. AssignNumber writes digits from the ones slot up, then either fills the
 * remaining slots with zeros or, with m_hideZero, hides them and, for Center or Left alignment,
 * shifts the shown digits.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Number Assign")]
public class NGUINumberAssign : MonoBehaviour
{
    public enum AssignType
    {
        Right,
        Center,
        Left
    }

	[SerializeField] bool m_hideZero = false;
    [SerializeField] NGUISpriteChange[] m_numbers;
    [SerializeField] AssignType m_assign = AssignType.Right;

    int m_num = 0;
    Transform[] m_numTrans;
    float[] m_interval;

    float m_rightX;
    float m_centerX;
    float m_leftX;


    #region Public Property
    public int Number { get { return m_num; } }
    public int Digit { get { return m_numbers.Length; } }
    #endregion

    void Awake()
    {
        int digit = Digit;
        m_numTrans = new Transform[digit];
        for (int i = 0; i < digit; ++i)
        {
            m_numTrans[i] = m_numbers[i].transform;
        }

        --digit;

        m_interval = new float[digit];
        // m_interval[i] is the x distance from slot i to slot i+1, so it has one entry fewer than
        // there are slots, and at least one slot is needed.
        for (int i = 0; i < digit; m_interval[i] = m_numTrans[i].localPosition.x - m_numTrans[++i].localPosition.x) ;

        //left
        m_leftX = m_numTrans[digit].localPosition.x - m_numTrans[digit].localScale.x / 2;
            //right
        m_rightX = m_numTrans[0].localPosition.x + m_numTrans[0].localScale.x / 2;
            
        m_centerX = (m_leftX + m_rightX) / 2;
    }

    void Start()
    {
        AssignNumber(m_num, true);
    }

    #region Public Method
    public void AssignNumber(int _number, bool _force)
    {
        if (_number < 0) return;
        if (m_num == _number && !_force) return;
        m_num = _number;

        int digit = Digit;
        for (int i = 0; i < digit; ++i)
        {
            m_numbers[i].gameObject.SetActiveRecursively(true);
        }

        int renderCount = 0;
        // Digits beyond the slot count are dropped: with three slots, 1234 shows 234.
        while (_number > 0 && digit > renderCount)
        {
            m_numbers[renderCount++].ChangeSprite(_number % 10);
            _number = Mathf.FloorToInt(_number / 10);
        }

        // Zero renders no digit in the loop, so it is shown as a single 0 in the ones slot.
        if (renderCount == 0)
        {
            if (m_hideZero)
            {
                m_numbers[0].gameObject.SetActiveRecursively(true);
            }
            
            m_numbers[0].ChangeSprite(0);
            renderCount = 1;
        }

        if (m_hideZero && m_assign != AssignType.Right)
        {
            switch (m_assign)
            {
                case AssignType.Center:
                    {
                        float offset = 0;
                        // The shown width is the sum of their spacings plus half the first and
                        // last slot widths, and the ones slot is placed so that width is centred
                        // on m_centerX; two shown slots 20 wide and 20 apart give a width of 40,
                        // so the ones slot's centre lands at m_centerX + 10.
                        for (int i = 0, imax = renderCount - 1; i < imax; offset += m_interval[i++]) ;
                        offset += m_numTrans[0].localScale.x / 2 + m_numTrans[renderCount - 1].localScale.x / 2;
                        offset /= 2;
                        Vector3 lp = m_numTrans[0].localPosition;
                        lp.x = m_centerX + offset - m_numTrans[0].localScale.x / 2;
                        m_numTrans[0].localPosition = lp;
                    }
                    break;
                case AssignType.Left:
                    {
                        float offset = 0;
                        for (int i = 0, imax = renderCount - 1; i < imax; offset += m_interval[i++]) ;
                        // For Left the whole width is used, so the group starts at m_leftX.
                        offset += m_numTrans[0].localScale.x / 2 + m_numTrans[renderCount - 1].localScale.x / 2;
                        Vector3 lp = m_numTrans[0].localPosition;
                        lp.x = m_leftX + offset - m_numTrans[0].localScale.x / 2;
                        m_numTrans[0].localPosition = lp;
                    }
                    break;
            }
                        
            // Higher slots follow the moved ones slot at their recorded spacing.
            for (int i = 0, imax = m_interval.Length; i < imax; ++i)
            {                                
                Vector3 lp = m_numTrans[i + 1].localPosition;
                lp.x = m_numTrans[i].localPosition.x - m_interval[i];
                m_numTrans[i+1].localPosition = lp;                
            }            
        }

        for (; renderCount < digit; ++renderCount)
        {
            // Unused high slots are hidden, or shown as leading zeros, so 42 in three slots reads
            // 042.
            if (m_hideZero)
            {
                m_numbers[renderCount].gameObject.SetActiveRecursively(false);
            }
            else
            {
                m_numbers[renderCount].ChangeSprite(0);
            }
        }
    }

    public void AssignNumber(int _number)
    {
        AssignNumber(_number, false);
    }
    #endregion   
}
