/*
 * Decodes one equipment position sample: id, timestamp, then a float course vector and a double
 * ECEF location.
 */
using System;

namespace Raven.Rad
{
    public class RadEquipmentPointDataECEF
    {
        public ushort EquipmentId;
        public uint TimeStamp;
        public RadECEFPoint Location;
        public RadECEFPointF CogVector;

        public void Parse(byte[] data)
        {
            int pos = 0;
            EquipmentId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            TimeStamp = BitConverter.ToUInt32(data, pos);
            pos += 4;
            // On the wire the three float course components come before the double location, the
            // reverse of the field order. The whole record spans 2 + 4 + 12 + 24 = 42 bytes.
            CogVector.X = BitConverter.ToSingle(data, pos);
            pos += 4;
            CogVector.Y = BitConverter.ToSingle(data, pos);
            pos += 4;
            CogVector.Z = BitConverter.ToSingle(data, pos);
            pos += 4;
            Location.X = BitConverter.ToDouble(data, pos);
            pos += 8;
            Location.Y = BitConverter.ToDouble(data, pos);
            pos += 8;
            Location.Z = BitConverter.ToDouble(data, pos);
        }
    }
}
