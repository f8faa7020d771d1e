/*
 * Decodes a record linking a coverage id and an equipment id to a counted list of ushort values
 * stored in SectionToProductMap.
 */
using System;

namespace Raven.Rad
{
    public class RadEquipmentMap
    {
        public ushort CoverageId;
        public ushort EquipmentId;
        private ushort[] SectionToProductMap;

        public void Parse(byte[] data)
        {
            int pos = 0;
            CoverageId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            EquipmentId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            // Entry count. The record needs 6 + 2 × count bytes, so 4 entries take 14 bytes.
            ushort length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            SectionToProductMap = new ushort[length];
            for (int i = 0; i < length; i++)
            {
                SectionToProductMap[i] = BitConverter.ToUInt16(data, pos);
                pos += 2;
            }
        }
    }
}
