/// <summary>
/// Moves the player between a main game and its bonus game scene.
/// </summary>
public class BonusGameManager
{
    private static readonly BonusGameManager _instance = new BonusGameManager();

    public static BonusGameManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// The start-game reply says the player is inside the bonus game: the bonus is entered and not
    /// yet over.
    /// </summary>
    public void setPotocol()
    {
        GameData.Instance.m_bIsEnteredBonus = true;
        GameData.Instance.m_bIsBonusNowEnd = false;
        GameData.Instance.m_bIsBonusEnd = false;
    }

    /// <summary>
    /// The bonus game is over: back to its main game through the loading scene.
    /// </summary>
    public void ToMainGame()
    {
        GameData.Instance.m_bIsBonusEnd = true;
        GameManager.Instance.LoadPassSceneForBonusToMain();
    }
}
