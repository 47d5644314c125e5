/*
 * Drives one vertical strip of UISprite symbols through a spin-and-stop cycle, and Update advances
 * it each frame through the SymbolWheelState machine. SpinSymbolWheel supplies the sequence of
 * symbol numbers fed onto the strip and enters SPINNING. StopNumWheel stores the result and enters
 * BEGINTOSTOP. From there the strip keeps spinning until the lowest sprite suits the result,
 * writes the result onto the sprite above it, slides down, snaps the rows into place and bounces.
 * All position math shares m_dStartPos and m_dObjDistance, so the rows sit at m_dStartPos,
 * m_dStartPos - m_dObjDistance and so on downward. Symbol numbers become sprite names only through
 * SymbolIndexToSpriteName.
 */
using UnityEngine;
using System.Collections;

public class G42_FSWildSymbolWheel : MonoBehaviour
{
    /// <summary>
    /// SetSprite and CorrectStopPos index elements 0 to 2 directly, so at least three sprites are
    /// needed.
    /// </summary>
    public UISprite[] m_Symbol;
    /// <summary>
    /// Y of the top row; with the defaults 60 and 100, a three-symbol strip sits at 60, -40 and
    /// -140.
    /// </summary>
    private double m_dStartPos = 60.0f;
    [SerializeField]
    private double m_dObjDistance = 100;
    /// <summary>
    /// Each spinning Update moves the strip by Time.fixedDeltaTime times this value, e.g. 0.02 *
    /// 1000 = 20 units, whatever the real frame time.
    /// </summary>
    [SerializeField]
    private double m_dSpinSpeed = 1000;


    /// <summary>
    /// Each sprite that wraps to the top takes the next entry of this array, cycling back to 0 at
    /// the end.
    /// </summary>
    private int[] m_iFakeWheelArr; //the NO. in WheelArr
    /// <summary>
    /// Set by StopNumWheel; 0, like any number SymbolIndexToSpriteName does not map, shows the
    /// empty sprite.
    /// </summary>
    private int m_iSymbolResult;
    /// <summary>
    /// Number of frames each half of the bounce lasts.
    /// </summary>
    private int m_iBounceDis = 5;
    /// <summary>
    /// Kept between calls, and GetWheelResultIndex starts its search from the previous value.
    /// </summary>
    private int iBottomIndex = 0;
    /// <summary>
    /// Step per frame, later halved and negated by the bounce coroutines.
    /// </summary>
    private double m_dCurrentSpinSpeed = 0;
    /// <summary>
    /// Persists across spins, so a new spin continues the sequence where the last one stopped.
    /// </summary>
    private int m_iFakeWheelCurrentIndex;
    private int m_iInitSymbol;
    private SymbolWheelState m_SymbolWheelstate;

    /// <summary>
    /// STOPPED is set as the bounce starts; WheelState does nothing for NONE, END, INIT and
    /// STOPPED.
    /// </summary>
    public enum SymbolWheelState
    {
        NONE,
        INIT,
        SPINNING,
        BEGINTOSTOP,
        SPINTOMID,
        BOUNCING,
        STOPPED,
        END
    }


    void Start()
    {
        InitWheelPos();
    }



    void Update()
    {
        WheelState();

        SetSprite();
    }


    public void SetSprite()
    {
        // The column is rewritten only when all three sprites show "MG_Symbol_006", the name
        // SymbolIndexToSpriteName gives for 15. After InitSymbol(15), for example, the middle
        // keeps 15 and the outer two become empty, so the check stops matching on later frames.
        if (m_Symbol[0].spriteName == "MG_Symbol_006" && m_Symbol[1].spriteName == "MG_Symbol_006"
            && m_Symbol[2].spriteName == "MG_Symbol_006")
        {
            m_Symbol[1].spriteName = SymbolIndexToSpriteName(m_iInitSymbol);

            // A nonzero init symbol gets empty neighbours. For 0, Random.Range(16, 20) excludes
            // 20, so each neighbour gets 16 to 19, named "MG_Symbol_007" to "MG_Symbol_010".
            if (m_iInitSymbol != 0)
            {
                m_Symbol[0].spriteName = SymbolIndexToSpriteName(0);
                m_Symbol[2].spriteName = SymbolIndexToSpriteName(0);
            }
            else
            {
                m_Symbol[0].spriteName = SymbolIndexToSpriteName(Random.Range(16, 20));
                m_Symbol[2].spriteName = SymbolIndexToSpriteName(Random.Range(16, 20));
            }
        }
    }


