/// <summary>
/// Plain data holder for a named task with a code and an integer bonus; the default constructor
/// gives empty strings and 0.
/// </summary>
public class TaskItem
{
    public string m_sName;
    public string m_sCode;
    public int m_iBonus;

    public TaskItem()
    {
        m_sName = string.Empty;
        m_sCode = string.Empty;
        m_iBonus = 0;
    }

    public TaskItem(string sName, string sCode, int iBonus)
    {
        m_sName = sName;
        m_sCode = sCode;
        m_iBonus = iBonus;
    }

    /// <summary>
    /// Produces one line such as "Name: A Code: B Bonus: 5 ", with a trailing space.
    /// </summary>
    public override string ToString()
    {
        string strResult = string.Format("Name: {0} Code: {1} Bonus: {2} ", m_sName, m_sCode, m_iBonus);
        return strResult;
    }
}
