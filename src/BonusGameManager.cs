using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Moves the player between a main game and its bonus game scene, and hands each bonus game its way to the server.
/// </summary>
public class BonusGameManager
{
    private static readonly BonusGameManager _instance = new BonusGameManager();

    public static BonusGameManager Instance
    {
        get { return _instance; }
    }

    // The balance when the bonus game was entered: what it has added on the way back is its total.
    public double BalanceAtEntry;

    /// <summary>
    /// The player goes into the bonus game (from the main game's round, or a start-game reply that
    /// says the player is inside one): the bonus is entered and not yet over.
    /// </summary>
    public void setPotocol()
    {
        GameData.Instance.m_bIsEnteredBonus = true;
        GameData.Instance.m_bIsBonusNowEnd = false;
        GameData.Instance.m_bIsBonusEnd = false;
        BalanceAtEntry = PlayerData.Instance.m_dMoneyNum;
        ConnectBonusCores();
    }

    /// <summary>
    /// Points every bonus core's sender (its static HostSend, of its own HostProtocol type, or its base's) at ENTER_NEXT_LEVEL; the
    /// replies come back through NetworkConntForBonus to the scene's ReceiveData. A core left without a sender plays
    /// its offline branch.
    /// </summary>
    private static void ConnectBonusCores()
    {
        const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
        MethodInfo sendNetData = typeof(BonusGameManager).GetMethod("SendNetData", Static);
        MethodInfo sendObjects = typeof(BonusGameManager).GetMethod("SendObjects", Static);
        foreach (Type type in typeof(BonusGameManager).Assembly.GetTypes())
        {
            FieldInfo field = type.ContainsGenericParameters ? null : type.GetField("HostSend", Static);
            if (field == null || !typeof(Delegate).IsAssignableFrom(field.FieldType))
            {
                continue;
            }
            ParameterInfo[] args = field.FieldType.GetMethod("Invoke").GetParameters();
            if (args.Length != 2 || args[0].ParameterType != typeof(int))
            {
                continue;
            }
            MethodInfo send = args[1].ParameterType == typeof(Dictionary<int, NetData>) ? sendNetData
                : args[1].ParameterType == typeof(Dictionary<int, object>) ? sendObjects : null;
            field.SetValue(null, Delegate.CreateDelegate(field.FieldType, send));
        }
    }

    private static void SendNetData(int iProtocolID, Dictionary<int, NetData> protocol)
    {
        NetworkConnt.Instance.sendEnterNextLevel(iProtocolID, protocol);
    }

    private static void SendObjects(int iProtocolID, Dictionary<int, object> protocol)
    {
        Dictionary<int, NetData> map = new Dictionary<int, NetData>();
        foreach (KeyValuePair<int, object> entry in protocol)
        {
            NetData data = new NetData();
            data.Data = entry.Value;
            data.Type = (int)(entry.Value is bool ? NetData.Param.BOOL
                : entry.Value is float || entry.Value is double ? NetData.Param.FLOAT
                : entry.Value is int[] ? NetData.Param.INTS
                : entry.Value is float[] ? NetData.Param.FLOATS
                : NetData.Param.INT);
            map[entry.Key] = data;
        }
        NetworkConnt.Instance.sendEnterNextLevel(iProtocolID, map);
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
