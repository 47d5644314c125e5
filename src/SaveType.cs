/// <summary>
/// Keys of values kept on the device (Local uses the names). LOGIN_Record_Notification is also
/// the index of its record in LoginData.RecordString.
/// </summary>
public enum SaveType
{
    MACIDFV,
    FIRST_OPEN_TIME,
    IP_COUNTRY,
    LOGIN_Record_Notification = LoginData.RecordID.LOGIN_Record_Notification,
    SESSION_DATA,
    CNCT_PROXY,
    PK_TOUR_FINISH_LIST_SHOW,
    PK_TOUR_WINNER_LIST_SHOW,
    TACO_APPEAR_TIMES_BET_BELOW,
    TACO_APPEAR_TIMES_BET_MULTIPLE,
    TIMER_BET_BELOW,
    TIMER_BET_MULTIPLE,
}
