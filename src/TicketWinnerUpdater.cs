using UnityEngine;

public class TicketWinnerUpdater : MonoBehaviour
{
}
