/*
 * Decodes a data-section record: three ushort ids, a ushort count, then that many DDI/value pairs
 * read in sequence.
 */
using System;

namespace Raven.Rad
{
    public class RadDataSectionData
    {
        public ushort DataSectionId;
        public ushort EquipmentId;
        public ushort CoverageId;
        public RadDDIMappedValue[] MappedData;

        public void Parse(byte[] data)
        {
            int pos = 0;
            DataSectionId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            EquipmentId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            CoverageId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            // Count of pairs. Each pair takes 6 bytes (a 2-byte DDI and a 4-byte value), so a
            // count of 3 needs 8 + 18 = 26 bytes in all.
            ushort length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            MappedData = new RadDDIMappedValue[length];
            for (int i = 0; i < length; i++)
            {
                MappedData[i].DDI = BitConverter.ToUInt16(data, pos);
                pos += 2;
                MappedData[i].Value = BitConverter.ToUInt32(data, pos);
                pos += 4;
            }
        }
    }
}
