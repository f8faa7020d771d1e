/*
 * Decodes a job data header made of two length-prefixed UTF-8 strings, the name and then the
 * comment. Bytes after the comment are ignored.
 */
using System;
using System.Text;

namespace Raven.Rad
{
    public class RadJobDataHeader
    {
        public string Name;
        public string Comment;

        public void Parse(byte[] data)
        {
            int offset = 0;
            UInt16 length = BitConverter.ToUInt16(data, offset); offset += 2;
            Name = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Comment = Encoding.UTF8.GetString(data, offset, length);
        }
    }
}
