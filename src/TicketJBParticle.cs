using UnityEngine;

public class TicketJBParticle : MonoBehaviour
{
}
