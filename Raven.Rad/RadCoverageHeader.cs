/*
 * Decodes a coverage header record from a byte array, reading fields in the host byte order
 * through BitConverter: a 16-bit id, then a 16-bit byte count and that many UTF-8 bytes of name.
 */
using System;
using System.Text;

namespace Raven.Rad
{
    public enum CoverageType : byte
    {
        Manual,
        Product,
        Planter,
        Yield,
        ISO
    }
    public class RadCoverageHeader
    {
        public UInt16 Id;
        public string Name;
        public CoverageType Type;

        public void Parse(byte[] data)
        {
            int offset = 0;
            Id = BitConverter.ToUInt16(data, offset); offset += 2;
            UInt16 length = BitConverter.ToUInt16(data, offset); offset += 2;
            Name = Encoding.UTF8.GetString(data, offset, length); offset += length;
            // The type byte comes right after the name, so its offset is 4 plus the name length.
            Type = (CoverageType)data[offset];
        }
    }
}
