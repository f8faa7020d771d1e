/*
 * Decodes a 10-byte live product record: coverage id, then the current rate and pressure as
 * floats.
 */
using System;

namespace Raven.Rad
{
    public class RadProductDynamicData
    {
        public ushort CoverageId;
        public float Rate;
        public float Pressure;

        public void Parse(byte[] data)
        {
            int pos = 0;
            CoverageId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            Rate = BitConverter.ToSingle(data, pos);
            pos += 4;
            Pressure = BitConverter.ToSingle(data, pos);
        }
    }
}
