using UnityEngine;

public class TicketJBDicePlusEffect : MonoBehaviour
{
}
