/*
 * Holds one row keyed by ID with two strings, four stage flags and a closing string, which
 * GenericTable.Load checks against its header and then fills from the stream.
 */
using UnityEngine;

namespace EntityLibrary
{
    public class SPFishTemplate : TableEntry
    {
        public SPFishTemplate()
        {
            
        }

        public uint ID { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public bool IsInStage1 { get; set; }
        public bool IsInStage2 { get; set; }
        public bool IsInStage3 { get; set; }
        public bool IsInStage4 { get; set; }
        public string Tip { get; set; }

        /// <summary>
        /// ID is the dictionary key; when IDs repeat, the first row is kept and the repeat is
        /// logged.
        /// </summary>
        public override uint GetKey()
        {
            return ID;
        }

        /// <summary>
        /// Checks eight (name, type) pairs in order with ordinal, case-sensitive comparison. The
        /// first mismatch returns false with the stream partly read.
        /// </summary>
        public override bool OnVerifyHeader(MemoryStreamDecoder DataStream)
        {
            string key;
            string dataType;

            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "ID"
                || dataType != "UINT")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "Name"
                || dataType != "STRING")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "Icon"
                || dataType != "STRING")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "IsInStage1"
                || dataType != "BOOL")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "IsInStage2"
                || dataType != "BOOL")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "IsInStage3"
                || dataType != "BOOL")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "IsInStage4"
                || dataType != "BOOL")
            {
                return false;
            }
            key = DataStream.DecodeString();
            dataType = DataStream.DecodeString();
            if (key != "Tip"
                || dataType != "STRING")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Row length varies: 4 bytes for ID, 1 byte per flag, and 2 bytes plus the UTF-8 length
        /// for each string. With empty Name, Icon and Tip that is 4 + 2 + 2 + 4 + 2 = 14 bytes. The
        /// read order must match the header.
        /// </summary>
        public override bool OnDeserialize(MemoryStreamDecoder DataStream)
        {
            ID = DataStream.DecodeUInt();
            Name = DataStream.DecodeString();
            Icon = DataStream.DecodeString();
            // Any nonzero byte sets a flag to true.
            IsInStage1 = DataStream.DecodeBool();
            IsInStage2 = DataStream.DecodeBool();
            IsInStage3 = DataStream.DecodeBool();
            IsInStage4 = DataStream.DecodeBool();
            Tip = DataStream.DecodeString();

            return true;
        }

        /// <summary>
        /// Returns a fresh instance per row, which Load obtains through the template.
        /// </summary>
        public override TableEntry CreateEntry()
        {
            return new SPFishTemplate();
        }
    }
}
