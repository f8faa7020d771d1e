// Stand-in for the GeoJSON.Net package, which the package registry does not serve.
// It holds only the members that Raven.Gardevel uses, and lets Newtonsoft.Json fill them from
// GeoJSON text: positions are [longitude, latitude, altitude]; feature properties keep their JSON
// values (arrays as JArray).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GeoJSON.Net.Geometry
{
    public interface IPosition
    {
        double Latitude { get; }
        double Longitude { get; }
        double? Altitude { get; }
    }

    public class Position : IPosition
    {
        public Position(double latitude, double longitude, double? altitude = null)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }

        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
        public double? Altitude { get; private set; }
    }

    public class LineString
    {
        /// <summary>
        /// The positions are taken as given here, unlike GeoJSON.Net, whose LineString rejects
        /// fewer than two positions.
        /// </summary>
        public LineString(IEnumerable<IPosition> coordinates)
        {
            Coordinates = new ReadOnlyCollection<IPosition>(coordinates.ToList());
        }

        public ReadOnlyCollection<IPosition> Coordinates { get; private set; }
    }

    public class Polygon
    {
        public Polygon(IEnumerable<LineString> coordinates)
        {
            Coordinates = new ReadOnlyCollection<LineString>(coordinates.ToList());
        }

        public ReadOnlyCollection<LineString> Coordinates { get; private set; }
    }

    /// <summary>
    /// Reads a GeoJSON geometry object into a Polygon or a LineString, after its "type".
    /// </summary>
    internal class GeometryConverter : JsonConverter
    {
        public override bool CanWrite { get { return false; } }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject geometry = JObject.Load(reader);
            JArray coordinates = (JArray)geometry["coordinates"];
            switch ((string)geometry["type"])
            {
                case "Polygon":
                    return new Polygon(coordinates.Select(ring => ReadLine((JArray)ring)));
                case "LineString":
                    return ReadLine(coordinates);
                // Any geometry "type" other than "Polygon" or "LineString" throws here, unlike
                // GeoJSON.Net, which also reads Point, MultiPoint, MultiLineString, MultiPolygon
                // and GeometryCollection.
                default:
                    throw new JsonSerializationException("Unsupported geometry type " + geometry["type"]);
            }
        }

        private static LineString ReadLine(JArray positions)
        {
            return new LineString(positions.Select(p => (IPosition)new Position(
                (double)p[1], (double)p[0], ((JArray)p).Count > 2 ? (double?)p[2] : null)));
        }

        /// <summary>
        /// Writing is refused here, while GeoJSON.Net can also serialize geometry back to GeoJSON
        /// text.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}

namespace GeoJSON.Net.Feature
{
    public class Feature
    {
        [JsonConstructor]
        private Feature()
        {
            Properties = new Dictionary<string, object>();
        }

        public Feature(object geometry) : this()
        {
            Geometry = geometry;
        }

        [JsonProperty("geometry")]
        [JsonConverter(typeof(GeoJSON.Net.Geometry.GeometryConverter))]
        public object Geometry { get; private set; }

        [JsonProperty("properties")]
        public Dictionary<string, object> Properties { get; private set; }
    }

    public class FeatureCollection
    {
        [JsonConstructor]
        private FeatureCollection()
        {
            Features = new List<Feature>();
        }

        public FeatureCollection(List<Feature> features)
        {
            Features = features;
        }

        [JsonProperty("features")]
        public List<Feature> Features { get; private set; }
    }
}
