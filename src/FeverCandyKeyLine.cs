using UnityEngine;

public class FeverCandyKeyLine : MonoBehaviour
{
	public FeverCandyKey[] m_keyList;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// 设置所有的key是否显示
	/// </summary>
	public void setAllKeyActivite( bool isActivite )
	{
		foreach( FeverCandyKey candyKey in m_keyList )
		{
			candyKey.gameObject.SetActive( isActivite );
		}
	}

	/// <summary>
	/// 获取钥匙
	/// </summary>
	public FeverCandyKey getCandyKey( int index )
	{
		if( index < 0 || index >= m_keyList.Length )
		{
			return null;
		}

		return m_keyList[index];
	}


}
