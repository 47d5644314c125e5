/*
 * Loads language-specific text and picture data into MultLang once the Android side reports that
 * its initialization is finished. Awake, Start and Update all poll that flag, and m_bHasInit makes
 * the first ready check load at most once.
 */
using UnityEngine;

public class LoadMultLangSetting : MonoBehaviour
{
	public TextAsset[] m_txtData;
	public TextAsset[] m_picData;
	public MultLangSet m_MultLangSet = MultLangSet.Default;

	/// <summary>
	/// 是否初始化秘密，由于安们初始化没那么快，特意标下，按显示的地方判断
	/// </summary>
	private bool m_bHasInit = false;
	private bool m_bIsSupportReady = false;

	public bool IsInit()
	{
		return m_bHasInit;
	}

	void Awake()
	{
		m_bIsSupportReady = AndroidStub.IsAndroidInitFinished;
		if (!m_bHasInit && m_bIsSupportReady)
		{
			m_bHasInit = true;
			LoadTextData();
		}
	}

	// Use this for initialization
	void Start()
	{
		m_bIsSupportReady = AndroidStub.IsAndroidInitFinished;
		if (!m_bHasInit && m_bIsSupportReady)
		{
			m_bHasInit = true;
			LoadTextData();
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		m_bIsSupportReady = AndroidStub.IsAndroidInitFinished;
		if (!m_bHasInit && m_bIsSupportReady)
		{
			m_bHasInit = true;
			LoadTextData();
		}
	}

	private void LoadTextData()
	{
		// Enum values outside 0..923 skip all loading.
		if((int)m_MultLangSet > -1 && (int)m_MultLangSet < 924)
		{
			int nLang = (int)MultLang.GetUsingLangType();

			//文字加载
			if (m_txtData != null)
			{
				// An index past the end of the array falls back to entry 0, so language 3 with two
				// assets uses the first; a null entry loads nothing.
				if (nLang >= m_txtData.Length)
				{
					nLang = 0;
				}
				if (nLang < m_txtData.Length)
				{
					if (m_txtData[nLang] != null)
						MultLang.SetTextData(m_MultLangSet, m_txtData[nLang], MultLang.WidgetType.Label);
				}
			}
			//图片加载
			if (m_picData != null)
			{
				// Re-read here because the text branch may have reset nLang to 0.
				nLang = (int)MultLang.GetUsingLangType();
				if (nLang >= m_picData.Length)
				{
					nLang = 0;
				}
				if (nLang < m_picData.Length)
				{
					if (m_picData[nLang] != null)
						MultLang.SetTextData(m_MultLangSet, m_picData[nLang], MultLang.WidgetType.Picture);
				}
			}
		}
	}
}
