/*
 * Maps one row of a two-column table, Index and Bet, both unsigned. OnVerifyHeader checks the name
 * and type pairs, OnDeserialize reads the values in that order, and GetKey returns Index.
 */
namespace EntityLibrary
{
    public class BetList : TableEntry
    {
        public BetList(){}
				
		public uint Index {get; set;}
		public uint Bet {get; set;}

        public override uint GetKey()
        {
			return Index;
        }
        public override bool OnVerifyHeader(MemoryStreamDecoder DataStream)
        {
			string _Index = DataStream.DecodeString();
			string _IndexType = DataStream.DecodeString();
			if(_Index != "Index" || _IndexType != "UINT")
				return false;
			string _Bet = DataStream.DecodeString();
			string _BetType = DataStream.DecodeString();
			if(_Bet != "Bet" || _BetType != "UINT")
				return false;
            return true;
        }

        /// <summary>
        /// The reads follow the verified header order: Index, then Bet.
        /// </summary>
        public override bool OnDeserialize(MemoryStreamDecoder DataStream)
        {
			Index = DataStream.DecodeUInt();
			Bet = DataStream.DecodeUInt();

            return true;
        }

        public override TableEntry CreateEntry()
        {
            return new BetList();
        }
    }
}