    /// <summary>
    /// Puts the same symbol on every sprite; SetSprite may adjust them on the next Update.
    /// </summary>
    public void InitSymbol(int symbol)
    {
        m_iInitSymbol = symbol;
        for (int i = 0; i < m_Symbol.Length; i++)
        {
            m_Symbol[i].spriteName = SymbolIndexToSpriteName(symbol);
        }
    }


    void WheelState()
    {
        // INIT and STOPPED match no branch below, so only SPINNING and the three stop states move
        // anything.
        if (m_SymbolWheelstate == SymbolWheelState.NONE || m_SymbolWheelstate == SymbolWheelState.END)
            return;

        if (m_SymbolWheelstate == SymbolWheelState.SPINNING)
        {
            SpinWheel();
        }
        else if (m_SymbolWheelstate == SymbolWheelState.SPINTOMID ||
              m_SymbolWheelstate == SymbolWheelState.BEGINTOSTOP ||
              m_SymbolWheelstate == SymbolWheelState.BOUNCING)
        {
            Stopping();
        }

    }


    /// <summary>
    /// The elements are copied into a new array, so later changes to the caller's array do not
    /// reach the strip. The index continues from the previous spin unless it is past the end of the
    /// new array.
    /// </summary>
    public void SpinSymbolWheel(int[] arr)
    {
        m_iFakeWheelArr = arr;
        m_iFakeWheelArr = new int[arr.Length];
        for (int i = 0; i < arr.Length; i++) {
            m_iFakeWheelArr[i] = arr[i];
        }
        if (m_iFakeWheelCurrentIndex >= m_iFakeWheelArr.Length)
            m_iFakeWheelCurrentIndex = 0;
        m_SymbolWheelstate = SymbolWheelState.SPINNING;
    }


    //Spinning
    void SpinWheel()
    {
        // Moving comes before wrapping, so a sprite that reaches the bottom threshold in this step
        // jumps to the top in the same frame.
        SpinWheelTransferPos();
        SpinWheelSwitchToTop();
    }


    //Stopping
    void Stopping()
    {
        if (m_SymbolWheelstate == SymbolWheelState.BEGINTOSTOP)
        {
            GetWheelResultIndex();
        }
        else if (m_SymbolWheelstate == SymbolWheelState.SPINTOMID)
        {
            SpinToMid();
        }
        else if (m_SymbolWheelstate == SymbolWheelState.BOUNCING)
        {
            Bounce();
        }
    }



    void Bounce() //Bouncing
    {
        // The state becomes STOPPED in the same frame the coroutine starts, so Bounce runs once,
        // and GetState reports STOPPED for the roughly 2 * m_iBounceDis frames in which the
        // sprites still move.
        StartCoroutine(BounceDown());
        m_SymbolWheelstate = SymbolWheelState.STOPPED;
    }


    IEnumerator BounceDown()
    {
        // Example: with a last step of 20, the strip moves down 10 per frame for 5 frames (50
        // units), then BounceUp moves it up the same 50 and it ends where CorrectStopPos placed
        // it.
        m_dCurrentSpinSpeed /= 2;
        for (int i = 0; i < m_iBounceDis; i++)
        {
            SpinWheelTransferPos(false);
            yield return new WaitForEndOfFrame();
        }

        StartCoroutine(BounceUp());

    }


    IEnumerator BounceUp()
    {
        // SpinWheelTransferPos subtracts the speed, so the negated value moves the sprites up.
        m_dCurrentSpinSpeed = -m_dCurrentSpinSpeed;
        for (int i = 0; i < m_iBounceDis; i++)
        {
            SpinWheelTransferPos(false);
            yield return new WaitForEndOfFrame();
        }
    }


