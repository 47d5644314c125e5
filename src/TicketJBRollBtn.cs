using UnityEngine;

public class TicketJBRollBtn : MonoBehaviour
{
}
