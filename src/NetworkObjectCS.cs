/*
 * On Start, renames its GameObject when m_sGameObjName is non-empty and marks it to survive scene
 * loads. m_bIsDontDestroy keeps this from happening twice.
 */
using UnityEngine;
using System.Security.Cryptography;

using Ark;



////////////////////////////////////

public class NetworkObjectCS : MonoBehaviour {
	public string	m_sGameObjName	= string.Empty;



	bool m_bIsDontDestroy = false;

	// Use this for initialization
	void Start () {
		if ( !m_bIsDontDestroy ) {
			if ( !string.IsNullOrEmpty( m_sGameObjName ) ) {
				gameObject.name	= m_sGameObjName;
			}
			
			DontDestroyOnLoad( transform.gameObject );
			Debug.Log( gameObject.name + " Dont Destroy" );

			m_bIsDontDestroy	= true;
		}
	}
}
