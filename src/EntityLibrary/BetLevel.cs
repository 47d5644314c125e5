/*
 * Maps one row of a bet-level table held in a MemoryStreamDecoder. OnVerifyHeader first checks
 * that the stream's header lists the five columns with the expected names and type tags, in order.
 * OnDeserialize then reads one row's values in that same order into the properties. GetKey returns
 * Level as the row key, and CreateEntry returns a new blank instance of this type.
 */
namespace EntityLibrary
{
    public class BetLevel : TableEntry
    {
        public BetLevel(){}
				
		public uint Level {get; set;}
		public int RequireGem {get; set;}
		public int RewardGold {get; set;}
		public int WeaponBet {get; set;}
		public string RequireUnlockTheme {get; set;}

        public override uint GetKey()
        {
			return Level;
        }
        /// <summary>
        /// Each column is stored as a name string followed by a type string. The first pair that
        /// does not match returns false, so later pairs stay unread. For example, a first pair of
        /// "Level","INT" fails at once without reading RequireGem.
        /// </summary>
        public override bool OnVerifyHeader(MemoryStreamDecoder DataStream)
        {
			string _Level = DataStream.DecodeString();
			string _LevelType = DataStream.DecodeString();
			if(_Level != "Level" || _LevelType != "UINT")
				return false;
			string _RequireGem = DataStream.DecodeString();
			string _RequireGemType = DataStream.DecodeString();
			if(_RequireGem != "RequireGem" || _RequireGemType != "INT")
				return false;
			string _RewardGold = DataStream.DecodeString();
			string _RewardGoldType = DataStream.DecodeString();
			if(_RewardGold != "RewardGold" || _RewardGoldType != "INT")
				return false;
			string _WeaponBet = DataStream.DecodeString();
			string _WeaponBetType = DataStream.DecodeString();
			if(_WeaponBet != "WeaponBet" || _WeaponBetType != "INT")
				return false;
			string _RequireUnlockTheme = DataStream.DecodeString();
			string _RequireUnlockThemeType = DataStream.DecodeString();
			if(_RequireUnlockTheme != "RequireUnlockTheme" || _RequireUnlockThemeType != "STRING")
				return false;
            return true;
        }

        /// <summary>
        /// Each Decode call takes the next value, so these reads must follow the header's column
        /// order: UINT, three INTs, then a STRING.
        /// </summary>
        public override bool OnDeserialize(MemoryStreamDecoder DataStream)
        {
			Level = DataStream.DecodeUInt();
			RequireGem = DataStream.DecodeInt();
			RewardGold = DataStream.DecodeInt();
			WeaponBet = DataStream.DecodeInt();
			RequireUnlockTheme = DataStream.DecodeString();

            return true;
        }

        /// <summary>
        /// Returns a new, separate BetLevel whose properties hold their defaults (0 and null) until
        /// OnDeserialize fills them.
        /// </summary>
        public override TableEntry CreateEntry()
        {
            return new BetLevel();
        }
    }
}
