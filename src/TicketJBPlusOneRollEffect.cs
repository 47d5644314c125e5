using UnityEngine;

public class TicketJBPlusOneRollEffect : MonoBehaviour
{
}
