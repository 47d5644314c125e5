using UnityEngine;

public class TicketJBJackMain : MonoBehaviour
{
}
