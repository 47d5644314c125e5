/*
 * Plays a celebration message animation. From Start, two light objects alternate every 0.4 seconds
 * after a 0.2-second delay, and the content label is fitted after 0.02 seconds. The champagne
 * animations and open objects start at 0.55 seconds, both water objects appear at 1.10 seconds,
 * and the audio plays when the game's sound is on. OnDestroy stops the repeating light toggle.
 */
using UnityEngine;
using System.Collections;

public class WebNormalMsgControl : MonoBehaviour {
    public GameObject[] m_ObjLightAry;
    public GameObject[] m_ChamAry = new GameObject[4];
    public GameObject[] m_OpenAry = new GameObject[2];
    public GameObject m_ObjRightWater;
    public GameObject m_ObjLeftWater;
    public UILabelPlus m_Content;
    private short m_LightType = 0;
    public AudioSource m_Audio;

    void Start () 
    {
        InvokeRepeating("ChangeLight", 0.2f, 0.4f);
        StartCoroutine(OpenChampagne(0.55f));
        StartCoroutine(OpenWater(1.10f));
        StartCoroutine(SetLabelSize(0.02f));
        if (GameManager.Instance != null && GameManager.Instance.m_bIsSoundOn && m_Audio != null)
        { m_Audio.Play(); }
	}
	
    /// <summary>
    /// Needs at least two entries in m_ObjLightAry; while either of the first two is null, nothing
    /// changes and m_LightType keeps its value.
    /// </summary>
    void ChangeLight()
    {
        if (m_LightType == 0)
        {
            if (m_ObjLightAry[0] != null && m_ObjLightAry[1] != null)
            {
                m_ObjLightAry[0].SetActive(true);
                m_ObjLightAry[1].SetActive(false);
                m_LightType = 1;
            }
        }
        else
        {
            if (m_ObjLightAry[0] != null && m_ObjLightAry[1] != null)
            {
                m_ObjLightAry[0].SetActive(false);
                m_ObjLightAry[1].SetActive(true);
                m_LightType = 0;
            }
        }
    }
    private IEnumerator SetLabelSize(float _fDelay)
    { 
        yield return new WaitForSeconds(_fDelay);
        if (m_Content != null)
        {
            // Fits the content label into a 530 by 35 area.
            BaseFunc.FitLabelFontSize(m_Content, new Vector2(530, 35), true, false);
        }
    }
    private IEnumerator OpenChampagne(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        for (int i = 0; i < m_ChamAry.Length; i++)
        {
            // Every m_ChamAry element has to be non-null and carry an Animation component.
            m_ChamAry[i].GetComponent<Animation>().Play();
        }
        for (int i = 0; i < m_OpenAry.Length; i++)
        {
            m_OpenAry[i].SetActive(true);
        }
    }
    private IEnumerator OpenWater(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        m_ObjLeftWater.SetActive(true);
        m_ObjRightWater.SetActive(true);
    }

    void OnDestroy()
    {
        CancelInvoke("ChangeLight");
    }
}
