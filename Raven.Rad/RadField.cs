/*
 * Decodes a field record: three length-prefixed UTF-8 strings, a 32-bit float area, then five more
 * strings. The last three of those are stored in part of the Location address.
 */
using System;
using System.Text;

namespace Raven.Rad
{
    public class RadField
    {
        public string Name;
        public string Id;
        public string Comment;
        public float Area;
        public string Crop;
        public string Section;
        public RadAddress Location;

        /// <summary>
        /// Location is a struct, so this only resets it to default values.
        /// </summary>
        public RadField()
        {
            this.Location = new RadAddress();
        }

        public void Parse(byte[] data)
        {
            int offset = 0;
            UInt16 length = BitConverter.ToUInt16(data, offset); offset += 2;
            Name = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Id = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Comment = Encoding.UTF8.GetString(data, offset, length); offset += length;
            // Area is a fixed 4-byte float between Comment and Crop, so Crop's prefix starts at 6
            // plus the lengths of the first three strings, plus 4.
            Area = BitConverter.ToSingle(data, offset); offset += 4;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Crop = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Section = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            // Only Township, County and State of Location are filled. The other address fields
            // stay null.
            Location.Township = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Location.County = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Location.State = Encoding.UTF8.GetString(data, offset, length);
        }
    }
}
