using UnityEngine;

public class TicketMoAnimation : MonoBehaviour
{
    public enum AniMode
    {
        NORMAL,
        LOOP,
        EXIT,
    }
}
