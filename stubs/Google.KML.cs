// Stand-in for the Google.KML library, which no package registry serves. It holds only the KML
// geometry classes that Controller.ConvertToLineString builds: a line string of coordinates,
// each a latitude, a longitude and an altitude.
using System.Collections.Generic;

namespace Google.KML
{
    public class geAngle90
    {
        public geAngle90(double value)
        {
            Value = value;
        }

        public double Value { get; private set; }
    }

    public class geAngle180
    {
        public geAngle180(double value)
        {
            Value = value;
        }

        public double Value { get; private set; }
    }

    public class geCoordinates
    {
        public geCoordinates(geAngle90 latitude, geAngle180 longitude, float altitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }

        public geAngle90 Latitude { get; private set; }
        public geAngle180 Longitude { get; private set; }
        public float Altitude { get; private set; }
    }

    public class geLineString
    {
        public geLineString(List<geCoordinates> coordinates)
        {
            Coordinates = coordinates;
        }

        public List<geCoordinates> Coordinates { get; private set; }
    }
}
