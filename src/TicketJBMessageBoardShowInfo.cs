using UnityEngine;

public class TicketJBMessageBoardShowInfo : MonoBehaviour
{
}
