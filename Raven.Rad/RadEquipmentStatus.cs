/*
 * Decodes an equipment status record into two counted section arrays and derives BoomIsOn from the
 * second.
 */
using System;

namespace Raven.Rad
{
    public class RadEquipmentStatus
    {
        public ushort EquipmentId;
        public bool[] SectionOn;
        public byte[] SectionOnCorrected;
        public bool BoomIsOn { get; private set; }

        public void Parse(byte[] data)
        {
            int pos = 0;
            EquipmentId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            ushort length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            SectionOn = new bool[length];
            for (int i = 0; i < length; i++)
            {
                // ToBoolean treats any nonzero byte as true; each section takes one byte.
                SectionOn[i] = BitConverter.ToBoolean(data, pos);
                pos += 1;
            }
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;

            // Reset before the scan so a reused instance does not keep a stale true. BoomIsOn ends
            // true if any corrected byte is nonzero: bytes 0, 2, 0 give true, and an empty list
            // gives false.
            BoomIsOn = false;
            SectionOnCorrected = new byte[length];
            for (int i = 0; i < length; ++i)
            {
                SectionOnCorrected[i] = data[pos];
                ++pos;
                BoomIsOn |= SectionOnCorrected[i] > 0;
            }
        }
    }
}
