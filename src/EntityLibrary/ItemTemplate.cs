/*
 * Maps one row of an item table: an unsigned ItemID and four strings for a name, two prefab names
 * and a sprite name. OnVerifyHeader checks each column's name and type tag in order. OnDeserialize
 * reads one row's values in the same order. GetKey returns ItemID.
 */
namespace EntityLibrary
{
    public class ItemTemplate : TableEntry
    {
        public ItemTemplate(){}
				
		public uint ItemID {get; set;}
		public string Name {get; set;}
		public string NamePrefab {get; set;}
		public string IconPrefab {get; set;}
		public string BonusBgSpriteName {get; set;}

        public override uint GetKey()
        {
			return ItemID;
        }
        /// <summary>
        /// Checks five pairs in sequence and returns false on the first mismatch. For example, if
        /// ItemID is tagged "INT" instead of "UINT", the check fails before Name is read.
        /// </summary>
        public override bool OnVerifyHeader(MemoryStreamDecoder DataStream)
        {
			string _ItemID = DataStream.DecodeString();
			string _ItemIDType = DataStream.DecodeString();
			if(_ItemID != "ItemID" || _ItemIDType != "UINT")
				return false;
			string _Name = DataStream.DecodeString();
			string _NameType = DataStream.DecodeString();
			if(_Name != "Name" || _NameType != "STRING")
				return false;
			string _NamePrefab = DataStream.DecodeString();
			string _NamePrefabType = DataStream.DecodeString();
			if(_NamePrefab != "NamePrefab" || _NamePrefabType != "STRING")
				return false;
			string _IconPrefab = DataStream.DecodeString();
			string _IconPrefabType = DataStream.DecodeString();
			if(_IconPrefab != "IconPrefab" || _IconPrefabType != "STRING")
				return false;
			string _BonusBgSpriteName = DataStream.DecodeString();
			string _BonusBgSpriteNameType = DataStream.DecodeString();
			if(_BonusBgSpriteName != "BonusBgSpriteName" || _BonusBgSpriteNameType != "STRING")
				return false;
            return true;
        }

        /// <summary>
        /// The column order must match OnVerifyHeader, because the decoder gives values one after
        /// another with no names attached.
        /// </summary>
        public override bool OnDeserialize(MemoryStreamDecoder DataStream)
        {
			ItemID = DataStream.DecodeUInt();
			Name = DataStream.DecodeString();
			NamePrefab = DataStream.DecodeString();
			IconPrefab = DataStream.DecodeString();
			BonusBgSpriteName = DataStream.DecodeString();

            return true;
        }

        public override TableEntry CreateEntry()
        {
            return new ItemTemplate();
        }
    }
}
