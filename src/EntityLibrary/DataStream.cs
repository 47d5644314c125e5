/*
 * Writes and reads primitive values in a fixed little-endian binary layout through BinaryWriter
 * and BinaryReader, so bytes written by StreamEncoder come back in the same order through
 * StreamDecoder. The base classes only hold the writer or reader, and the memory-backed subclasses
 * create it over a MemoryStream in their constructors. Each Encode or Decode call advances one
 * shared stream position, and nothing in the stream marks types or boundaries, so values must be
 * decoded in exactly the order and widths they were encoded.
 */
using System;
using System.IO;
using System.Text;

namespace EntityLibrary
{
    public class StreamEncoder
    {
        /// <summary>
        /// Stays null in the base class; a derived constructor must assign it before any Encode
        /// call, or the call throws.
        /// </summary>
        protected BinaryWriter m_Writer;

        public StreamEncoder()
        {
        }

        public void EncodeByte(byte Data)
        {
            m_Writer.Write(Data);
        }

        public void EncodeBool(bool Data)
        {
            if (Data)
            {
                EncodeByte(1);
            }
            else
            {
                EncodeByte(0);
            }
        }

        public void EncodeShort(System.Int16 Data)
        {
            m_Writer.Write(Data);
        }

        public void EncodeInt(System.Int32 Data)
        {
            m_Writer.Write(Data);
        }

        public void EncodeInt64(System.Int64 Data)
        {
            m_Writer.Write(Data);
        }

        public void EncodeUShort(System.UInt16 Data)
        {
            m_Writer.Write(Data);
        }

        public void EncodeUInt(System.UInt32 Data)
        {
            m_Writer.Write(Data);
        }

        public void EncodeUInt64(System.UInt64 Data)
        {
            m_Writer.Write(Data);
        }

        public void EncodeFloat(float Data)
        {
            m_Writer.Write(Data);
        }

        /// <summary>
        /// The two-byte prefix counts UTF-8 bytes, not characters: "héllo" encodes to 6 bytes, so
        /// the output is 06 00 followed by those 6 bytes. The prefix can hold 0 to 65535.
        /// </summary>
        public void EncodeString(string Data)
        {
            byte[] Encoded = System.Text.Encoding.UTF8.GetBytes(Data);
            UInt16 Length = (UInt16)Encoded.Length;

            m_Writer.Write(Length);
            m_Writer.Write(Encoded);
        }
    }

    public class StreamDecoder
    {
        /// <summary>
        /// Null in the base class; derived constructors assign it before any Decode or Seek call.
        /// </summary>
        protected BinaryReader m_Reader;

        public StreamDecoder()
        {

        }

        public void SeekBegin()
        {
            m_Reader.BaseStream.Seek(0, SeekOrigin.Begin);
        }

        /// <summary>
        /// Pos is an absolute byte offset from the start of the stream, not relative to the current
        /// position.
        /// </summary>
        public void Seek(Int32 Pos)
        {
            m_Reader.BaseStream.Seek(Pos, SeekOrigin.Begin);
        }

        public byte DecodeByte()
        {
            return m_Reader.ReadByte();
        }

        public bool DecodeBool()
        {
            byte Value = DecodeByte();
            // Any nonzero byte reads as true, not only the 1 that EncodeBool writes.
            return (Value == 0 ? false : true);
        }

        public Int16 DecodeShort()
        {
            return m_Reader.ReadInt16();
        }

        public Int32 DecodeInt()
        {
            return m_Reader.ReadInt32();
        }

        public Int64 DecodeInt64()
        {
            return m_Reader.ReadInt64();
        }

        public UInt16 DecodeUShort()
        {
            return m_Reader.ReadUInt16();
        }

        public UInt32 DecodeUInt()
        {
            return m_Reader.ReadUInt32();
        }

        public UInt64 DecodeUInt64()
        {
            return m_Reader.ReadUInt64();
        }

        public float DecodeFloat()
        {
            return m_Reader.ReadSingle();
        }

        /// <summary>
        /// Reads the two-byte length that EncodeString writes, then that many bytes; a length of 0
        /// yields an empty string.
        /// </summary>
        public string DecodeString()
        {
            UInt16 EncodedLength = m_Reader.ReadUInt16();
            byte[] DecodedStr = new byte[EncodedLength + 1];

            DecodedStr = m_Reader.ReadBytes(EncodedLength);
            return System.Text.Encoding.UTF8.GetString(DecodedStr);
        }
    }


    public class MemoryStreamEncoder : StreamEncoder
    {
        public const int DEFAULT_SIZE = 1024;

        private byte[] m_Buffer;
        private MemoryStream m_MemoryStream;

        /// <summary>
        /// A MemoryStream built on a fixed array cannot grow, so writing past DEFAULT_SIZE bytes
        /// throws NotSupportedException.
        /// </summary>
        public MemoryStreamEncoder()
        {
            m_Buffer = new byte[DEFAULT_SIZE];
            m_MemoryStream = new MemoryStream(m_Buffer);
            m_Writer = new BinaryWriter(m_MemoryStream);
        }

        public MemoryStreamEncoder(int BufferSize)
        {
            m_Buffer = new byte[BufferSize];
            m_MemoryStream = new MemoryStream(m_Buffer);
            m_Writer = new BinaryWriter(m_MemoryStream);
        }
    }

    public class MemoryStreamDecoder : StreamDecoder
    {
        public const int DEFAULT_SIZE = 1024;

        private byte[] m_Buffer;
        private MemoryStream m_MemoryStream;

        public MemoryStreamDecoder()
        {
            m_Buffer = new byte[DEFAULT_SIZE];
            m_MemoryStream = new MemoryStream(m_Buffer);
            m_Reader = new BinaryReader(m_MemoryStream);
        }

        /// <summary>
        /// Starts over a zero-filled array, so reads return zeros.
        /// </summary>
        public MemoryStreamDecoder(int BufferSize)
        {
            m_Buffer = new byte[BufferSize];
            m_MemoryStream = new MemoryStream(m_Buffer);
            m_Reader = new BinaryReader(m_MemoryStream);
        }

        /// <summary>
        /// Decoding starts at the stream's current position and m_Buffer stays null; a stream left
        /// at its end after writing must be rewound, for example with SeekBegin, before anything
        /// can be read.
        /// </summary>
        public MemoryStreamDecoder(MemoryStream InStream)
        {
            m_MemoryStream = InStream;
            m_Reader = new BinaryReader(m_MemoryStream);
        }
    }
}
