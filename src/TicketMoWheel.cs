using UnityEngine;

public class TicketMoWheel : MonoBehaviour
{
}
