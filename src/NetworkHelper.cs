/*
 * Saves the device auto ID to local storage once it becomes available, if none was recorded at
 * Start. It also polls the Wi-Fi state about every three seconds.
 */
using UnityEngine;
using System.Security.Cryptography;

using Ark;

////////////////////////////////////

public class NetworkHelper : MonoBehaviour {
	private NetworkConnt	m_pNetwork		= NetworkConnt.Instance;

	private LoginData		m_LoginData	= LoginData.Instance;
    private PlayerData      userData    = PlayerData.Instance;

	private bool m_bHasLoginWithSocial;



	float m_fCountSec = 0.0f;

	private const float con_fCheckWifiSecMax			= 3.0f;

	private bool m_bIsWifiConnect = false;



	static public bool st_bIsShouldRecordedDeviceAutoID	= false;



	// Use this for initialization
	void Start () {
		// The flag is public and static, so other code can also ask for the ID to be recorded
		// again.
		if ( !m_LoginData.HasRecordedDeviceID() ) {
			st_bIsShouldRecordedDeviceAutoID	= true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Waits frame by frame until the network singleton has a non-empty ID, saves it, then
		// clears the flag so it is saved only once.
		if ( st_bIsShouldRecordedDeviceAutoID && !string.IsNullOrEmpty( m_pNetwork.m_DeviceAutoID ) ) {
			st_bIsShouldRecordedDeviceAutoID	= false;
			Debug.Log( "Save m_LoginData.SaveLocalFlag DeviceAutoID: " + m_pNetwork.m_DeviceAutoID );
			m_LoginData.SaveLocalFlag( LoginData.Instance.RecordString[ (int)LoginData.RecordID.Common_DEVICE_AUTO_ID ], m_pNetwork.m_DeviceAutoID );
		}



		m_fCountSec += Time.deltaTime;
		// Time accumulates per frame. Once it passes 3 seconds, the counter restarts from zero and
		// the Wi-Fi state is read again.
		if ( m_fCountSec > con_fCheckWifiSecMax ) {
			m_fCountSec			= 0.0f;
			m_bIsWifiConnect	= DeviceInformation.IsWifiConnect();
		}
	}
}
