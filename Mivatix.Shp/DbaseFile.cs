/*
 * Reads and writes dBase III tables. Load fills Fields and Records from the whole file read into
 * memory. Save writes the main header, one 32-byte descriptor per field, the header terminator,
 * the records and an end-of-file byte. Records stay raw bytes and are never parsed into field
 * values. So each RecordData must already be RecordLength bytes, with its fields laid out in
 * Fields order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Mivatix.Shp
{
    /// <summary>
    /// dBase III table (.dbf), the attribute file of a shapefile.
    /// </summary>
    public class DbaseFile
    {
        private const byte VERSION = 0x03;
        private const byte HEADER_END = 0x0D;
        private const byte FILE_END = 0x1A;

        public FieldDescriptor[] Fields;
        public List<Record> Records = new List<Record>();

        public int RecordCount { get { return Records.Count; } }
        public int FieldCount { get { return Fields == null ? 0 : Fields.Length; } }

        /// <summary>
        /// A column of the table.
        /// </summary>
        public struct FieldDescriptor
        {
            public string Name;
            public char Type;
            public int FieldLength;
            public int DecimalCount;

            public FieldDescriptor(string name, string type, int length, int decimals)
            {
                Name = name;
                Type = type[0];
                FieldLength = length;
                DecimalCount = decimals;
            }
        }

        /// <summary>
        /// A row of the table: the deletion flag (' ' or '*') followed by the fields as ASCII text.
        /// </summary>
        public struct Record
        {
            public byte[] RecordData;
        }

        /// <summary>
        /// One byte for the deletion flag plus each field's width; fields 4 and 10 wide give 15.
        /// </summary>
        private int RecordLength
        {
            get
            {
                int length = 1;
                foreach (FieldDescriptor field in Fields)
                    length += field.FieldLength;
                return length;
            }
        }

        public void Load(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            // The record count is read little-endian from offset 4. The header length and record
            // length are unsigned 16-bit values from offsets 8 and 10.
            int recordCount = BitConverter.ToInt32(data, 4);
            int headerLength = BitConverter.ToUInt16(data, 8);
            int recordLength = BitConverter.ToUInt16(data, 10);

            List<FieldDescriptor> fields = new List<FieldDescriptor>();
            // Descriptors are 32 bytes each and follow the 32-byte main header. The loop stops at
            // the terminator byte, or when another descriptor would pass the stated header length.
            for (int pos = 32; pos + 32 <= headerLength && data[pos] != HEADER_END; pos += 32)
            {
                // The name fills 11 bytes padded with zeros, which are trimmed off. The type sits
                // at byte 11, the width at 16 and the decimal count at 17.
                string name = Encoding.ASCII.GetString(data, pos, 11).TrimEnd('\0');
                fields.Add(new FieldDescriptor(name, ((char)data[pos + 11]).ToString(), data[pos + 16], data[pos + 17]));
            }
            Fields = fields.ToArray();

            Records = new List<Record>();
            for (int i = 0; i < recordCount; i++)
            {
                Record record;
                record.RecordData = new byte[recordLength];
                // Record i starts at headerLength + i × recordLength, so the trailing end-of-file
                // byte is not read.
                Array.Copy(data, headerLength + i * recordLength, record.RecordData, 0, recordLength);
                Records.Add(record);
            }
        }

        public void Save(string folder, string fileNameWithoutExtension)
        {
            // The main header, one descriptor per field and the terminator byte; three fields give
            // 32 + 96 + 1 = 129.
            int headerLength = 32 + 32 * FieldCount + 1;
            DateTime today = DateTime.Today;

            using (BinaryWriter writer = new BinaryWriter(File.Open(Path.Combine(folder, fileNameWithoutExtension + ".dbf"), FileMode.Create)))
            {
                writer.Write(VERSION);
                // The date is stored as years since 1900, month and day, one byte each.
                writer.Write((byte)(today.Year - 1900));
                writer.Write((byte)today.Month);
                writer.Write((byte)today.Day);
                writer.Write(RecordCount);
                writer.Write((ushort)headerLength);
                writer.Write((ushort)RecordLength);
                writer.Write(new byte[20]);

                foreach (FieldDescriptor field in Fields)
                {
                    byte[] name = new byte[11];
                    // At most 10 characters are copied, so the eleventh byte stays zero and ends
                    // the name.
                    Encoding.ASCII.GetBytes(field.Name, 0, Math.Min(10, field.Name.Length), name, 0);
                    writer.Write(name);
                    writer.Write((byte)field.Type);
                    writer.Write(new byte[4]);
                    writer.Write((byte)field.FieldLength);
                    writer.Write((byte)field.DecimalCount);
                    writer.Write(new byte[14]);
                }
                writer.Write(HEADER_END);

                foreach (Record record in Records)
                    writer.Write(record.RecordData);
                writer.Write(FILE_END);
            }
        }
    }
}
