/*
 * Shows either the play button or the spin button, depending on the core's initial state. Pressing
 * play with at least 10 tickets pays them, locks and animates the button, sends the start request
 * through NetworkConnt and swaps in the spin button.
 */
using UnityEngine;

// 啟動按鈕
public class TicketMoPlayButton : MonoBehaviour
{
    void Awake ()
    {
        // Exactly one of this button and the core's spin button stays active after Awake.
        if (TicketMoGameCore.Instance.bIsInitState)
        {
            Debug.Log("TicketMoPlayButton bIsInitState == true ---", Debug.PrintLevel.all);
            gameObject.SetActive(true);
            TicketMoGameCore.Instance._SpinButton.SetActive(false);
        }
        else
        {
            Debug.Log("TicketMoPlayButton bIsInitState == false ---", Debug.PrintLevel.all);
            gameObject.SetActive(false);
            TicketMoGameCore.Instance._SpinButton.SetActive(true);
        }
    }

	void Start ()
	{

	}

	void Update ()
	{

	}

	void OnPress(bool isDown)
    {
        // The 10-ticket check and deduction run only on the press-down event,
        // never on the release.
        if(isDown && TicketGameManager.Instance.CheckTicketEnough(10))
        {
            TicketGameManager.Instance.UpdateTicket(-10d, true);

            Debug.Log("TicketMoPlayButton OnPress", Debug.PrintLevel.all);
            // 按鈕放開
            if(!isDown)
            {
                return;
            }
            // The collider is disabled so further presses do nothing before the object is
            // deactivated.
            GetComponent<Collider>().enabled = false;

            Animation _Anim = GetComponent<Animation>();
            if(_Anim)
            {
                _Anim.Play();
            }
            AudioManager.Instance.PlaySound(0);

            NetworkConnt.Instance.SendStartTicketMoster();

            gameObject.SetActive(false);
            TicketMoGameCore.Instance._SpinButton.SetActive(true);
        }
        else
        {
            return;
        }
    }
}
