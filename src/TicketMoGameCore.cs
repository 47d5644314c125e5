using UnityEngine;

public class TicketMoGameCore : MonoSingleton<TicketMoGameCore>
{
}
