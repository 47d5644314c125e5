using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lobby's notice bar: texts pass through its label one after another, each for a few
/// seconds; a realtime text is shown at once, ahead of those waiting.
/// </summary>
public class NotifyBar : MonoBehaviour
{
    public static NotifyBar Instance = null;

    public UILabel m_ContentLabel;
    public float m_fShowSeconds = 5f;

    private readonly List<string> m_Contents = new List<string>();
    private float m_fShowTimeLeft = 0f;

    void Awake()
    {
        Instance = this;
        m_ContentLabel.text = string.Empty;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void InsertContentRealtime(string sContent)
    {
        m_Contents.Insert(0, sContent);
        m_fShowTimeLeft = 0f;
    }

    void Update()
    {
        m_fShowTimeLeft -= Time.deltaTime;
        if (m_fShowTimeLeft > 0f)
        {
            return;
        }

        if (m_Contents.Count > 0)
        {
            m_ContentLabel.text = m_Contents[0];
            m_Contents.RemoveAt(0);
            m_fShowTimeLeft = m_fShowSeconds;
        }
        else
        {
            m_ContentLabel.text = string.Empty;
        }
    }
}
