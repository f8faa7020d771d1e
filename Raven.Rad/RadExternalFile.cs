/*
 * Decodes an external file record: three ushort fields, then three length-prefixed UTF-8 strings
 * for name, UUID and comment.
 */
using System;
using System.Text;

namespace Raven.Rad
{
    public class RadExternalFile
    {
        public ushort Id;
        public ushort SessionId;
        public FileType Type;
        public string Name;
        public string Uuid;
        public string Comment;

        public void Parse(byte[] data)
        {
            int pos = 0;
            Id = BitConverter.ToUInt16(data, pos);
            pos += 2;
            SessionId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            // The cast does not check that the number is a defined FileType member, so unknown
            // codes pass through as raw values.
            Type = (FileType)BitConverter.ToUInt16(data, pos);
            pos += 2;
            // Each string is a ushort byte count followed by that many UTF-8 bytes; a count of 0
            // yields an empty string.
            ushort length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            Name = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            Uuid = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            Comment = Encoding.UTF8.GetString(data, pos, length);
        }
    }
}
