/*
 * Turns the Resources table files into the streams TableManager.Load reads, and loads them through
 * a loader object that is created on first use and kept across scenes. LoadTables goes over
 * TableManager.TableNames in order and converts each file with ToTableStream. ToTableStream
 * returns binary files as they are and rewrites text files through WriteString and WriteCell. A
 * table that fails to convert or load marks the result false, but the loop goes on to the rest.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using EntityLibrary;
using UnityEngine;

namespace OceanTreasure
{
    /// <summary>
    /// Reads the fish game's data tables (TableManager.TableNames) once, from the Resources files
    /// FishTables/&lt;name&gt;. A file is either a table stream as GenericTable reads it, or the same table
    /// as text: a header line of "Column:TYPE" cells, then one line per row, cells separated by tabs
    /// (types UINT, INT, USHORT, FLOAT, BOOL, STRING), which is turned into that stream.
    /// </summary>
    public class TableLoader : MonoBehaviour
    {
        public const string TableFolder = "FishTables/";

        private static TableLoader instance;
        public static TableLoader Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("__TableLoader__").AddComponent<TableLoader>();
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }

        public bool IsTableReady { get; private set; }

        /// <summary>Loads every table (once) and reports whether all of them were read.</summary>
        public bool LoadTables()
        {
            if (IsTableReady)
                return true;
            bool allRead = true;
            foreach (string name in TableManager.TableNames)
            {
                TextAsset asset = Resources.Load<TextAsset>(TableFolder + name);
                if (asset.bytes == null || asset.bytes.Length == 0)
                {
                    Debug.LogError("TableLoader: table " + name + " not found");
                    allRead = false;
                    continue;
                }
                try
                {
                    if (!TableManager.Load(name, new MemoryStream(ToTableStream(asset.bytes))))
                        allRead = false;
                }
                catch (Exception e)
                {
                    Debug.LogError("TableLoader: table " + name + ": " + e.Message);
                    allRead = false;
                }
            }
            // Set even when some tables failed, so a later call returns true at once and never
            // retries them.
            IsTableReady = true;
            return allRead;
        }

        /// <summary>A table file as the stream GenericTable.Load reads; text tables are converted.</summary>
        public static byte[] ToTableStream(byte[] file)
        {
            string text = Encoding.UTF8.GetString(file).TrimStart('\uFEFF');
            string[] lines = text.Replace("\r", string.Empty).Split('\n');
            // A colon in the first line marks a text table; any other file is returned unchanged
            // as an already binary stream.
            if (lines.Length == 0 || lines[0].IndexOf(':') < 0)
                return file;

            // Stream layout: each column's name and type as strings, then the row count as an
            // Int32, then every cell row by row; "Id:UINT\tName:STRING" writes "Id", "UINT",
            // "Name", "STRING".
            string[] header = lines[0].Split('\t');
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            string[] types = new string[header.Length];
            for (int i = 0; i < header.Length; ++i)
            {
                string[] cell = header[i].Split(':');
                // A header cell without a colon throws here, and LoadTables logs that table as
                // failed.
                types[i] = cell[1].Trim();
                WriteString(writer, cell[0].Trim());
                WriteString(writer, types[i]);
            }

            List<string[]> rows = new List<string[]>();
            // Blank lines, such as a trailing newline, are skipped, so the count written below
            // covers only rows with content.
            for (int i = 1; i < lines.Length; ++i)
                if (lines[i].Trim().Length > 0)
                    rows.Add(lines[i].Split('\t'));
            writer.Write(rows.Count);
            foreach (string[] row in rows)
                for (int i = 0; i < types.Length; ++i)
                    WriteCell(writer, types[i], i < row.Length ? row[i] : string.Empty);
            writer.Flush();
            return stream.ToArray();
        }

        private static void WriteCell(BinaryWriter writer, string type, string value)
        {
            switch (type)
            {
                case "UINT": writer.Write(uint.Parse(value, CultureInfo.InvariantCulture)); break;
                case "INT": writer.Write(int.Parse(value, CultureInfo.InvariantCulture)); break;
                case "USHORT": writer.Write(ushort.Parse(value, CultureInfo.InvariantCulture)); break;
                case "FLOAT": writer.Write(float.Parse(value, CultureInfo.InvariantCulture)); break;
                // One byte: 1 for "1" or "true" in any case, 0 for anything else.
                case "BOOL": writer.Write((byte)(value == "1" || value.ToLowerInvariant() == "true" ? 1 : 0)); break;
                default: WriteString(writer, value); break;
            }
        }

        private static void WriteString(BinaryWriter writer, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            // The length prefix counts UTF-8 bytes, not characters, so "é" is written with length
            // 2.
            writer.Write((ushort)bytes.Length);
            writer.Write(bytes);
        }
    }
}
