using UnityEngine;

public class TicketJBRollTimeLabel : MonoBehaviour
{
}
