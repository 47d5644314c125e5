using System.Collections.Generic;
using UnityEngine;

public class TourMessageBox : MonoBehaviour
{
	public List<UILabelPlus> m_sMessageLabel = new List<UILabelPlus>() ;

    // Use this for initialization
    void Start()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
	
	/// <summary>
	/// An empty slot is skipped. An index outside the list throws ArgumentOutOfRangeException.
	/// </summary>
	public void SetMessageLabel( string sLabel, int nIndex)
	{
		if( m_sMessageLabel[nIndex] == null )
		{
			return ;
		}
		
		m_sMessageLabel[nIndex].text = sLabel ;
	}

}
