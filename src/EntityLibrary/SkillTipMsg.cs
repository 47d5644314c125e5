/*
 * Holds one row keyed by Index, with two ushort fields and three strings, which GenericTable.Load
 * checks and fills from a stream.
 */
using UnityEngine;

namespace EntityLibrary
{
    public class SkillTipMsg : TableEntry
    {
        public SkillTipMsg()
        {
            
        }

        public uint Index { get; set; }
        public ushort SkillID { get; set; }
        public ushort Level { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string Note { get; set; }

        /// <summary>
        /// Index is the key rather than SkillID, so rows may share a SkillID and Level as long as
        /// their Index differs.
        /// </summary>
        public override uint GetKey()
        {
            return Index;
        }

        /// <summary>
        /// Six (name, type) pairs must match in order, compared ordinally and case-sensitively,
        /// with SkillID and Level declared USHORT. It stops at the first mismatch, leaving the
        /// stream partly read.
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
            if (key != "SkillID"
                || dataType != "USHORT")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "Level"
                || dataType != "USHORT")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "Title"
                || dataType != "STRING")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "Content"
                || dataType != "STRING")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "Note"
                || dataType != "STRING")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads 4 + 2 + 2 = 8 fixed bytes and then three length-prefixed UTF-8 strings; with all
        /// three empty a row is 8 + 3 × 2 = 14 bytes. The order must match the header.
        /// </summary>
        public override bool OnDeserialize(MemoryStreamDecoder DataStream)
        {
            Index = DataStream.DecodeUInt();
            SkillID = DataStream.DecodeUShort();
            Level = DataStream.DecodeUShort();
            Title = DataStream.DecodeString();
            Content = DataStream.DecodeString();
            Note = DataStream.DecodeString();

            return true;
        }

        /// <summary>
        /// Returns a fresh instance for each row that Load reads.
        /// </summary>
        public override TableEntry CreateEntry()
        {
            return new SkillTipMsg();
        }
    }
}
