/*
 * Keeps the fish game's data tables in static fields, one per row type. The loader passes each
 * table's name and stream to Load, which swaps in a fresh table for that name. Getters then look
 * rows up by key through GenericTable.GetData, or scan the rows in order for the parameter row,
 * skill tips and text by language. Every getter returns null when nothing matches, and the tables
 * stay empty until their load has run.
 */
using System.IO;

namespace EntityLibrary
{
    /// <summary>
    /// The fish game's data tables, one GenericTable per row type, filled by Load (TableLoader) and
    /// read by the game's code.
    /// </summary>
    public static class TableManager
    {
        private static GenericTable<GunTemplate> s_GunTemplate = new GenericTable<GunTemplate>();
        private static GenericTable<Parameter> s_Parameter = new GenericTable<Parameter>();
        private static GenericTable<BetLevel> s_BetLevel = new GenericTable<BetLevel>();
        private static GenericTable<ItemTemplate> s_ItemTemplate = new GenericTable<ItemTemplate>();
        private static GenericTable<SkillTipMsg> s_SkillTipMsg = new GenericTable<SkillTipMsg>();
        private static GenericTable<StaticString_EN> s_StaticString_EN = new GenericTable<StaticString_EN>();
        private static GenericTable<StaticString_CHT> s_StaticString_CHT = new GenericTable<StaticString_CHT>();
        private static GenericTable<StaticString_CHS> s_StaticString_CHS = new GenericTable<StaticString_CHS>();

        /// <summary>The tables by name, in the order TableLoader reads them.</summary>
        public static readonly string[] TableNames =
        {
            "GunTemplate", "Parameter", "BetLevel", "ItemTemplate", "SkillTipMsg", "StaticString_EN", "StaticString_CHT", "StaticString_CHS",
        };

        /// <summary>Reads one table from its stream (header, row count, rows); false when the name is unknown or the stream is not that table.</summary>
        public static bool Load(string tableName, MemoryStream stream)
        {
            // The match is exact and case-sensitive. An unmatched name leaves every table as it
            // was.
            switch (tableName)
            {
                // Each load first puts a new empty table in place, so rows from an earlier load
                // never stay alongside the new ones. The new row object tells GenericTable which
                // type to read.
                case "GunTemplate": return (s_GunTemplate = new GenericTable<GunTemplate>()).Load(stream, new GunTemplate());
                case "Parameter": return (s_Parameter = new GenericTable<Parameter>()).Load(stream, new Parameter());
                case "BetLevel": return (s_BetLevel = new GenericTable<BetLevel>()).Load(stream, new BetLevel());
                case "ItemTemplate": return (s_ItemTemplate = new GenericTable<ItemTemplate>()).Load(stream, new ItemTemplate());
                case "SkillTipMsg": return (s_SkillTipMsg = new GenericTable<SkillTipMsg>()).Load(stream, new SkillTipMsg());
                case "StaticString_EN": return (s_StaticString_EN = new GenericTable<StaticString_EN>()).Load(stream, new StaticString_EN());
                case "StaticString_CHT": return (s_StaticString_CHT = new GenericTable<StaticString_CHT>()).Load(stream, new StaticString_CHT());
                case "StaticString_CHS": return (s_StaticString_CHS = new GenericTable<StaticString_CHS>()).Load(stream, new StaticString_CHS());
            }
            return false;
        }

        public static GenericTable<GunTemplate> GetGunTemplateTable()
        {
            return s_GunTemplate;
        }

        public static GunTemplate GetGunTemplate(uint level)
        {
            return s_GunTemplate.GetData(level);
        }

        /// <summary>The game's parameters: the table's first row.</summary>
        public static Parameter GetParameterData()
        {
            // Returns whichever row the enumeration yields first, or null when the table is empty
            // or not loaded yet.
            foreach (Parameter row in s_Parameter.Values)
                return row;
            return null;
        }

        public static BetLevel GetBetLevel(uint level)
        {
            return s_BetLevel.GetData(level);
        }

        public static ItemTemplate GetItemTemplate(uint itemID)
        {
            return s_ItemTemplate.GetData(itemID);
        }

        public static SkillTipMsg GetSkillTipMsg(ushort skillID, ushort level)
        {
            // Linear scan where the first row matching both skill id and level wins. It returns
            // null when there is no match.
            foreach (SkillTipMsg row in s_SkillTipMsg.Values)
                if (row.SkillID == skillID && row.Level == level)
                    return row;
            return null;
        }

        /// <summary>The text for a key, null when the table has no such key.</summary>
        public static string GetStaticString_EN(string key)
        {
            // Linear scan with exact string comparison, where the first matching key wins. The CHT
            // and CHS lookups below work the same way.
            foreach (StaticString_EN row in s_StaticString_EN.Values)
                if (row.StrKey == key)
                    return row.Content;
            return null;
        }

        public static string GetStaticString_CHT(string key)
        {
            foreach (StaticString_CHT row in s_StaticString_CHT.Values)
                if (row.StrKey == key)
                    return row.Content;
            return null;
        }

        public static string GetStaticString_CHS(string key)
        {
            foreach (StaticString_CHS row in s_StaticString_CHS.Values)
                if (row.StrKey == key)
                    return row.Content;
            return null;
        }
    }
}
