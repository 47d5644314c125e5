/*
 * Maps one row of a daily-mission table with nine columns of UINT, STRING and BOOL type.
 * OnVerifyHeader checks each column's name and type tag in a fixed sequence and returns false on
 * the first mismatch. OnDeserialize reads one row's values in that same sequence, so both methods
 * must change together if a column is added or moved. GetKey returns ID, and CreateEntry returns a
 * blank instance.
 */
namespace EntityLibrary
{
    public class DailyMissionMsg : TableEntry
    {
        public DailyMissionMsg(){}
				
		public uint ID {get; set;}
		public string MissionContent {get; set;}
		public uint PointTarget {get; set;}
		public uint ItemID {get; set;}
		public uint Qty {get; set;}
		public bool IsBound {get; set;}
		public uint ActivePoint {get; set;}
		public string Navigate {get; set;}
		public string NavigateSub {get; set;}

        public override uint GetKey()
        {
			return ID;
        }
        /// <summary>
        /// Reads nine name and type pairs, 18 strings in all, when every pair matches. It stops
        /// early on a mismatch, so the stream position after a false result depends on where the
        /// check failed.
        /// </summary>
        public override bool OnVerifyHeader(MemoryStreamDecoder DataStream)
        {
			string _ID = DataStream.DecodeString();
			string _IDType = DataStream.DecodeString();
			if(_ID != "ID" || _IDType != "UINT")
				return false;
			string _MissionContent = DataStream.DecodeString();
			string _MissionContentType = DataStream.DecodeString();
			if(_MissionContent != "MissionContent" || _MissionContentType != "STRING")
				return false;
			string _PointTarget = DataStream.DecodeString();
			string _PointTargetType = DataStream.DecodeString();
			if(_PointTarget != "PointTarget" || _PointTargetType != "UINT")
				return false;
			string _ItemID = DataStream.DecodeString();
			string _ItemIDType = DataStream.DecodeString();
			if(_ItemID != "ItemID" || _ItemIDType != "UINT")
				return false;
			string _Qty = DataStream.DecodeString();
			string _QtyType = DataStream.DecodeString();
			if(_Qty != "Qty" || _QtyType != "UINT")
				return false;
			string _IsBound = DataStream.DecodeString();
			string _IsBoundType = DataStream.DecodeString();
			// IsBound is the only BOOL column here, and OnDeserialize reads it with DecodeBool at
			// the matching position.
			if(_IsBound != "IsBound" || _IsBoundType != "BOOL")
				return false;
			string _ActivePoint = DataStream.DecodeString();
			string _ActivePointType = DataStream.DecodeString();
			if(_ActivePoint != "ActivePoint" || _ActivePointType != "UINT")
				return false;
			string _Navigate = DataStream.DecodeString();
			string _NavigateType = DataStream.DecodeString();
			if(_Navigate != "Navigate" || _NavigateType != "STRING")
				return false;
			string _NavigateSub = DataStream.DecodeString();
			string _NavigateSubType = DataStream.DecodeString();
			if(_NavigateSub != "NavigateSub" || _NavigateSubType != "STRING")
				return false;
            return true;
        }

        /// <summary>
        /// Reads the values in the header's order. A swap of two UINT reads, such as PointTarget
        /// and ItemID, would still decode but would fill the wrong properties.
        /// </summary>
        public override bool OnDeserialize(MemoryStreamDecoder DataStream)
        {
			ID = DataStream.DecodeUInt();
			MissionContent = DataStream.DecodeString();
			PointTarget = DataStream.DecodeUInt();
			ItemID = DataStream.DecodeUInt();
			Qty = DataStream.DecodeUInt();
			IsBound = DataStream.DecodeBool();
			ActivePoint = DataStream.DecodeUInt();
			Navigate = DataStream.DecodeString();
			NavigateSub = DataStream.DecodeString();

            return true;
        }

        public override TableEntry CreateEntry()
        {
            return new DailyMissionMsg();
        }
    }
}
