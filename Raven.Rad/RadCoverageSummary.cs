/*
 * Decodes a fixed-layout coverage summary record: a 16-bit id, five 32-bit floats of totals and
 * target rates, then four doubles of a bounding box.
 */
using System;

namespace Raven.Rad
{
    public class RadCoverageSummary
    {
        public UInt16 Id;
        public float TotalArea;
        public float TotalDistance;
        public float TotalQuantity;
        public float MinTargetRate;
        public float MaxTargetRate;
        public double SouthLatitude;
        public double NorthLatitude;
        public double WestLongitude;
        public double EastLongitude;

        public void Parse(byte[] data)
        {
            int offset = 0;
            Id = BitConverter.ToUInt16(data, offset); offset += 2;
            TotalArea = BitConverter.ToSingle(data, offset); offset += 4;
            TotalDistance = BitConverter.ToSingle(data, offset); offset += 4;
            TotalQuantity = BitConverter.ToSingle(data, offset); offset += 4;
            MinTargetRate = BitConverter.ToSingle(data, offset); offset += 4;
            MaxTargetRate = BitConverter.ToSingle(data, offset); offset += 4;
            // The buffer holds the box as south, west, north, east, which is not the field
            // declaration order. Offsets are: id 0, floats at 2, 6, 10, 14 and 18, doubles at 22,
            // 30, 38 and 46, so a full record is 54 bytes.
            SouthLatitude = BitConverter.ToDouble(data, offset); offset += 8;
            WestLongitude = BitConverter.ToDouble(data, offset); offset += 8;
            NorthLatitude= BitConverter.ToDouble(data, offset); offset += 8;
            EastLongitude = BitConverter.ToDouble(data, offset);
        }
    }
}
