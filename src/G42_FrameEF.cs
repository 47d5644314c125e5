/*
 * Shows a multiplier on every label and flashes a shine object. The shine is hidden at Start,
 * shown m_fWaitToPlayEffect seconds after PlayNumEffect, and hidden again m_fWaitTimeToCloseEffect
 * seconds later; ResetEffect hides it at once.
 */
using UnityEngine;
using System.Collections;

public class G42_FrameEF : MonoBehaviour
{
    
    [SerializeField]
    private GameObject m_ShineEffect;

    [SerializeField]
    private float m_fWaitToPlayEffect;

    [SerializeField]
    private float m_fWaitTimeToCloseEffect;

    [SerializeField]
    private UILabelPlus[] m_NumResult;
    // Use this for initialization
    void Start()
    {
        m_ShineEffect.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayNumEffect(int num)
    {
        for (int i = 0; i < m_NumResult.Length; i++)
        {
            // For example, 3 gives "x3".
            m_NumResult[i].text = "x" + num;
        }
        StartCoroutine(WaitToPlayNumEffect());
    }

    public void ResetEffect()
    {
        // Coroutines already started keep running, so a pending one can still show or hide the
        // shine afterwards.
        m_ShineEffect.SetActive(false);
    }


    IEnumerator WaitToPlayNumEffect()
    {
        yield return new WaitForSeconds(m_fWaitToPlayEffect);
        m_ShineEffect.SetActive(true);
        StartCoroutine(CloseWinScoreEffect());
    }


    IEnumerator CloseWinScoreEffect()
    {
        yield return new WaitForSeconds(m_fWaitTimeToCloseEffect);
        m_ShineEffect.SetActive(false);
    }
}
