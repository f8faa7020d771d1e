/*
 * Structs shaped like GeoJSON JSON: an OperationZone holds a type string and a list of Features,
 * each with a Geometry and Properties. Location is a separate X, Y, Z point of floats.
 */
using System.Collections.Generic;

namespace Raven.Gardevel
{
    public struct Location
    {
          public float X;

          public float Y;

          public float Z;
    }

    public struct Geometry
    {
        /// <summary>
        /// Three levels of nesting fit GeoJSON Polygon coordinates: a list of rings, each a list of
        /// positions, each a list of numbers, such as [[[x, y], [x, y], ...]].
        /// </summary>
        public List<List<List<double>>> coordinates
        {
            get;
            set;
        }

        public string type
        {
            get;
            set;
        }
    }

    public struct Properties
    {
        public double area
        {
            get;
            set;
        }

        public string id
        {
            get;
            set;
        }

        /// <summary>
        /// Uses the same three-level ring and position shape as Geometry.coordinates.
        /// </summary>
        public List<List<List<double>>> simplification
        {
            get;
            set;
        }

        public string type
        {
            get;
            set;
        }
    }

    public struct Feature
    {
        public Geometry geometry
        {
            get;
            set;
        }

        public Properties properties
        {
            get;
            set;
        }

        public string type
        {
            get;
            set;
        }
    }

    public struct OperationZone
    {
        public List<Feature> features
        {
            get;
            set;
        }

        public string type
        {
            get;
            set;
        }
    };
}
