/*
 * Keeps rows with the same three columns as the other StaticString tables, an Index key plus
 * StrKey and Content strings, and is filled by GenericTable.Load.
 */
using UnityEngine;

namespace EntityLibrary
{
    /// <summary>
    /// Description: 英文
    /// </summary>
    public class StaticString_EN : TableEntry
    {
        public StaticString_EN()
        {
            
        }

        public uint Index { get; set; }
        public string StrKey { get; set; }
        public string Content { get; set; }

        /// <summary>
        /// Index is the dictionary key, so duplicates of it are logged by Load and only the first
        /// row is kept.
        /// </summary>
        public override uint GetKey()
        {
            return Index;
        }

        /// <summary>
        /// Checks Index UINT, StrKey STRING and Content STRING in order, using ordinal,
        /// case-sensitive comparison. The first mismatch returns false and leaves the stream partly
        /// read.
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
            if (key != "StrKey"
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

            return true;
        }

        /// <summary>
        /// Reads 4 bytes for Index and then two strings, each prefixed by a two-byte UTF-8 length.
        /// The field order here must stay the same as the header order.
        /// </summary>
        public override bool OnDeserialize(MemoryStreamDecoder DataStream)
        {
            Index = DataStream.DecodeUInt();
            StrKey = DataStream.DecodeString();
            Content = DataStream.DecodeString();

            return true;
        }

        /// <summary>
        /// Returns a fresh instance so each row loaded gets its own object.
        /// </summary>
        public override TableEntry CreateEntry()
        {
            return new StaticString_EN();
        }
    }
}
