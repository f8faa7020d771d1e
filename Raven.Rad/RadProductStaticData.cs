/*
 * Decodes a 6-byte record holding a coverage id and a float rate calibration value.
 */
using System;

namespace Raven.Rad
{
    public class RadProductStaticData
    {
        public ushort CoverageId;
        public float RateCal;

        public void Parse(byte[] data)
        {
            int pos = 0;
            CoverageId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            RateCal = BitConverter.ToSingle(data, pos);
        }
    }
}
