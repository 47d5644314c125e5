namespace ExtraLog
{
    /// <summary>The store team's log of purchase steps.</summary>
    public static class StandDebug
    {
        public static void Log(object message)
        {
            Debug.Log("[Stand] " + message, Debug.PrintLevel.all);
        }
    }

    /// <summary>The sale team's log of flash and special sales.</summary>
    public static class SBDebug
    {
        public static void Log(object message)
        {
            Debug.Log("[SB] " + message, Debug.PrintLevel.all);
        }
    }

    /// <summary>The partner-events log.</summary>
    public static class EvleTecDebug
    {
        public static void Log(object message)
        {
            Debug.Log("[EvleTec] " + message, Debug.PrintLevel.all);
        }
    }
}
