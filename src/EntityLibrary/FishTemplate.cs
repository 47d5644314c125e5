/*
 * Maps one row of a fish table with fifteen columns: an ID, a name, a Min/Max pair, an icon, eight
 * BOOL flags and two voice strings. OnVerifyHeader checks each column's name and type tag in a
 * fixed order. OnDeserialize reads one row's values in that same order, so both methods must stay
 * aligned whenever a column changes. GetKey returns ID, and CreateEntry returns a blank instance
 * of this type.
 */
namespace EntityLibrary
{
    public class FishTemplate : TableEntry
    {
        public FishTemplate(){}
				
		public uint ID {get; set;}
		public string Name {get; set;}
		/// <summary>
		/// Min and Max are read as separate UINT values. Nothing in this class relates one to the
		/// other.
		/// </summary>
		public uint Min {get; set;}
		public uint Max {get; set;}
		public string Icon {get; set;}
		/// <summary>
		/// The eight flags from IsWinningsFish through IsInStage4 are independent BOOL columns, so
		/// a row may set any combination of them.
		/// </summary>
		public bool IsWinningsFish {get; set;}
		public bool IsSpecialFish {get; set;}
		public bool IsOceanKing {get; set;}
		public bool IsBoss {get; set;}
		public bool IsInStage1 {get; set;}
		public bool IsInStage2 {get; set;}
		public bool IsInStage3 {get; set;}
		public bool IsInStage4 {get; set;}
		public string DeadVoice {get; set;}
		public string FeatureVoice {get; set;}

        public override uint GetKey()
        {
			return ID;
        }
        /// <summary>
        /// With every pair matching, this reads fifteen name and type pairs, 30 strings in all. The
        /// first pair that differs returns false immediately.
        /// </summary>
        public override bool OnVerifyHeader(MemoryStreamDecoder DataStream)
        {
			string _ID = DataStream.DecodeString();
			string _IDType = DataStream.DecodeString();
			if(_ID != "ID" || _IDType != "UINT")
				return false;
			string _Name = DataStream.DecodeString();
			string _NameType = DataStream.DecodeString();
			if(_Name != "Name" || _NameType != "STRING")
				return false;
			string _Min = DataStream.DecodeString();
			string _MinType = DataStream.DecodeString();
			if(_Min != "Min" || _MinType != "UINT")
				return false;
			string _Max = DataStream.DecodeString();
			string _MaxType = DataStream.DecodeString();
			if(_Max != "Max" || _MaxType != "UINT")
				return false;
			string _Icon = DataStream.DecodeString();
			string _IconType = DataStream.DecodeString();
			if(_Icon != "Icon" || _IconType != "STRING")
				return false;
			string _IsWinningsFish = DataStream.DecodeString();
			string _IsWinningsFishType = DataStream.DecodeString();
			if(_IsWinningsFish != "IsWinningsFish" || _IsWinningsFishType != "BOOL")
				return false;
			string _IsSpecialFish = DataStream.DecodeString();
			string _IsSpecialFishType = DataStream.DecodeString();
			if(_IsSpecialFish != "IsSpecialFish" || _IsSpecialFishType != "BOOL")
				return false;
			string _IsOceanKing = DataStream.DecodeString();
			string _IsOceanKingType = DataStream.DecodeString();
			if(_IsOceanKing != "IsOceanKing" || _IsOceanKingType != "BOOL")
				return false;
			string _IsBoss = DataStream.DecodeString();
			string _IsBossType = DataStream.DecodeString();
			if(_IsBoss != "IsBoss" || _IsBossType != "BOOL")
				return false;
			// The four stage flags are checked as separate columns, in the fixed order IsInStage1
			// through IsInStage4.
			string _IsInStage1 = DataStream.DecodeString();
			string _IsInStage1Type = DataStream.DecodeString();
			if(_IsInStage1 != "IsInStage1" || _IsInStage1Type != "BOOL")
				return false;
			string _IsInStage2 = DataStream.DecodeString();
			string _IsInStage2Type = DataStream.DecodeString();
			if(_IsInStage2 != "IsInStage2" || _IsInStage2Type != "BOOL")
				return false;
			string _IsInStage3 = DataStream.DecodeString();
			string _IsInStage3Type = DataStream.DecodeString();
			if(_IsInStage3 != "IsInStage3" || _IsInStage3Type != "BOOL")
				return false;
			string _IsInStage4 = DataStream.DecodeString();
			string _IsInStage4Type = DataStream.DecodeString();
			if(_IsInStage4 != "IsInStage4" || _IsInStage4Type != "BOOL")
				return false;
			string _DeadVoice = DataStream.DecodeString();
			string _DeadVoiceType = DataStream.DecodeString();
			if(_DeadVoice != "DeadVoice" || _DeadVoiceType != "STRING")
				return false;
			string _FeatureVoice = DataStream.DecodeString();
			string _FeatureVoiceType = DataStream.DecodeString();
			if(_FeatureVoice != "FeatureVoice" || _FeatureVoiceType != "STRING")
				return false;
            return true;
        }

        /// <summary>
        /// The eight DecodeBool calls sit between the Icon and DeadVoice string reads, matching the
        /// header. Moving one of them would shift every later value into the wrong property.
        /// </summary>
        public override bool OnDeserialize(MemoryStreamDecoder DataStream)
        {
			ID = DataStream.DecodeUInt();
			Name = DataStream.DecodeString();
			Min = DataStream.DecodeUInt();
			Max = DataStream.DecodeUInt();
			Icon = DataStream.DecodeString();
			IsWinningsFish = DataStream.DecodeBool();
			IsSpecialFish = DataStream.DecodeBool();
			IsOceanKing = DataStream.DecodeBool();
			IsBoss = DataStream.DecodeBool();
			IsInStage1 = DataStream.DecodeBool();
			IsInStage2 = DataStream.DecodeBool();
			IsInStage3 = DataStream.DecodeBool();
			IsInStage4 = DataStream.DecodeBool();
			DeadVoice = DataStream.DecodeString();
			FeatureVoice = DataStream.DecodeString();

            return true;
        }

        /// <summary>
        /// Returns a new FishTemplate with default values: 0, null and false.
        /// </summary>
        public override TableEntry CreateEntry()
        {
            return new FishTemplate();
        }
    }
}
