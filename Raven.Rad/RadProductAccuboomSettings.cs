/*
 * Decodes per-coverage Accuboom settings: a coverage id, three one-byte flags, two ushort
 * look-ahead values, a float overspray limit and a ushort override time.
 */
using System;

namespace Raven.Rad
{
    public class RadProductAccuboomSettings
    {
        public ushort CoverageId;
        public bool AccuboomEnabled;
        public bool OnCorrectedCoverageEnabled;
        public bool OffCorrectedCoverageEnabled;
        public ushort OnLookAhead;
        public ushort OffLookAhead;
        public float OversprayLimit;
        public ushort OnOverrideTime;

        public void Parse(byte[] data)
        {
            int pos = 0;
            CoverageId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            // Each flag is a single byte, and any nonzero value is true. The fixed layout is 2 + 3
            // + 4 + 4 + 2 = 15 bytes, so OnOverrideTime sits at offset 13.
            AccuboomEnabled = BitConverter.ToBoolean(data, pos);
            pos += 1;
            OnCorrectedCoverageEnabled = BitConverter.ToBoolean(data, pos);
            pos += 1;
            OffCorrectedCoverageEnabled = BitConverter.ToBoolean(data, pos);
            pos += 1;
            OnLookAhead = BitConverter.ToUInt16(data, pos);
            pos += 2;
            OffLookAhead = BitConverter.ToUInt16(data, pos);
            pos += 2;
            OversprayLimit = BitConverter.ToSingle(data, pos);
            pos += 4;
            OnOverrideTime = BitConverter.ToUInt16(data, pos);
        }
    }
}
