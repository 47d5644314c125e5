/// <summary>One row of the player's friend list (GET_FRIENDS).</summary>
public class FriendData
{
    /// <summary>The relationship; the server's status numbers are the first four.</summary>
    public enum Status
    {
        NoPlayerData = 0,
        NoRelationship = 1,
        NotYetAccept = 2,
        AlreadyConfirm = 3,
        NotYetConfirm,
        NotInFB,
        FaceBookFriend,
    }

    public string m_sID = string.Empty;
    public string m_sFBID = string.Empty;
    public string m_sName = string.Empty;
    public int m_iLevel;
    public double m_Money;
    /// <summary>Position among the confirmed friends (0 for the others).</summary>
    public int m_Rank;
    public Status m_iStatus;
    public bool m_bSendGiftStatus;
    public bool m_bCollectGiftStatus;
    public int m_iDecorateAmount;
}
