using UnityEngine;

public class TicketCenterLobby : MonoSingleton<TicketCenterLobby>
{
}
