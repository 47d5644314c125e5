/*
 * Publishes itself as the static Instance at Start and stores all loaded textures in GameData's
 * waiting-for-unload array. On request, it picks the main-game host matching GameData's module
 * type and caches the result.
 */
using System;
using UnityEngine;

public class MainGameAgent : MonoBehaviour
{
	public static MainGameAgent Instance = null;
	public MainGameHost m_MainGameHost;
	public MainGameHostPlus m_MainGameHostPlus;

	public IMainGameHost m_IMainGameHost;

	// Use this for initialization
	void Start ()
	{
		Instance = this;

		CreateJackpotObj();

		UnityEngine.Object[] pTextureArr = Resources.FindObjectsOfTypeAll(typeof(Texture)) ;

		GameData.Instance.m_WaitForUnloadAssetAry = new UnityEngine.Object[pTextureArr.Length];

		GameData.Instance.m_WaitForUnloadAssetAry = pTextureArr;
	}

	public IMainGameHost getMainGameHostInstance()
	{
		if(m_IMainGameHost == null)
		{
			// The Default type prefers the MainGameHost field over the Plus one. The other types
			// search child components instead.
			if(GameData.Instance.moduleType == GameData.MainGameAgentType.Default)
			{
				if(m_MainGameHost != null)
				{
					m_IMainGameHost = m_MainGameHost;
				}
				else if(m_MainGameHostPlus != null)
				{
					m_IMainGameHost = m_MainGameHostPlus;				
				}
			}
			else if(GameData.Instance.moduleType == GameData.MainGameAgentType.Ver2)
			{
				m_IMainGameHost = GetComponentInChildren<MainGameHostVer2>();
			}
			else if(GameData.Instance.moduleType == GameData.MainGameAgentType.MultiLine)
			{
				m_IMainGameHost = GetComponentInChildren<MainGameHostPlus_Grid>();
			}

			// A null result is not cached, so every later call repeats the lookup and logs again.
			if(m_IMainGameHost == null)
			{
				Debug.LogError("check your machine no match MainGameHost version");
			}
		}

		return m_IMainGameHost;
	}

	private void CreateJackpotObj()
	{
	}
}
