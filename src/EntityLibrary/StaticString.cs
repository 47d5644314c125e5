/*
 * Holds one row keyed by Index with a StrKey string and a Content string, which GenericTable.Load
 * checks and fills from a stream.
 */
using UnityEngine;

namespace EntityLibrary
{
    public class StaticString : TableEntry
    {
        public StaticString()
        {
            
        }

        public uint Index { get; set; }
        public string StrKey { get; set; }
        public string Content { get; set; }

        /// <summary>
        /// Only Index takes part in GetData lookups; StrKey is stored but never used as a key here.
        /// </summary>
        public override uint GetKey()
        {
            return Index;
        }

        /// <summary>
        /// Requires Index UINT, StrKey STRING and Content STRING in that order, compared ordinally.
        /// A mismatch returns false with the stream partly read.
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
        /// A row is 4 bytes plus two length-prefixed UTF-8 strings, so StrKey "a" with an empty
        /// Content takes 4 + 3 + 2 = 9 bytes.
        /// </summary>
        public override bool OnDeserialize(MemoryStreamDecoder DataStream)
        {
            Index = DataStream.DecodeUInt();
            StrKey = DataStream.DecodeString();
            Content = DataStream.DecodeString();

            return true;
        }

        /// <summary>
        /// Returns a fresh instance for each row that Load reads.
        /// </summary>
        public override TableEntry CreateEntry()
        {
            return new StaticString();
        }
    }
}