    //Setting

    public void InitWheelPos()
    {
        for (int i = 0; i < m_Symbol.Length; i++)
        {
            float posX = 0.0f;
            // Sprite i goes to m_dStartPos - m_dObjDistance * i, keeping its z; Start calls this
            // once.
            float posY = (float)(m_dStartPos - m_dObjDistance * i);
            float posZ = m_Symbol[i].gameObject.transform.localPosition.z;

            m_Symbol[i].gameObject.transform.localPosition = new Vector3(posX, posY, posZ);
        }
    }



    void GetWheelResultIndex()
    {
        // Looks for the lowest y, comparing against the previous iBottomIndex; on a tie the
        // earlier pick stays.
        for (int i = 0; i < m_Symbol.Length; i++)
        {
            if (m_Symbol[i].transform.localPosition.y < m_Symbol[iBottomIndex].transform.localPosition.y)
                iBottomIndex = i;
        }

        // && binds tighter than ||, so there are two cases: an empty lowest sprite with a nonzero
        // result, or a non-empty lowest sprite with result 0. Otherwise one more spin step runs
        // and the check repeats next frame.
        if (m_Symbol[iBottomIndex].spriteName == "MG_Symbol_empty" && m_iSymbolResult != 0 || 
            m_Symbol[iBottomIndex].spriteName != "MG_Symbol_empty" && m_iSymbolResult == 0)
        {
            // Spinning moves sprites down and wraps them to the top, so sprite iBottomIndex - 1,
            // cyclically, is the one just above the bottom.
            SetResultSymbol();
            m_SymbolWheelstate = SymbolWheelState.SPINTOMID;
        }
        else
        {
            SpinWheel();
        }
    }


    /// <summary>
    /// useDefault recomputes the step; the bounce passes false to keep the halved or negated
    /// m_dCurrentSpinSpeed.
    /// </summary>
    public void SpinWheelTransferPos(bool useDefault = true)
    {
        if (useDefault)
            m_dCurrentSpinSpeed = Time.fixedDeltaTime * m_dSpinSpeed;

        for (int i = 0; i < m_Symbol.Length; i++)
        {
            double posX = 0;
            double posY = m_Symbol[i].transform.localPosition.y - m_dCurrentSpinSpeed;
            double posZ = m_Symbol[i].transform.localPosition.z;
            m_Symbol[i].transform.localPosition = new Vector3((float)posX, (float)posY, (float)posZ);
        }
    }

    public void SpinWheelSwitchToTop()
    {
        for (int i = 0; i < m_Symbol.Length; i++)
        {
            // The threshold is the lowest row, -140 with the defaults. A sprite at or below it
            // jumps to m_dStartPos + m_dObjDistance (160), one row above the top.
            if (m_Symbol[i].transform.localPosition.y <= m_dStartPos -  m_dObjDistance * (m_Symbol.Length - 1))
            {
                double posX = 0;
                double posY = m_dStartPos + m_dObjDistance;
                double posZ = m_Symbol[i].transform.localPosition.z;
                m_Symbol[i].transform.localPosition = new Vector3((float)posX, (float)posY, (float)posZ);



                //Transfer To Another Number
                if (m_iFakeWheelArr == null) {
                    Debug.LogError("m_iFakeWheelArr = null");
                    return;
                }
                // The sprite has already been moved up when this check runs, so with a null array
                // it stays repositioned but keeps its old name.
                m_Symbol[i].spriteName = SymbolIndexToSpriteName(m_iFakeWheelArr[m_iFakeWheelCurrentIndex]);
                m_iFakeWheelCurrentIndex++;
                if (m_iFakeWheelCurrentIndex >= m_iFakeWheelArr.Length)
                    m_iFakeWheelCurrentIndex = 0;
                // At most one sprite wraps per call.
                break;
            }
        }
    }



