/*
 * Holds one row keyed by Level with six Int32 values. GenericTable.Load fills it from a stream
 * made of header pairs, a row count and fixed-size rows.
 */
using UnityEngine;

namespace EntityLibrary
{
    public class PlayerUpTemplate : TableEntry
    {
        public PlayerUpTemplate()
        {
            
        }

        public uint Level { get; set; }
        public int Exp { get; set; }
        public int Gem { get; set; }
        public int Item1ID { get; set; }
        public int Item1Num { get; set; }
        public int Item2ID { get; set; }
        public int Item2Num { get; set; }

        /// <summary>
        /// Level is the table key, so each level may appear once; a repeat is logged as a duplicate
        /// and the first row is kept.
        /// </summary>
        public override uint GetKey()
        {
            return Level;
        }

        /// <summary>
        /// Seven (name, type) pairs must match in order, compared ordinally and case-sensitively;
        /// Level is UINT and the rest are INT. The first mismatch returns false and leaves the
        /// stream partly consumed.
        /// </summary>
        public override bool OnVerifyHeader(MemoryStreamDecoder DataStream)
        {
            string key;
            string dataType;

            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "Level"
                || dataType != "UINT")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "Exp"
                || dataType != "INT")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "Gem"
                || dataType != "INT")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "Item1ID"
                || dataType != "INT")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "Item1Num"
                || dataType != "INT")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "Item2ID"
                || dataType != "INT")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "Item2Num"
                || dataType != "INT")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Every field takes four bytes, so a row is 7 × 4 = 28 bytes, and the read order must stay
        /// aligned with the header order. Always returns true.
        /// </summary>
        public override bool OnDeserialize(MemoryStreamDecoder DataStream)
        {
            Level = DataStream.DecodeUInt();
            Exp = DataStream.DecodeInt();
            Gem = DataStream.DecodeInt();
            Item1ID = DataStream.DecodeInt();
            Item1Num = DataStream.DecodeInt();
            Item2ID = DataStream.DecodeInt();
            Item2Num = DataStream.DecodeInt();

            return true;
        }

        /// <summary>
        /// Returns a fresh instance so Load can build one object per row.
        /// </summary>
        public override TableEntry CreateEntry()
        {
            return new PlayerUpTemplate();
        }
    }
}
