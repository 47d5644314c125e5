using UnityEngine;

public class TicketJBMainAwards : MonoBehaviour
{
}
