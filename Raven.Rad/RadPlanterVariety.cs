/*
 * Decodes a planter variety record: a ushort id and coverage id, followed by six length-prefixed
 * UTF-8 strings in the order name, brand, crop, lot, display name and product GUID.
 */
using System;
using System.Text;

namespace Raven.Rad
{
    public class RadPlanterVariety
    {
        public ushort Id;
        public ushort CoverageId;
        public string Name;
        public string Brand;
        public string Crop;
        public string Lot;
        public string DisplayName;
        public string ProductGuid;

        public void Parse(byte[] data)
        {
            int pos = 0;
            Id = BitConverter.ToUInt16(data, pos);
            pos += 2;
            CoverageId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            // Each string is a ushort byte count followed by the bytes, and pos advances by 2 +
            // count. Strings of 3, 0, 5, 2, 4 and 36 bytes move pos from 4 to 4 + 12 + 50 = 66.
            ushort length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            Name = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            Brand = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            Crop = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            Lot = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            DisplayName = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            ProductGuid = Encoding.UTF8.GetString(data, pos, length);
        }
    }
}
