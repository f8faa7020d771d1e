/*
 * Decodes a mapping record: three ushort ids, a counted list of ushort section numbers and an
 * optional trailing ushort.
 */
using System;

namespace Raven.Rad
{
    public class RadDataSectionMapping
    {
        public ushort EquipmentId;
        public ushort CoverageId;
        public ushort DataSectionId;
        public ushort[] Sections;
        public ushort IsoElementNum;

        public void Parse(byte[] data)
        {
            int pos = 0;
            EquipmentId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            CoverageId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            DataSectionId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            // Sections holds exactly this many entries; a count of 0 yields an empty array and
            // leaves pos at 8.
            ushort length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            Sections = new ushort[length];
            for (int i = 0; i < length; i++)
            {
                Sections[i] = BitConverter.ToUInt16(data, pos);
                pos += 2;
            }
            // IsoElementNum is present only in longer records; when no bytes remain it keeps its
            // previous value.
            if (data.Length > pos)
            {
                IsoElementNum = BitConverter.ToUInt16(data, pos);
            }
        }
    }
}
