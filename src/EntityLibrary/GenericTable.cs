/*
 * Loads rows of one entry type from a binary stream into a dictionary keyed by a 32-bit id. Load
 * checks the column header through a fresh entry, reads an Int32 row count, then has a new entry
 * from the template deserialize each row and stores it under its GetKey value. TableKeyComparer
 * makes the dictionary match TableKey objects by value, and DoubleKey and TripleKey pack smaller
 * parts into one such id.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EntityLibrary
{
    public class TableKey
    {
        public TableKey(UInt32 Value)
        {
            Key = Value;
        }

        public UInt32 Key { get; set; }
    }

    /// <summary>
    /// Puts the primary part in the upper 16 bits and the secondary in the lower 16: (3, 5) gives
    /// 196608 + 5 = 196613.
    /// </summary>
    public class DoubleKey
    {
        public DoubleKey(UInt16 PrimaryKey, UInt16 SecondaryKey)
        {
            m_PrimaryKey = PrimaryKey;
            m_SecondaryKey = SecondaryKey;
        }

        private UInt16 m_PrimaryKey { get; set; }
        private UInt16 m_SecondaryKey { get; set; }

        public UInt32 UIntKey
        {
            get
            {
                return ((UInt32)m_PrimaryKey << 16) + m_SecondaryKey;
            }
        }
    }

    /// <summary>
    /// Puts the primary part in bits 16 to 31, the secondary in 8 to 15 and the third in 0 to 7:
    /// (2, 1, 4) gives 131072 + 256 + 4 = 131332.
    /// </summary>
    public class TripleKey
    {
        public TripleKey(UInt16 PrimaryKey, byte SecondaryKey, byte ThirdKey)
        {
            m_PrimaryKey = PrimaryKey;
            m_SecondaryKey = SecondaryKey;
            m_ThirdKey = ThirdKey;
        }

        private UInt16 m_PrimaryKey { get; set; }
        private byte m_SecondaryKey { get; set; }
        private byte m_ThirdKey { get; set; }

        public UInt32 UIntKey
        {
            get
            {
                return ((UInt32)m_PrimaryKey << 16) + ((UInt32)m_SecondaryKey << 8) + m_ThirdKey;
            }
        }
    }

    /// <summary>
    /// TableKey keeps reference equality, so without this comparer a new TableKey would never find
    /// a stored one.
    /// </summary>
    public class TableKeyComparer : IEqualityComparer<TableKey>
    {
        public TableKeyComparer()
        {
        }

        public bool Equals(TableKey X, TableKey Y)
        {
            return (X.Key == Y.Key);
        }

        public int GetHashCode(TableKey Obj)
        {
            return Obj.Key.GetHashCode();
        }
    }

    /// <summary>
    /// CreateEntry returns a new empty instance, which lets any instance act as the factory that
    /// Load uses for each row.
    /// </summary>
    public abstract class TableEntry
    {
        public abstract bool OnVerifyHeader(MemoryStreamDecoder DataStream);
        public abstract bool OnDeserialize(MemoryStreamDecoder DataStream);

        public abstract UInt32 GetKey();
        public abstract TableEntry CreateEntry();
    }

    public class GenericTable<T> where T : TableEntry
    {
        public GenericTable()
        {
        }

        /// <summary>
        /// Reused as the probe for GetData lookups. AddData stores its own new TableKey because
        /// mutating a key that is already inside the dictionary would break its hashing.
        /// </summary>
        private TableKey m_Key = new TableKey(0);
        private Dictionary<TableKey, T> m_Container = new Dictionary<TableKey, T>(new TableKeyComparer());

        public int Count
        {
            get
            {
                return m_Container.Count;
            }
        }

        public IEnumerable<T> Values
        {
            get
            {
                return m_Container.Values;
            }
        }

        public T GetData(UInt32 Key)
        {
            m_Key.Key = Key;

            T FindResult;
            if (m_Container.TryGetValue(m_Key, out FindResult))
            {
                return FindResult;
            }

            return null;
        }

        public bool AddData(UInt32 Key, T Data)
        {
            // An existing key keeps its first value, and the call returns false.
            if (GetData(Key) == null)
            {
                m_Container.Add(new TableKey(Key), Data);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Rows are added to whatever the table already holds, so ids from an earlier load also
        /// count as duplicates. Reading starts at the stream's current position, and a row count of
        /// zero or less adds nothing and returns true.
        /// </summary>
        public bool Load(MemoryStream InStream, TableEntry TemplateObject)
        {
            MemoryStreamDecoder DataStream = new MemoryStreamDecoder(InStream);

            if (false == TemplateObject.CreateEntry().OnVerifyHeader(DataStream))
            {
                Debug.LogError("Failed to VerifyHeader: Table[" + TemplateObject.GetType().ToString() + "].");
                return false;
            }

            StringBuilder Log = new StringBuilder();
            Int32 Count = DataStream.DecodeInt();

            for (Int32 i = 0; i < Count; ++i)
            {
                TableEntry RowObject = TemplateObject.CreateEntry();
                // The result of OnDeserialize is not checked. The cast to T throws
                // InvalidCastException if the template creates some other type.
                RowObject.OnDeserialize(DataStream);

                if (false == AddData(RowObject.GetKey(), (T)RowObject))
                {
                    Log.AppendLine("Duplicate ID[" + RowObject.GetKey() + "], Table[" + TemplateObject.GetType().ToString() + "].");
                }
            }

            // Returns false after any duplicate, but every non-duplicate row has already been
            // added.
            if (0 < Log.Length)
            {
                Debug.LogError(Log.ToString());
                return false;
            }

            return true;
        }
    }
}
