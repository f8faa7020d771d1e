/*
 * Decodes a fixed 36-byte vehicle reference record into private fields: two 32-bit raw times, two
 * signed 32-bit timezone offsets, latitude and longitude as doubles, and a float altitude. Only
 * ReferenceTime is public, and it derives a DateTime from the raw reference time.
 */
using System;

namespace Raven.Rad
{
    public class RadVehicleReference
    {
        UInt32 RawTimestamp;
        UInt32 RawRefTime;

        /// <summary>
        /// Treats RawRefTime as seconds after the Unix epoch. For example, 86400 gives one day
        /// after the epoch. The result has Unspecified kind, and neither timezone offset is
        /// applied.
        /// </summary>
        public DateTime ReferenceTime
        {
            get
            {                            
                DateTime dtStart = new DateTime(1970, 1, 1);

                dtStart = dtStart.AddSeconds(RawRefTime);
                return dtStart;
            }
        }
        int UserTimezoneOffset;
        int GpsTimezoneOffset;
        double RefLatitude;
        double RefLongitude;
        float RefAltitude;

        public void Parse(byte[] data)
        {
            int offset = 0;
            // The offsets are: times at 0 and 4, timezone offsets at 8 and 12, latitude 16,
            // longitude 24, altitude 32.
            RawTimestamp = BitConverter.ToUInt32(data, offset); offset += 4;
            RawRefTime = BitConverter.ToUInt32(data, offset); offset += 4;
            UserTimezoneOffset = BitConverter.ToInt32(data, offset); offset += 4;
            GpsTimezoneOffset = BitConverter.ToInt32(data, offset); offset += 4;
            RefLatitude = BitConverter.ToDouble(data, offset); offset += 8;
            RefLongitude = BitConverter.ToDouble(data, offset); offset += 8;
            RefAltitude = BitConverter.ToSingle(data, offset);
        }
    }
}
