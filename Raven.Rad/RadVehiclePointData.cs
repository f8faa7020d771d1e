/*
 * Decodes a vehicle point: a uint timestamp, latitude and longitude as doubles, altitude as a
 * float, then speed and distance as floats, 32 bytes in all.
 */
using System;

namespace Raven.Rad
{
    public class RadVehiclePointData
    {
        public uint TimeStamp;
        public RadGeodetic Location;
        public float Speed;
        public float Distance;

        public void Parse(byte[] data)
        {
            int pos = 0;
            TimeStamp = BitConverter.ToUInt32(data, pos);
            pos += 4;
            Location.Latitude = BitConverter.ToDouble(data, pos);
            pos += 8;
            Location.Longitude = BitConverter.ToDouble(data, pos);
            pos += 8;
            // Altitude takes only 4 bytes, unlike the 8-byte latitude and longitude.
            Location.Altitude = BitConverter.ToSingle(data, pos);
            pos += 4;
            Speed = BitConverter.ToSingle(data, pos);
            pos += 4;
            Distance = BitConverter.ToSingle(data, pos);
        }
    }
}
