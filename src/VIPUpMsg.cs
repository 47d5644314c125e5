/*
 * Runs the VIP level-up popup. On Start, if sound is on, it plays the level-up sound and three
 * flip sounds at 0.3, 0.7 and 1.1 seconds. It also labels the button for posting or OK and asks
 * BuyCtrl for the level-up special sale gift. SetVipUpdateData passes the new tier to the shared
 * VIPInfoMono panel. PostToFB and Close each play a sound and hide the system message.
 */
using UnityEngine;
using System.Collections;

public class VIPUpMsg : MonoBehaviour {

	public VIPInfoMono m_VIPInfoMono;
	public UILabel m_BtnLabel;

	public AudioSource m_VIPFlipAudio;

	public AudioSource m_VIPUpAudio;

	public void SetVipUpdateData(VIPInfo vVIPInfo) {
		if(null != m_VIPInfoMono) {
			if(null != vVIPInfo) {
				m_VIPInfoMono.SetVIPDataLabel(vVIPInfo);
				}
			else {
				Debug.LogError("VIPWindow GoToBuyCoinPanel vVIPInfo == "+vVIPInfo+string.Empty);
				}
			}
		else {
			Debug.LogError("VIPWindow GoToBuyCoinPanel m_VIPInfoMono == "+m_VIPInfoMono+string.Empty);
			}
		}

	public void PostToFB() {
		if(null != MainGameAudioManager.Instance) {
			MainGameAudioManager.Instance.PlayDoUISound(true);
			}
		else {
			Debug.LogError("PostToFB MainGameAudioManager.Instance == null");
			}

        SystemMessageControl.SystemMsgHide(false);
        }

    public void Close() {
        SystemMessageControl.SystemMsgHide(false);
		if(null != MainGameAudioManager.Instance) {
            MainGameAudioManager.Instance.PlayCloseUISound();
            }
        else {
            Debug.LogError("PostToFB MainGameAudioManager.Instance == null");
            }
        }
	
	IEnumerator PlayFlipSoundWaitForSec(float fSec) {
		// Each coroutine waits on its own, so the three started together play at their own delays.
		yield return new WaitForSeconds(fSec);
		if(null != m_VIPFlipAudio) {
			if(GameManager.Instance.m_bIsSoundOn) {
				m_VIPFlipAudio.Play();
				}
			}
		else {
			Debug.LogError("m_VIPFlipAudio == null");
			}
		}

	void Start() {
		if(null != m_VIPUpAudio) {
			if(GameManager.Instance.m_bIsSoundOn) {
				m_VIPUpAudio.Play();
				}
			}
		else {
			Debug.LogError("m_VIPUpAudio == null");
			}

		StartCoroutine(PlayFlipSoundWaitForSec(0.3f));
		StartCoroutine(PlayFlipSoundWaitForSec(0.7f));
		StartCoroutine(PlayFlipSoundWaitForSec(1.1f));

		if(null != m_BtnLabel) {
			// The post label needs the social and level-up controllers and a login through FB.
			// Otherwise the button reads OK.
			if(null != SocialFriend.Instance && null != VIPUpCtrl.Instance && PlayerData.Instance.m_bIsFBLogin) {
				MultLang.SetLabel(m_BtnLabel, Txt.VIPUp_POST);
				}
			else {
				MultLang.SetLabel(m_BtnLabel, Txt.OK);
				}
			}

		BuyCtrl.Instance.SendGetSpecialSaleGift(ProductInfo.EventKind.vip_level_up);
        BuyCtrl.Instance.m_bIsVipUp = true;
		}
}
