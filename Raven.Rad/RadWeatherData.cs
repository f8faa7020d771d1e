/*
 * Decodes a weather snapshot: a uint timestamp followed by eight floats, 36 bytes in all. The
 * floats are temperature, humidity, dew point, two pressures, wind gust, wind direction and wind
 * speed. RadJob parses each weather record into a new instance.
 */
using System;

namespace Raven.Rad
{
    public class RadWeatherData
    {
        public uint TimeStamp;
        public float Temperature;
        public float Humidity;
        public float DewPoint;
        public float Pressure1;
        public float Pressure2;
        public float WindGust;
        public float WindDirection;
        public float WindSpeed;

        public void Parse(byte[] data)
        {
            int pos = 0;
            // Fields are read back to back in host byte order with no length check, so a buffer
            // shorter than 36 bytes throws once a read passes its end.
            TimeStamp = BitConverter.ToUInt32(data, pos);
            pos += 4;
            Temperature = BitConverter.ToSingle(data, pos);
            pos += 4;
            Humidity = BitConverter.ToSingle(data, pos);
            pos += 4;
            DewPoint = BitConverter.ToSingle(data, pos);
            pos += 4;
            Pressure1 = BitConverter.ToSingle(data, pos);
            pos += 4;
            Pressure2 = BitConverter.ToSingle(data, pos);
            pos += 4;
            WindGust = BitConverter.ToSingle(data, pos);
            pos += 4;
            WindDirection = BitConverter.ToSingle(data, pos);
            pos += 4;
            WindSpeed = BitConverter.ToSingle(data, pos);
        }
    }
}
