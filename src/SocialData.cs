/// <summary>A friend on a social network (Facebook) and what the game server knows of them.</summary>
public class SocialData
{
    public string m_sSocialID = string.Empty;
    public string m_sName = string.Empty;
    public string m_sFBPicURL = string.Empty;
    public bool m_bHasInstalled;
    public bool m_bHasPlayerData;
    public FriendData.Status m_Status = FriendData.Status.FaceBookFriend;

    public bool IsNoRelationship()
    {
        return m_Status == FriendData.Status.NoRelationship;
    }
}
