/*
 * Maps one row of a three-column table: an unsigned ID, then Name and PrefabName strings. The
 * header check and the value reads use the same column order, and GetKey returns ID as the key.
 */
namespace EntityLibrary
{
    public class GunBaseGear : TableEntry
    {
        public GunBaseGear(){}
				
		public uint ID {get; set;}
		public string Name {get; set;}
		public string PrefabName {get; set;}

        public override uint GetKey()
        {
			return ID;
        }
        /// <summary>
        /// Returns false as soon as a name or its type tag differs. Later pairs then stay unread.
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
			string _PrefabName = DataStream.DecodeString();
			string _PrefabNameType = DataStream.DecodeString();
			if(_PrefabName != "PrefabName" || _PrefabNameType != "STRING")
				return false;
            return true;
        }

        /// <summary>
        /// The reads match the verified header order: ID, Name, then PrefabName.
        /// </summary>
        public override bool OnDeserialize(MemoryStreamDecoder DataStream)
        {
			ID = DataStream.DecodeUInt();
			Name = DataStream.DecodeString();
			PrefabName = DataStream.DecodeString();

            return true;
        }

        public override TableEntry CreateEntry()
        {
            return new GunBaseGear();
        }
    }
}
