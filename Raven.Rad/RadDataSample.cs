/*
 * Plain holder for one sample of position, motion, GPS and work state plus temperature and
 * humidity; it parses nothing itself.
 */
using System;

namespace Raven.Rad
{
    public class RadDataSample
    {
        public DateTime TimeStamp;
        public RadECEFPoint Location;
        public RadECEFPointF CogVector;
        public float TotalWidth;
        public bool BoomIsOn;
        public float Heading;
        public float Speed;
        public int NrSV;
        public byte GpsMode;
        public float DiffAge;
        public byte Direction;
        public byte AtoB;
        public byte SteerMode;
        public byte WorkMode;
        public float WorkWidth;
        public float Temperature;
        public byte Humidity;
    }
}
