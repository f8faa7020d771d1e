/*
 * Decodes a last-pass point: three double ECEF coordinates, a one-byte gap flag and a float swath
 * width, 29 bytes in all.
 */
using System;

namespace Raven.Rad
{
    public class RadLastPassPointDataECEF
    {
        public RadECEFPoint Location;
        public bool StartOfGap;
        public float SwathWidth;

        public void Parse(byte[] data)
        {
            int pos = 0;
            Location.X = BitConverter.ToDouble(data, pos);
            pos += 8;
            Location.Y = BitConverter.ToDouble(data, pos);
            pos += 8;
            Location.Z = BitConverter.ToDouble(data, pos);
            pos += 8;
            // Any nonzero byte counts as the start of a gap.
            StartOfGap = BitConverter.ToBoolean(data, pos);
            pos += 1;
            SwathWidth = BitConverter.ToSingle(data, pos);
        }
    }
}
