/*
 * Decodes a signed 16-bit swath number followed by a length-prefixed UTF-8 guidance line name.
 */
using System;
using System.Text;

namespace Raven.Rad
{
    public class RadSwathData
    {
        public short SwathNumber;
        public string LinkedGuidanceLine;

        public void Parse(byte[] data)
        {
            int pos = 0;
            // The swath number is signed, so values above 32767 on the wire read as negative.
            SwathNumber = BitConverter.ToInt16(data, pos);
            pos += 2;
            ushort length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            LinkedGuidanceLine = Encoding.UTF8.GetString(data, pos, length);
        }
    }
}
