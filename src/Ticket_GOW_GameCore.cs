using UnityEngine;

public class Ticket_GOW_GameCore : MonoSingleton<Ticket_GOW_GameCore>
{
}
