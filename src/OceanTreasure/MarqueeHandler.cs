using System.Text.RegularExpressions;

namespace OceanTreasure
{
    /// <summary>Marquee texts: the server writes colours as NGUI tags ("[ff0000]red[-]"); uGUI texts want rich-text tags.</summary>
    public static class MarqueeHandler
    {
        private static readonly Regex s_ColorTag = new Regex(@"\[([0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?)\]");

        public static string ConvertStringColor(string msg)
        {
            if (string.IsNullOrEmpty(msg))
                return msg;
            return s_ColorTag.Replace(msg, "<color=#$1>").Replace("[-]", "</color>");
        }
    }
}