    string SymbolIndexToSpriteName(int index)
    {
        // Numbers 1, 2 and 10 to 20 become "MG_Symbol_0" plus a two-digit suffix: 10 gives
        // "MG_Symbol_001", 15 gives "MG_Symbol_006", 1 gives "MG_Symbol_012". Any other number,
        // including 0 and negatives, gives "MG_Symbol_empty".
        string prefix = "MG_Symbol_0";
        string postfix = "";
        if (index == 1)
            postfix = "12";
        else if (index == 2)
            postfix = "13";
        else if (index == 10)
            postfix = "01";
        else if (index == 11)
            postfix = "02";
        else if (index == 12)
            postfix = "03";
        else if (index == 13)
            postfix = "04";
        else if (index == 14)
            postfix = "05";
        else if (index == 15)
            postfix = "06";
        else if (index == 16)
            postfix = "07";
        else if (index == 17)
            postfix = "08";
        else if (index == 18)
            postfix = "09";
        else if (index == 19)
            postfix = "10";
        else if (index == 20)
            postfix = "11";
        else
            prefix = "MG_Symbol_empty";

        return prefix + postfix;
    }

    void SpinToMid()
    {
        // Sliding continues while the lowest sprite is above the lowest row; the last step can
        // overshoot by up to one step, and CorrectStopPos removes that.
        if (m_Symbol[iBottomIndex].transform.localPosition.y > m_dStartPos - m_dObjDistance * (m_Symbol.Length - 1))
        {
            SpinWheelTransferPos();
        }
        else
        {
            CorrectStopPos();
            m_SymbolWheelstate = SymbolWheelState.BOUNCING;
        }
    }


    void CorrectStopPos()
    {
        // Snaps three sprites to exact rows: the sprite before the bottom one, wrapping to the
        // last, goes to the middle row; the one before that goes to the top; the bottom one goes
        // to the lowest row. For iBottomIndex 0 of three sprites: sprite 2 goes to -40, sprite 1
        // to 60 and sprite 0 to -140.
        int currentIndex = iBottomIndex - 1;
        if (currentIndex < 0)
            currentIndex = m_Symbol.Length - 1;
        float posX = 0.0f;
        float posY = (float)(m_dStartPos - m_dObjDistance);
        float posZ = m_Symbol[currentIndex].transform.localPosition.z;
        m_Symbol[currentIndex].transform.localPosition = new Vector3(posX, posY, posZ);

        // When iBottomIndex - 2 is negative, iBottomIndex + 1 is used, which for three sprites is
        // the same cyclic neighbour (0 gives 1, 1 gives 2).
        currentIndex = iBottomIndex - 2;
        if (currentIndex < 0)
            currentIndex = iBottomIndex + 1;
        posX = 0.0f;
        posY = (float)m_dStartPos;
        posZ = m_Symbol[currentIndex].transform.localPosition.z;
        m_Symbol[currentIndex].transform.localPosition = new Vector3(posX, posY, posZ);


        currentIndex = iBottomIndex;
        posX = 0.0f;
        posY = (float)(m_dStartPos - m_dObjDistance*2);
        posZ = m_Symbol[currentIndex].transform.localPosition.z;
        m_Symbol[currentIndex].transform.localPosition = new Vector3(posX, posY, posZ);
    }


    void SetResultSymbol()
    {
        // CorrectStopPos later places this sprite in the middle row.
        if ((iBottomIndex - 1) >= 0)
            m_Symbol[iBottomIndex - 1].spriteName = SymbolIndexToSpriteName(m_iSymbolResult);
        else
            m_Symbol[m_Symbol.Length -1].spriteName = SymbolIndexToSpriteName(m_iSymbolResult);
    }


    public SymbolWheelState GetState()
    {
        return m_SymbolWheelstate;
    }

    public void StopNumWheel(int resultNum)
    {
        // The spin continues after this; GetWheelResultIndex decides on a later frame when
        // stopping begins.
        m_iSymbolResult = resultNum;
        m_SymbolWheelstate = SymbolWheelState.BEGINTOSTOP;
    }
}
