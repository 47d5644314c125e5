using UnityEngine;

public class TicketJBDice : MonoBehaviour
{
}
