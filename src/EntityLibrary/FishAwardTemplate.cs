/*
 * Maps one row of a three-column table: an unsigned ID and two strings, Name and AwardPicName.
 * OnVerifyHeader checks each column's name and type pair in order, and OnDeserialize reads the
 * values in that same order. GetKey returns ID as the row key.
 */
namespace EntityLibrary
{
    public class FishAwardTemplate : TableEntry
    {
        public FishAwardTemplate(){}
				
		public uint ID {get; set;}
		public string Name {get; set;}
		public string AwardPicName {get; set;}

        public override uint GetKey()
        {
			return ID;
        }
        /// <summary>
        /// Returns false on the first pair whose name or type tag differs, without reading the
        /// remaining pairs.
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
			string _AwardPicName = DataStream.DecodeString();
			string _AwardPicNameType = DataStream.DecodeString();
			if(_AwardPicName != "AwardPicName" || _AwardPicNameType != "STRING")
				return false;
            return true;
        }

        public override bool OnDeserialize(MemoryStreamDecoder DataStream)
        {
			ID = DataStream.DecodeUInt();
			Name = DataStream.DecodeString();
			AwardPicName = DataStream.DecodeString();

            return true;
        }

        public override TableEntry CreateEntry()
        {
            return new FishAwardTemplate();
        }
    }
}
