/*
 * Singleton holding the list of TicketGameInfo entries and mapping each game Key to its name
 * string.
 */
using System.Collections.Generic;

public class TicketGameData
{
    public enum Key
    {
        NON = -1,
        SpinRich,
        SuperSeven,
        Wonderland,
        Olympus,
        MonsterBar,
        HotChilies,
        JackBeanstalk,
    }
    public List<TicketGameInfo> TicketGameInfoList = new List<TicketGameInfo>();

    #region Self & Singleton
    private static TicketGameData m_Instance = new TicketGameData();
    public static TicketGameData Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new TicketGameData();
            }
            return m_Instance;
        }
    }
    #endregion
    public string Name(Key eKey)
    {
        string[] sTicketName = new string[7]{
            "SpinRich", "SuperSeven", "Wonderland", "Olympus", "MonsterBar", "HotChilies", "JackBeanstalk"
        };

        // NON is -1 and SpinRich is 0, so the enum value indexes the name array directly; Olympus
        // is 3 and gives "Olympus". NON or any undefined value returns an empty string.
        if ((int)eKey < 0 || (int)eKey >= sTicketName.Length)
            return string.Empty;

        return sTicketName[(int)eKey];
    }
}
