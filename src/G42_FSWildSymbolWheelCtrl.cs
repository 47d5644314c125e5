/*
 * Coordinates a set of G42_FSWildSymbolWheel columns. InitWheel shows the starting symbols,
 * SpinAllWheel starts every column with its own sequence, and StopAllWheel staggers the stops by
 * column, each with a stop sound. Init must supply the AudioManager before those sound coroutines
 * fire. IsWheelAllStop lets callers poll for completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class G42_FSWildSymbolWheelCtrl : MonoBehaviour
{
    public G42_FSWildSymbolWheel[] m_WildSymbolWheel;
    private int[][] m_iFakeWheelArr;
    private int[] m_iResultSymbol;

    private AudioManager m_AudioManager;

    [SerializeField]
    private float m_fWaitPlaySound;
    // Use this for initialization
    void Start()
    {

    }

    public void InitWheel(int[] m_iFSSymbolResultArr)
    {
        InitSymbol(m_iFSSymbolResultArr);
    }

    public void Init(AudioManager audio)
    {
        m_AudioManager = audio;
    }


    void InitSymbol(int[] m_iFSSymbolResultArr)
    {
        for (int i = 0; i < m_WildSymbolWheel.Length; i++)
        {
            // The input needs an entry per wheel; entry i goes to wheel i.
            m_WildSymbolWheel[i].InitSymbol(m_iFSSymbolResultArr[i]);
        }
    }

    public void SpinAllWheel(int[][] iFakeWheelArr)
    {
        m_iFakeWheelArr = iFakeWheelArr;

        for (int j = 0; j < m_WildSymbolWheel.Length; j++)
        {
            // With a delay of 0, every wheel starts together, and each reads m_iFakeWheelArr only
            // when its coroutine resumes.
            StartCoroutine(DelaySpinWheel(0, j));
        }
    }



    IEnumerator DelaySpinWheel(float fDelay, int iIndex)
    {
        yield return new WaitForSeconds(fDelay);
        m_WildSymbolWheel[iIndex].SpinSymbolWheel(m_iFakeWheelArr[iIndex]);
    }


    public void StopAllWheel(int[] resultSymbol)
    {
        m_iResultSymbol = resultSymbol;
        for (int i = 0; i < m_WildSymbolWheel.Length; i++)
        {
            // Wheel i stops after 0.5 * i seconds and its sound plays after (0.5 +
            // m_fWaitPlaySound) * i. With 0.2, wheel 2 stops at 1.0 s and sounds at 1.4 s, and
            // wheel 0 has no delay for either.
            StartCoroutine(DelayStopWheel(0.5f * i, i));

            StartCoroutine(DelayStopWheelSound((0.5f + m_fWaitPlaySound) * i, i));
        }
        
    }


    IEnumerator DelayStopWheel(float fDelay, int iStopwheelIndex)
    {
        yield return new WaitForSeconds(fDelay);
        m_WildSymbolWheel[iStopwheelIndex].StopNumWheel(m_iResultSymbol[iStopwheelIndex]);
    }

    IEnumerator DelayStopWheelSound(float fDelay, int iStopwheelIndex)
    {
        yield return new WaitForSeconds(fDelay);
        m_AudioManager.PlaySoundListOneShot(3, 1f);
    }

    public bool IsWheelAllStop()
    {
        for (int i = 0; i < m_WildSymbolWheel.Length; i++)
        {
            // A wheel reports STOPPED as its bounce begins, so this can return true while a bounce
            // still plays; an empty array gives true.
            if (m_WildSymbolWheel[i].GetState() != G42_FSWildSymbolWheel.SymbolWheelState.STOPPED)
                return false;
        }

        return true;
    }

}
