// The jack-and-bean dice game's enums: the rolls left, the kind of bet, and the sound list of the game's AudioManager
// (each name is the index of its clip in AudioManager.SoundList, in this order).

/// <summary>The rolls a player has left on the board.</summary>
public enum ENUM_JackBeanRollTime
{
    ZERO,
    ONE,
    TWO,
    THREE,
}

/// <summary>What a bet is paid with.</summary>
public enum BET_TYPE
{
    BALANCE,
    TICKET,
}

/// <summary>The clips of the jack-and-bean scene's AudioManager.SoundList.</summary>
public enum SOUND_NAME
{
    BUTTON1,
    S12,
    S18,
    TICKETBEAN_BALANCE_REWORD01,
    TICKETBEAN_BUTTON01,
    TICKETBEAN_CLICK01,
    TICKETBEAN_COIN_TRANS,
    TICKETBEAN_COLLECT_REWORD,
    TICKETBEAN_DICE01,
    TICKETBEAN_FLIGHT,
    TICKETBEAN_JACK_GOT_MAX,
    TICKETBEAN_JACK_GO_END,
    TICKETBEAN_JACK_REACTCH01,
    TICKETBEAN_JACK_REACTCH02,
    TICKETBEAN_JACK_REACTCH03,
    TICKETBEAN_JACK_REACTCH04,
    TICKETBEAN_LAND01,
    TICKETBEAN_SCORE1,
}
