using UnityEngine;

public class TicketJBSpecialWinControl : MonoBehaviour
{
}
