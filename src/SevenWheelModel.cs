using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The triple-seven machine's reels. Each reel is a six-sided drum turned to show one symbol (1 to 6); Spin turns
/// them all, SetStopCover gives the result (m_iSingleReelResultAmount symbols per reel, the first is the one shown),
/// and the reels stop one after another; a prewin stop holds the named reel back and tells StartPrewinHandler and
/// StopPrewinHandler around the wait. m_bIsAllStop is set once the last reel stands.
/// </summary>
public class SevenWheelModel : MonoBehaviour
{
    /// <summary>One drum: its turning part and the symbol it shows.</summary>
    [Serializable]
    public class Reel
    {
        public Transform m_Drum;
        public int m_iSymbol = 1;
        public bool m_bIsSpinning;

        /// <summary>Turns the drum to the given angles (the face of one symbol) and holds it there.</summary>
        public void ChangeInitSymbolByID(int iAngleX, int iAngleY, int iAngleZ)
        {
            m_bIsSpinning = false;
            m_Drum.localEulerAngles = new Vector3(iAngleX, iAngleY, iAngleZ);
        }

        public void StopAt(int iSymbol)
        {
            m_iSymbol = iSymbol;
            Vector3 face = SymbolAngles(iSymbol);
            ChangeInitSymbolByID((int)face.x, (int)face.y, (int)face.z);
        }
    }

    public static event Action StartPrewinHandler;
    public static event Action StopPrewinHandler;

    public Reel[] m_Wheels = new Reel[0];
    public int m_iSingleReelResultAmount = 1;
    public bool m_bIsAllStop = true;
    public float m_fSpinSpeed = 720f;
    public float m_fStopInterval = 0.3f;
    public float m_fPrewinTime = 2f;

    private int[] m_StopCover = new int[0];

    /// <summary>The drum angles of symbols 1 to 6.</summary>
    public static Vector3 SymbolAngles(int iSymbol)
    {
        switch (iSymbol)
        {
            case 2: return new Vector3(300, 0, 0);
            case 3: return new Vector3(300, 180, 180);
            case 4: return new Vector3(0, 180, 180);
            case 5: return new Vector3(60, 180, 180);
            case 6: return new Vector3(60, 0, 0);
            default: return Vector3.zero;
        }
    }

    void Update()
    {
        foreach (Reel reel in m_Wheels)
            if (reel.m_bIsSpinning)
                reel.m_Drum.Rotate(m_fSpinSpeed * Time.deltaTime, 0f, 0f);
    }

    public void Spin()
    {
        StopAllCoroutines();
        m_bIsAllStop = false;
        foreach (Reel reel in m_Wheels) reel.m_bIsSpinning = true;
    }

    public void SetStopCover(int[] result)
    {
        m_StopCover = result;
    }

    public void StopByCoroutine()
    {
        StartCoroutine(StopReels(-1));
    }

    /// <summary>Stops the reels, holding reel iPrewinReel back for the prewin wait.</summary>
    public void StartPrewinStop(int iPrewinReel, int iPrewinSymbolID, int iFireSevenSymbolID)
    {
        StartCoroutine(StopReels(iPrewinReel));
    }

    IEnumerator StopReels(int iPrewinReel)
    {
        for (int i = 0; i < m_Wheels.Length; i++)
        {
            if (i == iPrewinReel)
            {
                if (StartPrewinHandler != null) StartPrewinHandler();
                yield return new WaitForSeconds(m_fPrewinTime);
            }
            int index = i * m_iSingleReelResultAmount;
            m_Wheels[i].StopAt(index < m_StopCover.Length ? m_StopCover[index] : m_Wheels[i].m_iSymbol);
            yield return new WaitForSeconds(m_fStopInterval);
        }
        if (iPrewinReel >= 0 && iPrewinReel < m_Wheels.Length && StopPrewinHandler != null)
            StopPrewinHandler();
        m_bIsAllStop = true;
    }
}
