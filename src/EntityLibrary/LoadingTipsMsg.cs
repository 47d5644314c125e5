/*
 * Maps one row of a three-column tips table: an unsigned ID and two strings, TipsType and
 * TipsContent. OnVerifyHeader checks each column's name and type tag in order. OnDeserialize reads
 * the values in the same order, and GetKey returns ID.
 */
namespace EntityLibrary
{
    public class LoadingTipsMsg : TableEntry
    {
        public LoadingTipsMsg(){}
				
		public uint ID {get; set;}
		/// <summary>
		/// TipsType is stored as free text from the row, because its header column is tagged
		/// STRING.
		/// </summary>
		public string TipsType {get; set;}
		public string TipsContent {get; set;}

        public override uint GetKey()
        {
			return ID;
        }
        public override bool OnVerifyHeader(MemoryStreamDecoder DataStream)
        {
			string _ID = DataStream.DecodeString();
			string _IDType = DataStream.DecodeString();
			if(_ID != "ID" || _IDType != "UINT")
				return false;
			string _TipsType = DataStream.DecodeString();
			string _TipsTypeType = DataStream.DecodeString();
			if(_TipsType != "TipsType" || _TipsTypeType != "STRING")
				return false;
			string _TipsContent = DataStream.DecodeString();
			string _TipsContentType = DataStream.DecodeString();
			if(_TipsContent != "TipsContent" || _TipsContentType != "STRING")
				return false;
            return true;
        }

        /// <summary>
        /// The reads follow the header order: ID, TipsType, then TipsContent.
        /// </summary>
        public override bool OnDeserialize(MemoryStreamDecoder DataStream)
        {
			ID = DataStream.DecodeUInt();
			TipsType = DataStream.DecodeString();
			TipsContent = DataStream.DecodeString();

            return true;
        }

        public override TableEntry CreateEntry()
        {
            return new LoadingTipsMsg();
        }
    }
}
