using UnityEngine;

public class TicketGameSuperWin : MonoBehaviour
{
}
