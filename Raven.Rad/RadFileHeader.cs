/*
 * Decodes a file header: a leading 32-bit value, a major and minor version, then the system name,
 * the system version and the Id as length-prefixed UTF-8 strings.
 */
using System;
using System.Text;

namespace Raven.Rad
{
    public class RadFileHeader
    {
        public Version RadVersion;
        public string SystemVersion;
        public string SystemName;
        public string Id;

        public void Parse(byte[] data)
        {
            int offset = 0;
            UInt32 fileType = BitConverter.ToUInt32(data, offset); offset += 4;
            UInt16 major = BitConverter.ToUInt16(data, offset); offset += 2;
            UInt16 minor = BitConverter.ToUInt16(data, offset); offset += 2;
            // Only major and minor are set, so for example 2 and 5 give a Version that prints as
            // 2.5, with build and revision left undefined.
            RadVersion = new Version(major, minor);
            UInt16 length = BitConverter.ToUInt16(data, offset); offset += 2;
            SystemName = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            SystemVersion = Encoding.UTF8.GetString(data, offset, length); offset += length;
            UInt16 lengthUID = BitConverter.ToUInt16(data, offset); offset += 2;
            // Two 16-bit values precede the Id, and its byte count is taken from the second of
            // them.
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Id = Encoding.UTF8.GetString(data, offset, length);
        }
    }
}
