/*
 * Extension and static helpers that turn scout objects, field extents and RadGeodetic arrays into
 * Geodetic arrays, convert between ECEF and latitude/longitude/altitude through one shared
 * converter, and compute headings, timestamps and planar distances. Gardevel uses ConvertLLAtoECEF
 * and Distance2D to split an operation zone into baselines.
 */
using Raven.Rad;
using Mivatix.Common;
using Mivatix.Crs;
using System;
using System.Collections.Generic;
using System.Numerics;
using GeoJSON.Net.Geometry;

namespace Raven.Gardevel
{
	public static class GardevelHelper
	{
		/// <summary>
		/// Created on first use by whichever conversion runs first, then shared by all of them.
		/// </summary>
		private static CoordinateConverter ecefConverter;

		public static Geodetic[] GetCoordinates(this ScoutObject scout)
		{
			// Flags and lines return no coordinates; every other type reads its polygon's exterior
			// ring.
			if (scout.Type == ScoutObjectType.Flag) return new Geodetic[0];
			if (scout.Type == ScoutObjectType.Line) return new Geodetic[0];

			return GetCoordinates(scout.Features);
		}

		public static Geodetic[] GetCoordinates(this FieldExtent extents)
		{
			return GetCoordinates(extents.Collection);
		}

		public static Geodetic[] GetCoordinates(this RadGeodetic[] coords)
		{
			Geodetic[] result = new Geodetic[coords.Length];
			for (int i = 0; i < coords.Length; i++)
			{
				result[i].FromDegrees(coords[i].Latitude, coords[i].Longitude, coords[i].Altitude);
			}
			return result;
		}

		private static Geodetic[] GetCoordinates(GeoJSON.Net.Feature.FeatureCollection collection)
		{
			List<Geodetic> coordinates = new List<Geodetic>();
			if (collection != null)
			{
				//https://en.wikipedia.org/wiki/GeoJSON#Geometries  - Geometry format for GeoJson link
				Polygon featurePolygon = collection.Features[0].Geometry as Polygon;
				// Expects the first feature's geometry to be a Polygon; only its exterior ring is
				// read, and holes are ignored.
				LineString lineString = featurePolygon.Coordinates[0];
				foreach (IPosition pos in lineString.Coordinates)
				{
					Geodetic coordinate = new Geodetic();
					// A position without an altitude is given altitude 0.
					coordinate.FromDegrees(pos.Latitude, pos.Longitude, pos.Altitude ?? 0);
					coordinates.Add(coordinate);
				}
			}
			return coordinates.ToArray();
		}

		public static Geodetic ConvertECEFtoLLA(this Location ecef)
		{
			if (ecefConverter == null)
				ecefConverter = new CoordinateConverter(CoordinateType.ECEF);

			return ecefConverter.Convert(new Cartesian(ecef.X, ecef.Y, ecef.Z));
		}

		public static Geodetic ConvertECEFtoLLA(this RadECEFPoint ecef)
		{
			if (ecefConverter == null)
				ecefConverter = new CoordinateConverter(CoordinateType.ECEF);

			return ecefConverter.Convert(new Cartesian(ecef.X, ecef.Y, ecef.Z));
		}

		public static RadECEFPointF ConvertLLAtoECEF(RadGeodetic lla)
		{
			if (ecefConverter == null)
				ecefConverter = new CoordinateConverter(CoordinateType.ECEF);

			Geodetic geod = new Geodetic();
			geod.FromDegrees(lla.Latitude, lla.Longitude, lla.Altitude);
			Cartesian cart = ecefConverter.Convert(geod);
			// Narrowing to float leaves ECEF values near 6,400,000 m spaced 0.5 m apart, which
			// limits how finely Distance2D can tell points apart.
			RadECEFPointF ecef = new RadECEFPointF()
			{
				X = (float)cart.X,
				Y = (float)cart.Y,
				Z = (float)cart.Z
			};

			return ecef;
		}

		public static DateTime ConvertRawTimestamp(this uint timeStamp, DateTime referenceTime)
		{
			// The raw value is a count of seconds after referenceTime, so 90 gives referenceTime
			// plus 1.5 minutes.
			return referenceTime.AddSeconds(timeStamp);
        }
		
		public static float ConvertToHeading(this RadECEFPoint pos, RadECEFPointF cogVector)
		{
			Vector3 east = new Vector3();
			Vector3 north = new Vector3();
			Vector3 up = new Vector3();

			EastNorthUp(ref east, ref north, ref up, pos);
			Vector3 cog = new Vector3(cogVector.X, cogVector.Y, cogVector.Z);

			// Projects the course vector onto the local horizontal axes; the vertical component is
			// dropped.
			float dotEast = Vector3.Dot(cog, east);
			float dotNorth = Vector3.Dot(cog, north);
			Vector2 vec2 = new Vector2(dotEast, dotNorth);

			// Atan2(east, north) measures clockwise from north, giving degrees in (-180, 180]. A
			// course pointing due east gives Atan2(1, 0) = 90.
			return (float)(Math.Atan2(vec2.X, vec2.Y) * 180.0 / Math.PI);
		}

		private static void EastNorthUp(ref Vector3 east, ref Vector3 north, ref Vector3 up, RadECEFPoint q)
		{
			// Up comes from the position, with Z scaled by 1 + Constants.SQEP before normalizing.
			up = new Vector3((float)q.X, (float)q.Y, (float)(q.Z + q.Z * Constants.SQEP));
			up = Vector3.Normalize(up);

			// East is horizontal and perpendicular to up. At a point on the Z axis it is a zero
			// vector, and normalizing it gives NaN components.
			east = new Vector3(-up.Y, up.X, 0);
			east = Vector3.Normalize(east);

			// North is the cross product up × east (east has Z = 0), so the three axes form a
			// right-handed frame.
			north = new Vector3(-up.Z * east.Y, up.Z * east.X, up.X * east.Y - up.Y * east.X);
			north = Vector3.Normalize(north);
		}

		public static float Distance2D(RadECEFPointF p1, RadECEFPointF p2)
		{
			// Z is ignored, so points that differ only in Z are 0 apart; for example (3,4,z1) and
			// (0,0,z2) are 5 apart.
			float x = p1.X - p2.X;
			float y = p1.Y - p2.Y;
			return (float)Math.Sqrt(x * x + y * y);
		}
	}
}
