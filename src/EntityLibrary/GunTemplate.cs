/*
 * Maps one row of a gun table keyed by Level, followed by six string columns that hold a name and
 * prefab names. OnVerifyHeader checks the name and type tag of each of the seven columns in a
 * fixed order. OnDeserialize reads one row's values in that same order. CreateEntry returns a
 * blank instance for the next row.
 */
namespace EntityLibrary
{
    public class GunTemplate : TableEntry
    {
        public GunTemplate(){}
				
		public uint Level {get; set;}
		public string GunName {get; set;}
		public string PrefabName {get; set;}
		public string BulletPrefabName {get; set;}
		public string ExplosionPrefabName {get; set;}
		/// <summary>
		/// ChanagePrefabName is matched by this exact spelling in the header check. A header column
		/// spelled any other way fails verification.
		/// </summary>
		public string ChanagePrefabName {get; set;}
		public string BackpackPrefabName {get; set;}

        /// <summary>
        /// The key is Level rather than a separate ID column, so two rows with the same Level give
        /// the same key.
        /// </summary>
        public override uint GetKey()
        {
			return Level;
        }
        /// <summary>
        /// All six columns after Level must carry the type tag STRING. If any pair differs, the
        /// method returns false at that pair.
        /// </summary>
        public override bool OnVerifyHeader(MemoryStreamDecoder DataStream)
        {
			string _Level = DataStream.DecodeString();
			string _LevelType = DataStream.DecodeString();
			if(_Level != "Level" || _LevelType != "UINT")
				return false;
			string _GunName = DataStream.DecodeString();
			string _GunNameType = DataStream.DecodeString();
			if(_GunName != "GunName" || _GunNameType != "STRING")
				return false;
			string _PrefabName = DataStream.DecodeString();
			string _PrefabNameType = DataStream.DecodeString();
			if(_PrefabName != "PrefabName" || _PrefabNameType != "STRING")
				return false;
			string _BulletPrefabName = DataStream.DecodeString();
			string _BulletPrefabNameType = DataStream.DecodeString();
			if(_BulletPrefabName != "BulletPrefabName" || _BulletPrefabNameType != "STRING")
				return false;
			string _ExplosionPrefabName = DataStream.DecodeString();
			string _ExplosionPrefabNameType = DataStream.DecodeString();
			if(_ExplosionPrefabName != "ExplosionPrefabName" || _ExplosionPrefabNameType != "STRING")
				return false;
			string _ChanagePrefabName = DataStream.DecodeString();
			string _ChanagePrefabNameType = DataStream.DecodeString();
			if(_ChanagePrefabName != "ChanagePrefabName" || _ChanagePrefabNameType != "STRING")
				return false;
			string _BackpackPrefabName = DataStream.DecodeString();
			string _BackpackPrefabNameType = DataStream.DecodeString();
			if(_BackpackPrefabName != "BackpackPrefabName" || _BackpackPrefabNameType != "STRING")
				return false;
            return true;
        }

        /// <summary>
        /// Every read after the first DecodeUInt is a DecodeString, and all follow the header's
        /// column order.
        /// </summary>
        public override bool OnDeserialize(MemoryStreamDecoder DataStream)
        {
			Level = DataStream.DecodeUInt();
			GunName = DataStream.DecodeString();
			PrefabName = DataStream.DecodeString();
			BulletPrefabName = DataStream.DecodeString();
			ExplosionPrefabName = DataStream.DecodeString();
			ChanagePrefabName = DataStream.DecodeString();
			BackpackPrefabName = DataStream.DecodeString();

            return true;
        }

        public override TableEntry CreateEntry()
        {
            return new GunTemplate();
        }
    }
}
