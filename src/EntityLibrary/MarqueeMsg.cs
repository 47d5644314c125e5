/*
 * Maps one row of a three-column marquee table: an unsigned ID, a StrKey string and a Content
 * string. OnVerifyHeader checks the column names and type tags in order, and OnDeserialize reads
 * the values in that order. GetKey returns the numeric ID, not StrKey.
 */
namespace EntityLibrary
{
    public class MarqueeMsg : TableEntry
    {
        public MarqueeMsg(){}
				
		public uint ID {get; set;}
		public string StrKey {get; set;}
		public string Content {get; set;}

        public override uint GetKey()
        {
			return ID;
        }
        /// <summary>
        /// Returns false on the first name or type tag that differs from ID/UINT, StrKey/STRING or
        /// Content/STRING.
        /// </summary>
        public override bool OnVerifyHeader(MemoryStreamDecoder DataStream)
        {
			string _ID = DataStream.DecodeString();
			string _IDType = DataStream.DecodeString();
			if(_ID != "ID" || _IDType != "UINT")
				return false;
			string _StrKey = DataStream.DecodeString();
			string _StrKeyType = DataStream.DecodeString();
			if(_StrKey != "StrKey" || _StrKeyType != "STRING")
				return false;
			string _Content = DataStream.DecodeString();
			string _ContentType = DataStream.DecodeString();
			if(_Content != "Content" || _ContentType != "STRING")
				return false;
            return true;
        }

        public override bool OnDeserialize(MemoryStreamDecoder DataStream)
        {
			ID = DataStream.DecodeUInt();
			StrKey = DataStream.DecodeString();
			Content = DataStream.DecodeString();

            return true;
        }

        public override TableEntry CreateEntry()
        {
            return new MarqueeMsg();
        }
    }
}
