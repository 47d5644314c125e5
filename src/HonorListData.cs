using UnityEngine;

using System.Collections.Generic;

//********************
//Class: HonorListData
//-------
//help class for honor panel
//
//********************
public class HonorListData
{
	public string m_RankName;
	public List<HonorWinnerData> m_WinnerDataList = new List<HonorWinnerData>();
	
	public HonorListData()
	{
	}
}
