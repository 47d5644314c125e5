/*
 * Holds one row keyed by Index, with a flag and three floats, which GenericTable.Load checks
 * against its header and then fills from the stream.
 */
using UnityEngine;

namespace EntityLibrary
{
    public class Parameter : TableEntry
    {
        public Parameter()
        {
            
        }

        public uint Index { get; set; }
        public bool IsAntiAddictionEnabled { get; set; }
        public float AntiAddictionCycleSec { get; set; }
        public float BombCrabRange { get; set; }
        public float DrillHitFishInterval { get; set; }

        /// <summary>
        /// Index is the dictionary key, so two rows with the same Index are reported as duplicates
        /// and only the first is kept.
        /// </summary>
        public override uint GetKey()
        {
            return Index;
        }

        /// <summary>
        /// Expects five (name, type) string pairs in this exact order, compared ordinally and
        /// case-sensitively. It stops at the first mismatch and leaves the stream partly read.
        /// </summary>
        public override bool OnVerifyHeader(MemoryStreamDecoder DataStream)
        {
            string key;
            string dataType;

            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "Index"
                || dataType != "UINT")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "IsAntiAddictionEnabled"
                || dataType != "BOOL")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "AntiAddictionCycleSec"
                || dataType != "FLOAT")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "BombCrabRange"
                || dataType != "FLOAT")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "DrillHitFishInterval"
                || dataType != "FLOAT")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the fields in header order, 4 + 1 + 4 + 4 + 4 = 17 bytes per row. A column change
        /// must update both this method and the header check. Always returns true.
        /// </summary>
        public override bool OnDeserialize(MemoryStreamDecoder DataStream)
        {
            Index = DataStream.DecodeUInt();
            IsAntiAddictionEnabled = DataStream.DecodeBool();
            AntiAddictionCycleSec = DataStream.DecodeFloat();
            BombCrabRange = DataStream.DecodeFloat();
            DrillHitFishInterval = DataStream.DecodeFloat();

            return true;
        }

        /// <summary>
        /// Lets a Parameter instance serve as the template passed to GenericTable.Load.
        /// </summary>
        public override TableEntry CreateEntry()
        {
            return new Parameter();
        }
    }
}
