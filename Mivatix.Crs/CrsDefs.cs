using System;
using System.Collections.Generic;
using Mivatix.Mathematics;

namespace Mivatix.Crs
{
    /// <summary>
    /// The <c>CrsDefs</c> class contains general functions for use in a variety of circumstances.
    /// </summary>
    public class CrsDefs
    {

        #region [ Geodetic ]

        /// <summary>
        /// Create a string representation of angle, in degrees and with a hemisphere suffix.
        /// </summary>
        /// <param name="degrees">Angle.</param>
        /// <param name="isLatitude">'True' if angle is a latitude.</param>
        /// <param name="decimals">Number of decimal for seconds.</param>
        /// <returns>A string reprentation of the angle with the formatting ###° ##' ##.##' 'x', where 'x' is the hemisphere letter.</returns>
        public static string GeoString(double degrees, bool isLatitude, int decimals)
        {
            char hemisphere = '\x00';

            // The hemisphere letter is taken from the sign before the sign is dropped, so zero
            // counts as N or E.
            if ((degrees >= 0) & isLatitude) { hemisphere = 'N'; }
            if ((degrees < 0) & isLatitude) { hemisphere = 'S'; }
            if ((degrees >= 0) & !isLatitude) { hemisphere = 'E'; }
            if ((degrees < 0) & !isLatitude) { hemisphere = 'W'; }
            if (degrees < 0) { degrees = -degrees; }

            int deg, min;
            float sec;

            // Math.Round throws for decimals outside 0 to 15; that case falls back to zero
            // degrees, minutes and seconds.
            try
            {
                // Rounding the total seconds before splitting means a carry reaches minutes and
                // degrees. For example, 10.999999 with 2 decimals gives 39599.9964 s, which rounds
                // to 39600.00 and prints as 11° 00' 0.00'' rather than 10° 59' 60.00''.
                double total = Math.Round(degrees * 3600, decimals);
                deg = (int)Math.Floor(total / 3600);
                min = (int)Math.Floor((total - deg * 3600) / 60);
                sec = (float)(total - deg * 3600 - min * 60);
            }
            catch (Exception)
            {
                deg = 0;
                min = 0;
                sec = 0.0f;
            }

            string s = sec.ToString(string.Format("F{0}", decimals));

            if (isLatitude)
            {
                // Latitude degrees are padded to two digits and longitude to three. The seconds
                // text is not padded: 5.5 as a longitude with 2 decimals prints "005° 30' 0.00''
                // E".
                return string.Format("{0:00}° {1:00}' {2}'' {3}", deg, min, s, hemisphere);
            }
            else
            {
                return string.Format("{0:000}° {1:00}' {2}'' {3}", deg, min, s, hemisphere);
            }
        }


        /// <summary>
        /// Create a string representation of angle, in degrees and with a hemisphere suffix.
        /// </summary>
        /// <param name="degrees">Angle, in degrees, must be positive.</param>
        /// <param name="hemisphere">Hemisphere ('N', 'S', 'E' or 'W').</param>
        /// <param name="decimals">Number of decimals in seconds.</param>
        /// <returns>A string reprentation of the angle with the formatting ###° ##' ##.##' 'x', where 'x' is the hemisphere letter.</returns>
        public static string GeoString(double degrees, char hemisphere, int decimals)
        {
            if (degrees < 0) throw new ArgumentException("Degrees should be positive");
            if (hemisphere != 'N' && hemisphere != 'S' && hemisphere != 'E' && hemisphere != 'W')
                throw new ArgumentException("Hemisphere should be N, S, E or W");

            bool isLatitude = (hemisphere == 'N' || hemisphere == 'S');

            // Southern and western angles are negated so the other overload can pick the letter
            // from the sign. A zero angle with 'S' or 'W' becomes -0, which compares as >= 0, so
            // it prints as N or E.
            if (hemisphere == 'S' || hemisphere == 'W')
                degrees = -degrees;

            return GeoString(degrees, isLatitude, decimals);
        }
        /// <summary>
        /// Calculate the bearing/heading from the first position to the second.
        /// </summary>
        /// <param name="p1">First position.</param>
        /// <param name="p2">Second position.</param>
        /// <returns>The angle of the bearing, measured in degrees and clockwise from true north.</returns>
        public static double Bearing(Geodetic p1, Geodetic p2)
        {
            double[] rads1 = p1.ToRadians();
            double[] rads2 = p2.ToRadians();

            // Index 0 of ToRadians is used as latitude and index 1 as longitude throughout this
            // class.
            double dlon = rads2[1] - rads1[1];

            double y = System.Math.Sin(dlon) * System.Math.Cos(rads2[0]);
            double x = System.Math.Cos(rads1[0]) * System.Math.Sin(rads2[0]) - System.Math.Sin(rads1[0]) * System.Math.Cos(rads2[0]) * System.Math.Cos(dlon);
            double r = System.Math.Atan2(y, x) * (180 / System.Math.PI);

            // Atan2 gives -180 to 180 degrees; adding 360 and taking the remainder maps this to 0
            // up to, but not including, 360. For example, -90 becomes 270.
            return (r + 360) % 360;
        }
        #endregion

        #region [ Cartesian ]

        #region [ Line Intersections ]


        /// <summary>
        /// Calculate the intersection coordinate of two lines.
        /// </summary>
        /// <param name="p1">First coordinate of the first line.</param>
        /// <param name="p2">Second coordinate of the first line.</param>
        /// <param name="q1">First coordinate of the second line.</param>
        /// <param name="q2">Second coordinate of the second line.</param>
        /// <returns>the coordinate at which the lines intersect; for two lines on one line, the second coordinate of the first.</returns>
        public static Cartesian Intersection2D(Cartesian p1, Cartesian p2, Cartesian q1, Cartesian q2)
        {
            Cartesian[] line1 = { p1, p2 };
            Cartesian[] line2 = { q1, q2 };

            double[] intersectionTerms = CrsDefs.IntersectionTerms(line1, line2);

            // Both a zero denominator and a zero numerator mean the lines are collinear, and p2 is
            // returned. When offset edges of a straight run are joined, p2 is the shared vertex.
            if (intersectionTerms[2] == 0.0 && intersectionTerms[0] == 0.0) return p2;
            // Parallel lines that are not collinear have no crossing, and this throws. For
            // example, two consecutive offset edges that run in exactly opposite directions end up
            // here.
            if (intersectionTerms[2] == 0.0) throw new Exception("Failed to calculate intersection of parallel lines.");

            return CrsDefs.IntersectionCoord(intersectionTerms, p1);
        }
        /// <summary>
        /// Calculate the intersection coordinate of two lines.
        /// </summary>
        /// <param name="p1">First coordinate of the first line.</param>
        /// <param name="p2">Second coordinate of the first line.</param>
        /// <param name="q1">First coordinate of the second line.</param>
        /// <param name="q2">Second coordinate of the second line.</param>
        /// <returns>the coordinate at which the lines intersect.</returns>
        public static double[] Intersection2D(double[] p1, double[] p2, double[] q1, double[] q2)
        {
            Cartesian cp1 = new Cartesian(p1[0], p1[1]);
            Cartesian cp2 = new Cartesian(p2[0], p2[1]);
            Cartesian cq1 = new Cartesian(q1[0], q1[1]);
            Cartesian cq2 = new Cartesian(q2[0], q2[1]);
            Cartesian cV = CrsDefs.Intersection2D(cp1, cp2, cq1, cq2);
            double[] result = { cV.X, cV.Y };
            return result;
        }
        /// <summary>
        /// Determine whether two lines intersect.
        /// </summary>
        /// <param name="p1">First coordinate making up the first line.</param>
        /// <param name="p2">Second coordinate making up the first line.</param>
        /// <param name="q1">First coordinate making up the second line.</param>
        /// <param name="q2">Second coordinate making up the second line.</param>
        /// <returns><c>True</c> if the lines intersect, otherwise <c>False</c>.</returns>
        public static bool Intersect(Cartesian p1, Cartesian p2, Cartesian q1, Cartesian q2)
        {
            Cartesian[] line1 = { p1, p2 };
            Cartesian[] line2 = { q1, q2 };

            double[] intersectionTerms = CrsDefs.IntersectionTerms(line1, line2);

            if (intersectionTerms[2] != 0.0)
            {
                double tAB = intersectionTerms[0] / intersectionTerms[2];
                // The strict bounds mean segments that only touch at an end point, or that overlap
                // along one line, do not count as intersecting. IsSelfIntersecting and RemoveEars
                // rely on this so that neighbouring edges sharing a vertex are ignored.
                if (tAB > 0 & tAB < 1)
                {

                    double tCD = intersectionTerms[1] / intersectionTerms[2];
                    if (tCD > 0 & tCD < 1)
                    {
                        return true; // lines intersect
                    }
                }
            }
            return false; // no intersection
        }
        /// <summary>
        /// Determine whether two lines intersect.
        /// </summary>
        /// <param name="p1">First coordinate making up the first line.</param>
        /// <param name="p2">Second coordinate making up the first line.</param>
        /// <param name="q1">First coordinate making up the second line.</param>
        /// <param name="q2">Second coordinate making up the second line.</param>
        /// <returns><c>True</c> if the lines intersect, otherwise <c>False</c>.</returns>
        public static bool Intersect(double[] p1, double[] p2, double[] q1, double[] q2)
        {
            Cartesian cp1 = new Cartesian(p1[0], p1[1]);
            Cartesian cp2 = new Cartesian(p2[0], p2[1]);
            Cartesian cq1 = new Cartesian(q1[0], q1[1]);
            Cartesian cq2 = new Cartesian(q2[0], q2[1]);
            return CrsDefs.Intersect(cp1, cp2, cq1, cq2);
        }
        /// <summary>
        /// Check intersection terms for intersection.
        /// </summary>
        /// <param name="intersectionTerms">data.</param>
        /// <returns>'True' if the lines represented by the intersection data intersect, 'False' otherwise.</returns>
        public static bool Intersect(double[] intersectionTerms)
        {
            // This applies the same strict 0 < t < 1 test to terms already computed by
            // IntersectionTerms.
            if (intersectionTerms[2] != 0.0)
            {
                double tAB = intersectionTerms[0] / intersectionTerms[2];
                if (tAB > 0 & tAB < 1)
                {

                    double tCD = intersectionTerms[1] / intersectionTerms[2];
                    if (tCD > 0 & tCD < 1)
                    {
                        return true; // lines intersect
                    }
                }
            }
            return false; // no intersection
        }
        /// <summary>
        /// Calculate the intersection terms of two lines, used for both intersection detection and determining the coordinate of the intersection.
        /// </summary>
        /// <param name="line1">Coordinates making up the first line.</param>
        /// <param name="line2">Coordinates making up the second line.</param>
        /// <returns>
        /// Coordinates expressed as line1, then line2.
        /// Index 0 = X problem data
        /// Index 1 = Y problem data
        /// Index 2 = denominator
        /// Index 3 = X co-eff, line 1
        /// Index 4 = Y co-eff, line 2
        /// </returns>
        public static double[] IntersectionTerms(Cartesian[] line1, Cartesian[] line2)
        {
            double[] result = new double[5];
            double xA12 = line1[1].X - line1[0].X;
            double yA12 = line1[1].Y - line1[0].Y;
            double xA34 = line2[1].X - line2[0].X;
            double yA34 = line2[1].Y - line2[0].Y;
            double xA13 = line1[0].X - line2[0].X;
            double yA13 = line1[0].Y - line2[0].Y;

            // This is the cross product of line2's direction with (line1 start - line2 start).
            // Divided by index 2, it gives the parameter t along line1, where 0 is line1[0] and 1
            // is line1[1].
            result[0] = xA34 * yA13 - yA34 * xA13;
            // This is the same kind of cross product with line1's direction. Divided by index 2,
            // it gives the parameter along line2, where 0 is line2[0] and 1 is line2[1].
            result[1] = xA12 * yA13 - yA12 * xA13;
            // This is the cross product of the two direction vectors. It is zero when the lines
            // are parallel or collinear, and every caller tests it before dividing.
            result[2] = xA12 * yA34 - yA12 * xA34;
            // Indices 3 and 4 both hold line1's direction (dx, dy); IntersectionCoord scales them
            // by t from p1.
            result[3] = xA12;
            result[4] = yA12;

            return result;
        }
        /// <summary>
        /// Calculate coordinate of the intersection of two lines.
        /// </summary>
        /// <param name="intersectionTerms">Data returned by <c>IntersectionTerms</c>.</param>
        /// <param name="p1">First coordinate making up the first line.</param>
        /// <returns>The point that the lines intersect.</returns>
        public static Cartesian IntersectionCoord(double[] intersectionTerms, Cartesian p1)
        {
            Cartesian intersection = new Cartesian();

            // A zero denominator gives NaN coordinates instead of throwing.
            if (intersectionTerms[2] != 0.0)
            {
                double tAB = intersectionTerms[0] / intersectionTerms[2];
                intersection.X = p1.X + tAB * intersectionTerms[3];
                intersection.Y = p1.Y + tAB * intersectionTerms[4];
            }
            else
            {
                intersection.X = Double.NaN;
                intersection.Y = Double.NaN;
            }
            return intersection;
        }
        #endregion

        #region [ Line Geometry ]

        /// <summary>
        /// Calculates the smallest angle between two lines.
        /// </summary>
        /// <param name="p1">First coordinate of the first line.</param>
        /// <param name="p2">Second coordinate of the first line.</param>
        /// <param name="q1">First coordinate of the second line.</param>
        /// <param name="q2">Second coordinate of the second line.</param>
        /// <returns>The angle, in radians, between the lines.</returns>
        public static double AngleBetweenLines(Cartesian p1, Cartesian p2, Cartesian q1, Cartesian q2)
        {
            double[] line1P1 = { p1.X, p1.Y };
            double[] line1P2 = { p2.X, p2.Y };
            double[] line2P1 = { q1.X, q1.Y };
            double[] line2P2 = { q2.X, q2.Y };

            return AngleBetweenLines(line1P1, line1P2, line2P1, line2P2);
        }
        /// <summary>
        /// Calculates the smallest angle between two lines.
        /// </summary>
        /// <param name="p1">First coordinate of the first line.</param>
        /// <param name="p2">Second coordinate of the first line.</param>
        /// <param name="q1">First coordinate of the second line.</param>
        /// <param name="q2">Second coordinate of the second line.</param>
        /// <returns>The angle, in radians, between the lines.</returns>
        public static double AngleBetweenLines(double[] p1, double[] p2, double[] q1, double[] q2)
        {
            Cartesian l1 = new Cartesian();
            l1.X = p2[0] - p1[0];
            l1.Y = p2[1] - p1[1];

            Cartesian l2 = new Cartesian();
            l2.X = q2[0] - q1[0];
            l2.Y = q2[1] - q1[1];

            double dot = (l1.X * l2.X) + (l1.Y * l2.Y);
            double mod = Math.Sqrt(((l1.X * l1.X) + (l1.Y * l1.Y)) * ((l2.X * l2.X) + (l2.Y * l2.Y)));

            // Abs makes the result independent of line direction, so it lies in 0 to pi/2. Min
            // clamps rounding above 1, which would make Acos return NaN. A zero-length line gives
            // 0.
            return mod != 0 ? Math.Acos(Math.Min(1, Math.Abs(dot) / mod)) : 0;
        }
        /// <summary>
        /// Rotate a translation by roll and yaw angles and add it to an input position.
        /// </summary>
        /// <param name="input">Position the rotated translation is added to.</param>
        /// <param name="translation">Translation to rotate.</param>
        /// <param name="roll">Roll angle, in radians.</param>
        /// <param name="yaw">Yaw angle, in radians.</param>
        /// <returns>The transformed position.</returns>
        public static Cartesian Transform(Cartesian input, Cartesian translation, float roll, float yaw)
        {
            Cartesian result = new Cartesian();

            double cosYaw = Math.Cos(yaw);
            double sinYaw = Math.Sin(yaw);
            double cosRoll = Math.Cos(roll);
            double sinRoll = Math.Sin(roll);

            // Roll first turns the translation in the X-Z plane; yaw then turns that result in the
            // X-Y plane, counter-clockwise for a positive angle. With yaw pi/2 and no roll,
            // (1,0,0) becomes (0,1,0) before input is added.
            result.X = cosYaw * cosRoll * translation.X - sinYaw * translation.Y - cosYaw * sinRoll * translation.Z + input.X;
            result.Y = sinYaw * cosRoll * translation.X + cosYaw * translation.Y - sinYaw * sinRoll * translation.Z + input.Y;
            // Yaw does not touch Z, so Z depends on roll only.
            result.Z = sinRoll * translation.X + 0 + cosRoll * translation.Z + input.Z;

            return result;
        }
        /// <summary>
        /// Rotate a translation by a yaw vector and add it to an input position.
        /// </summary>
        /// <param name="input">Position the rotated translation is added to.</param>
        /// <param name="translation">Translation to rotate.</param>
        /// <param name="yaw">Yaw as a vector (X = sine, Y = cosine).</param>
        /// <returns>The transformed position.</returns>
        public static Cartesian VectorTransformY(Cartesian input, Cartesian translation, Cartesian yaw)
        {
            Cartesian result = new Cartesian();

            // With yaw = (sin, cos), the X-Y part turns clockwise by the yaw angle. For example,
            // yaw (1,0), which is 90°, maps (1,0,0) to (0,-1,0). Z passes through unchanged.
            result.X = yaw.Y * translation.X + yaw.X * translation.Y;
            result.Y = -yaw.X * translation.X + yaw.Y * translation.Y;
            result.Z = translation.Z;

            result += input;
            return result;
        }
        /// <summary>
        /// Rotate a translation by roll and yaw vectors and add it to an input position.
        /// </summary>
        /// <param name="input">Position the rotated translation is added to.</param>
        /// <param name="translation">Translation to rotate.</param>
        /// <param name="roll">Roll as a vector (X = cosine, Z = sine).</param>
        /// <param name="yaw">Yaw as a vector (X = sine, Y = cosine).</param>
        /// <returns>The transformed position.</returns>
        public static Cartesian VectorTransformRY(Cartesian input, Cartesian translation, Cartesian roll, Cartesian yaw)
        {
            Cartesian result = new Cartesian();

            // Roll mixes X and Z using roll.X as the cosine and roll.Z as the sine. Yaw is then
            // applied in X-Y, in the same sense as VectorTransformY.
            result.X = yaw.Y * roll.X * translation.X + yaw.X * translation.Y + yaw.Y * roll.Z * translation.Z;
            result.Y = -yaw.X * roll.X * translation.X + yaw.Y * translation.Y - yaw.X * roll.Z * translation.Z;
            result.Z = -roll.Z * translation.X + roll.X * translation.Z;

            result += input;
            return result;
        }
        /// <summary>
        /// Convert a scalar angle into a vector of its cosinus and sinus values.
        /// </summary>
        /// <param name="angleInRadians">The angle, in radians.</param>
        /// <returns>A vector holding the cosinus (X) and the sinus (Y) of the angle.</returns>
        public static Vector2 VectorFromAngle( double angleInRadians)
        {
            double s;
            // The remainder keeps the sign of the input, so negatives are shifted up. Zero maps to
            // 2 pi, and the last branch then gives (1, 0). NaN and infinite inputs match no branch
            // and return (0, 0).
            var ang = angleInRadians % (2 * Math.PI);
            if (ang <= 0) ang += 2 * Math.PI;
            // Only one component comes from Sin or Cos. The other is sqrt(1 - v*v), with its sign
            // chosen by quadrant, so the result has unit length to rounding.
            if (ang > 0 && ang <= Math.PI / 2)
            {
                s = Math.Sin(angleInRadians);
                return new Vector2(Math.Sqrt( 1 - s * s), s);
            }
            else if (ang > Math.PI / 2 && ang <= Math.PI)
            {
                 var c = Math.Cos(angleInRadians);
                return new Vector2( c,Math.Sqrt(1 -  c*c));
            }
            else if (ang > Math.PI && ang <= 3 * Math.PI / 2)
            {
                 s = Math.Sin(angleInRadians);
                return new Vector2(-Math.Sqrt(1 - s*s),  s);
            }
            else if (ang > 3 * Math.PI / 2 && ang <= 2 * Math.PI)
            {
                var c = Math.Cos(angleInRadians);
                return new Vector2(c, -Math.Sqrt(1 - c * c));
            }
            else
                return new Vector2(0,0);
 
        }
        /// <summary>
        /// Unit, scalar vector
        /// </summary>
        /// <param name="a">Vector to normalise.</param>
        /// <returns>The unit vector, or a zero vector when the magnitude cannot be used.</returns>
        public static Vector2 Unit (Vector2 a)
        {
            var m = Mag(a);
            // Infinite or NaN magnitudes, and magnitudes below this threshold, return a zero
            // vector instead of dividing.
            if (double.IsInfinity(m) ||double.IsNaN(m)|| Math.Abs(m) < 1.175494351e-38)
                return new Vector2(0, 0);
            return a / m;
        }

        public static double Atan2e(Vector2 a)
        {
            return Math.Atan2(a.Y, a.X); 
        }
        public static double Mag(Vector2 a)
        {
            return Math.Sqrt(a.X * a.X + a.Y * a.Y);
        }
        /// <summary>
        /// Rotate a translation by roll, pitch and yaw vectors and add it to an input position.
        /// </summary>
        /// <param name="input">Position the rotated translation is added to.</param>
        /// <param name="translation">Translation to rotate.</param>
        /// <param name="roll">Roll as a vector (X = cosine, Z = sine).</param>
        /// <param name="pitch">Pitch as a vector (Y = cosine, Z = sine).</param>
        /// <param name="yaw">Yaw as a vector (X = sine, Y = cosine).</param>
        /// <returns>The transformed position.</returns>
        public static Cartesian VectorTransformRPY(Cartesian input, Cartesian translation, Cartesian roll, Cartesian pitch, Cartesian yaw)
        {
            Cartesian result = new Cartesian();

            // Z depends only on roll and pitch. Yaw turns the rolled and pitched vector in the X-Y
            // plane, in the same sense as VectorTransformY.
            result.X = (yaw.Y * roll.X + yaw.X * pitch.Z * roll.Z) * translation.X + yaw.X * pitch.Y * translation.Y + (yaw.Y * roll.Z - yaw.X * pitch.Z * roll.X) * translation.Z;
            result.Y = (-yaw.X * roll.X + yaw.Y * pitch.Z * roll.Z) * translation.X + yaw.Y * pitch.Y * translation.Y - (yaw.X * roll.Z + yaw.Y * pitch.Z * roll.X) * translation.Z;
            result.Z = -pitch.Y * roll.Z * translation.X + pitch.Z * translation.Y + pitch.Y * roll.X * translation.Z;

            result += input;
            return result;
        }
        /// <summary>
        /// Calculate the heading of the line between points.
        /// </summary>
        /// <param name="p1">Line start position.</param>
        /// <param name="p2">Line end position.</param>
        /// <returns>The heading, in radians, from zero to two pi radians.</returns>
        public static double LineHeading(Cartesian p1, Cartesian p2)
        {
            double deltaX = p2.X - p1.X;
            double deltaY = p2.Y - p1.Y;

            // The arguments are swapped on purpose (dx first), so 0 points along +Y and angles
            // grow clockwise toward +X. For example, (0,0)->(1,0) gives pi/2 and (0,0)->(-1,0)
            // gives 3pi/2 after the shift into 0 to 2pi.
            double heading = Math.Atan2(deltaX, deltaY);
            return (heading + 2 * Math.PI) % (2 * Math.PI);
        }
        /// <summary>
        /// Calculate the length of the line formed by a set of points.
        /// </summary>
        /// <param name="pts">Set of points forming the line.</param>
        /// <returns>The length of the line.</returns>
        public static double LineLength(Cartesian[] pts)
        {
            double lineLength = 0;

            // An array with fewer than two points has a length of 0.
            for (int i = 0; i < (pts.Length - 1); i++)
            {
                lineLength += Distance2D(pts[i], pts[i + 1]);
            }

            return lineLength;
        }
        /// <summary>
        /// Calculate the length of the line formed by a set of geodetic points.
        /// </summary>
        /// <param name="pts">Set of points forming the line.</param>
        /// <returns>The length of the line.</returns>
        public static double LineLength(Geodetic[] pts)
        {
            double lineLength = 0;

            for (int i = 0; i < (pts.Length - 1); i++)
            {
                lineLength += Distance2D(pts[i], pts[i + 1]);
            }

            return lineLength;
        }
        /// <summary>
        /// Extend a line.
        /// </summary>
        /// <param name="p1">Start position of line.</param>
        /// <param name="p2">End position of line.</param>
        /// <param name="distance">Distance to project end position.</param>
        /// <returns>The extended line.</returns>
        public static Cartesian ExtendLine(Cartesian p1, Cartesian p2, float distance)
        {
            Cartesian newPos = new Cartesian();

            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;
            double l = Math.Sqrt(dx * dx + dy * dy);

            // The end point moves by distance along the p1->p2 direction; a negative distance
            // moves it back toward p1. If p1 equals p2, l is 0 and the coordinates come out as
            // NaN.
            newPos.X = p2.X + dx * distance / l;
            newPos.Y = p2.Y + dy * distance / l;

            return newPos;
        }
        /// <summary>
        /// Extend a line.
        /// </summary>
        /// <param name="p1">Start position of line.</param>
        /// <param name="p2">End position of line.</param>
        /// <param name="distance">Distance to project end position.</param>
        /// <returns>The extended line.</returns>
        public static double[] ExtendLine(double[] p1, double[] p2, float distance)
        {
            Cartesian cp1 = new Cartesian(p1[0], p1[1]);
            Cartesian cp2 = new Cartesian(p2[0], p2[1]);

            Cartesian newPos = CrsDefs.ExtendLine(cp1, cp2, distance);
            double[] result = { newPos.X, newPos.Y };
            return result;
        }
        #endregion
        #region [ Line point comparison ]
   
        /// <summary>
        /// Determine the projection of the point onto the line formed by two points.
        /// </summary>
        /// <param name="p1">First point forming the line.</param>
        /// <param name="p2">Second point forming the line.</param>
        /// <param name="p">Point to project onto the line.</param>
        /// <returns>
        /// The scalar distances of the projection from the first point.
        /// 
        /// Values < 0.0 : projection falls beyond the first point.
        /// Values > 1.0 : projection falls beyond the second point.
        /// Values 0.0-1.0 : projection falls between the two points.
        /// </returns>
        public static double PointToLineProjection(Cartesian p1, Cartesian p2, Cartesian p)
        {
            
            // vector of the polyline segment
            double vx = p2.X - p1.X;
            double vy = p2.Y - p1.Y;
            if (vx == 0 && vy == 0) return Distance2D(p1,p);
            // vector from the starting point of the polyline to the point
            double wx = p.X - p1.X;
            double wy = p.Y - p1.Y;

            // The return value is the ratio of the projection to the segment length, not a length.
            // For example, p1=(0,0), p2=(10,0), p=(5,3) gives 50/100 = 0.5.
            double numerator = wx * vx + wy * vy;
            double sqd = vx * vx + vy * vy;

            return numerator / sqd;            
        }
        /// <summary>
        /// Determine the projection of the point onto the line formed by two points.
        /// </summary>
        /// <param name="p1">First point forming the line.</param>
        /// <param name="p2">Second point forming the line.</param>
        /// <param name="p">Point to project onto the line.</param>
        /// <returns>
        /// The scalar distances of the projection from the first point.
        /// 
        /// Values < 0.0 : projection falls beyond the first point.
        /// Values > 1.0 : projection falls beyond the second point.
        /// Values 0.0-1.0 : projection falls between the two points.
        /// </returns>
        public static double PointToLineProjection(double[] p1, double[] p2, double[] p)
        {
            Cartesian cp1 = new Cartesian(p1[0], p1[1]);
            Cartesian cp2 = new Cartesian(p2[0], p2[1]);
            Cartesian cp = new Cartesian(p[0], p[1]);
            return CrsDefs.PointToLineProjection(cp1, cp2, cp);
        }
        /// <summary>
        /// Determine the projection of the point onto the line formed by two points.
        /// </summary>
        /// <param name="p1">First point forming the line.</param>
        /// <param name="p2">Second point forming the line.</param>
        /// <param name="p">Point to project onto the line.</param>
        /// <returns>the position of the projection of the point onto the line.</returns>
        public static Cartesian PointToLineProjectionCoord(Cartesian p1, Cartesian p2, Cartesian p)
        {
            Cartesian projPoint = new Cartesian();

            //ba vector
            double vx = p2.X - p1.X;
            double vy = p2.Y - p1.Y;

            // The ratio is not clamped, so the point may lie beyond either end of the segment.
            double projLength = CrsDefs.PointToLineProjection(p1, p2, p);
			
			projPoint.X = p1.X + projLength * vx;
		    projPoint.Y = p1.Y + projLength * vy;
            
            return projPoint;
            
        }
        #endregion
        #region [ Distance ]
        /// <summary>
        /// Calculate the 2D distance between two points.
        /// </summary>
        /// <param name="p1">First cartesian point.</param>
        /// <param name="p2">Second cartesian point.</param>
        /// <returns>Distance between the points.</returns>
        public static double Distance2D(Cartesian p1, Cartesian p2)
        {
            return Distance2D(p1.X, p1.Y, p2.X, p2.Y);
        }
        /// <summary>
        /// Calculate the 2D distance between two x/y points.
        /// </summary>
        /// <param name="x1">First point, x.</param>
        /// <param name="y1">First point, y.</param>
        /// <param name="x2">Second point, x.</param>
        /// <param name="y2">Second point y.</param>
        /// <returns>Distance between the points.</returns>
        public static double Distance2D(double x1, double y1, double x2, double y2)
        {
            double dx = x2 - x1;
            double dy = y2 - y1;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Calculate the great-circle 2D distance between two geodetic points.
        /// </summary>
        /// <param name="p1">First geodetic point.</param>
        /// <param name="p2">Second geodetic point.</param>
        /// <returns>Distance between the points.</returns>
        public static double Distance2D(Geodetic p1, Geodetic p2)
        {
            double[] rads1 = p1.ToRadians();
            double[] rads2 = p2.ToRadians();
            double deltaLat = rads2[0] - rads1[0];
            double deltaLon = rads2[1] - rads1[1];

            // This is the haversine form. The angular distance is c in radians, and it is scaled
            // by a mean Earth radius of 6371 km and then by 1000 to give metres.
            double a = System.Math.Sin(deltaLat / 2) *
                System.Math.Sin(deltaLat / 2) +
                System.Math.Cos(rads1[0]) * System.Math.Cos(rads2[0]) *
                System.Math.Sin(deltaLon / 2) * System.Math.Sin(deltaLon / 2);
            double c = 2 * System.Math.Atan2(System.Math.Sqrt(a),
                System.Math.Sqrt(1 - a));
            return 6371d * c * 1000;
        }
        /// <summary>
        /// Calculate the square of the distance between two points.
        /// </summary>
        /// <remarks>
        /// This is a useful and quick calculation when comparing two different distances,
        /// since taking the square root is a computationally intensive operation we can use 
        /// the squared distance. However, since this is squared it is not wise to then 
        /// try and use this value in other calculations.
        /// </remarks>
        /// <param name="p1">First cartesian point.</param>
        /// <param name="p2">Second cartesian point.</param>
        /// <returns>Squared distance between the points.</returns>
        public static double Distance2Dsqrd(Cartesian p1, Cartesian p2)
        {
            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;
            return dx * dx + dy * dy;
        }
        /// <summary>
        /// Calculate the 3D distance between two points.
        /// </summary>
        /// <param name="p1">First cartesian point.</param>
        /// <param name="p2">Second cartesian point.</param>
        /// <returns>Distance between the points.</returns>
        public static double Distance3D(Cartesian p1, Cartesian p2)
        {
            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;
            double dz = p2.Z - p1.Z;

            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
        /// <summary>
        /// Calculate the shortest distance from a point to a line.
        /// </summary>
        /// <param name="pt">Point to find the distance to the line from.</param>
        /// <param name="p1">First point of the line.</param>
        /// <param name="p2">Second point of the line.</param>
        /// <returns>Distance from point to line.</returns>
        public static double DistanceToLineSegment(Cartesian pt, Cartesian p1, Cartesian p2)
        {
            //ba vector
            double vx = p2.X - p1.X;
            double vy = p2.Y - p1.Y;

            // vector from the starting point of the polyline to the point
            double wx = pt.X - p1.X;
            double wy = pt.Y - p1.Y;

            double numerator = wx * vx + wy * vy;
            double sqd = vx * vx + vy * vy;

            // If p1 equals p2, sqd and numerator are both 0, so proj is NaN. It is unused, because
            // the numerator <= 0 branch returns first.
            double proj = numerator / sqd;

            // The tests use numerator against 0 and sqd, not proj against 0 and 1. This gives the
            // same split as 0 <= proj <= 1 without depending on the division.
            if (numerator <= 0)
            {
                // c1 is the closest point
                return CrsDefs.Distance2D(pt, p1);
            }

            if (sqd <= numerator)
            {
                // c2 is the closest point
                return CrsDefs.Distance2D(pt, p2);
            }

            Cartesian pP = new Cartesian()
            {
                X = p1.X + proj * vx,
                Y = p1.Y + proj * vy
            };

            return CrsDefs.Distance2D(pt, pP);
        }
        /// <summary>
        /// Calculate the shortest distance between a point and a poly line.
        /// </summary>
        /// <param name="pt">A coordinate.</param>
        /// <param name="line">A poly line.</param>
        /// <returns>The shortest distance between the point and the poly line.</returns>
        public static double DistanceToPolyline(Cartesian pt, Cartesian[] line)
        {
            // The line needs at least two points, because line[1] or line[firstPtIndex - 1] is
            // always read. The nearest vertex picks which one or two segments are tested.
            int firstPtIndex = line.Length - 1;
            int nearPtIndex = CrsDefs.NearestCoordinate(line, pt);
            if (nearPtIndex == 0)
            {
                // start of line
                return DistanceToLineSegment(pt, line[0], line[1]);
            }
            else if (nearPtIndex == firstPtIndex)
            {
                // end of line
                return DistanceToLineSegment(pt, line[firstPtIndex - 1], line[firstPtIndex]);
            }
            else
            {
                // At an inner vertex, if neither neighbouring segment's span contains the
                // projection, the point lies off a corner, and the vertex itself is the nearest
                // point.
                double proj1 = CrsDefs.PointToLineProjection(line[nearPtIndex], line[nearPtIndex + 1], pt);
                double proj2 = CrsDefs.PointToLineProjection(line[nearPtIndex - 1], line[nearPtIndex], pt);
                if (proj1 >= 0 && proj1 <= 1)
                {
                    // projection point lies between nearPt and following pt; near a corner the previous segment may be nearer
                    return Math.Min(CrsDefs.DistanceToLineSegment(pt, line[nearPtIndex], line[nearPtIndex + 1]),
                        CrsDefs.DistanceToLineSegment(pt, line[nearPtIndex - 1], line[nearPtIndex]));
                }
                else if (proj2 >= 0 && proj2 <= 1)
                {
                    // projection point lies between nearPt and previous pt
                    return CrsDefs.DistanceToLineSegment(pt, line[nearPtIndex - 1], line[nearPtIndex]);
                }
                else
                    // nearest point lies beyond first or last points
                    return CrsDefs.Distance2D(pt, line[nearPtIndex]);
            }

        }
        /// <summary>
        /// Calculate the shortest distance between a point and a poly line.
        /// </summary>
        /// <param name="pt">A coordinate.</param>
        /// <param name="line">A poly line.</param>
        /// <returns>The shortest distance between the point and the poly line.</returns>
        public static double DistanceToPolyline2(Cartesian pt, Cartesian[] line)
        {
            // This checks every segment rather than only those next to the nearest vertex. With
            // fewer than two points, the 2e+10 starting value is returned.
            double shortestDistance = 2e+10;
            for (int i = 0; i < line.Length - 1; i++)
            {
                double lineDist = DistanceToLineSegment(pt, line[i], line[i + 1]);
                if (lineDist < shortestDistance)
                    shortestDistance = lineDist;
            }
            return shortestDistance;
        }
        /// <summary>
        /// Calculate the shortest distance between a point and a poly line.
        /// </summary>
        /// <param name="line">Array of coordinates.</param>
        /// <param name="pos">Position to measure from.</param>
        /// <returns>The shortest distance between the point and the poly line.</returns>
        public static double SignedDistanceToPolyline(Cartesian[] line, Cartesian pos)
        {

            int firstPtIndex = line.Length - 1;
            // A closed line (first point equals last point) is measured as a polygon.
            // SignedDistanceToPolygon sends open lines back here, and the equality tests are
            // opposite, so the two never call each other in a loop.
            if (line[0].Equals(line[firstPtIndex]))
                return SignedDistanceToPolygon(line, pos);

            int nearPtIndex = CrsDefs.NearestCoordinate(line, pos);
            if (nearPtIndex == 0)
            {
                // start of line
                return SignedDistanceToLineSegment(pos, line[0], line[1]);

            }
            else if (nearPtIndex == firstPtIndex)
            {
                // end of line
                return SignedDistanceToLineSegment(pos, line[firstPtIndex - 1], line[firstPtIndex]);
            }
            else
            {
                double proj1 = CrsDefs.PointToLineProjection(line[nearPtIndex], line[nearPtIndex + 1], pos);
                double proj2 = CrsDefs.PointToLineProjection(line[nearPtIndex - 1], line[nearPtIndex], pos);
                // The following segment is used when its span contains the projection and either
                // the previous segment's span does not or the previous segment is not nearer.
                if (proj1 >= 0 && proj1 <= 1 && (proj2 < 0 || proj2 > 1 ||
                    Math.Abs(CrsDefs.SignedDistanceToLineSegment(pos, line[nearPtIndex], line[nearPtIndex + 1])) <= Math.Abs(CrsDefs.SignedDistanceToLineSegment(pos, line[nearPtIndex - 1], line[nearPtIndex]))))
                {
                    // projection point lies between nearPt and following pt, and not nearer to the previous segment
                    return CrsDefs.SignedDistanceToLineSegment(pos, line[nearPtIndex], line[nearPtIndex + 1]);
                }
                else if (proj2 >= 0 && proj2 <= 1)
                {
                    // projection point lies between nearPt and previous pt
                    return CrsDefs.SignedDistanceToLineSegment(pos, line[nearPtIndex - 1], line[nearPtIndex]);
                }
                else
                {
                    // nearest point lies beyond first or last points
                    int sign = Math.Sign(CrsDefs.SignedDistanceToLineSegment(pos, line[nearPtIndex - 1], line[nearPtIndex]));
                    // Off a corner, the size of the result is the distance to the vertex, and the
                    // sign comes from the previous segment.
                    return sign * CrsDefs.Distance2D(pos, line[nearPtIndex]);
                }
            }
        }
        /// <summary>
        /// Calculate the signed shortest distance from a position to a polygon.
        /// </summary>
        /// <param name="line">Array of coordinates. For a polygon the first coordinate must be equal to the last coordinate.</param>
        /// <param name="pos">Position to measure from.</param>
        /// <returns>The signed distance to a polygon. The distance is negative if the position is inside the polygon.</returns>
        public static double SignedDistanceToPolygon(Cartesian[] line, Cartesian pos)
        {
            int firstPtIndex = line.Length - 1;
            // The polygon must repeat its first point at the end. firstPtIndex is then the number
            // of distinct vertices.
            if (!line[0].Equals(line[firstPtIndex]))
                return SignedDistanceToPolyline(line, pos);

            int nearSegmentIndex = CrsDefs.NearestLineSegment(line, pos);
            // The modulo wraps the segment after the last one back to vertex 0. For example, a
            // square given as 5 points has firstPtIndex 4, and segment 3 runs from line[3] to
            // line[0].
            int followingNearSegmentIndex = (nearSegmentIndex + 1) % (firstPtIndex);
            double proj1 = CrsDefs.PointToLineProjection(line[nearSegmentIndex], line[followingNearSegmentIndex], pos);
            if (proj1 >= 0 && proj1 <= 1)
            {
                // projection point lies between nearest line segment
                return CrsDefs.SignedDistanceToLineSegment(pos, line[nearSegmentIndex], line[followingNearSegmentIndex]);
            }
            else
            {
                // The sign follows SignedDistanceToLineSegment, where right of the segment
                // direction is positive. The inside is negative when the vertices run
                // counter-clockwise, which is when SignedPolygonArea is positive.
                int sign = Math.Sign(CrsDefs.SignedDistanceToLineSegment(pos, line[nearSegmentIndex], line[followingNearSegmentIndex]));
                if(proj1 > 1)
                {
                    // nearest point lies beyond second point of nearest line segment
                    int cId = followingNearSegmentIndex;
                    int followingCId = (cId + 1) % (firstPtIndex);

                    double proj12 = CrsDefs.PointToLineProjection(line[cId], line[followingCId], pos);
                    if(proj12 < 0)
                    {
                        return sign * CrsDefs.Distance2D(pos, line[cId]);
                    }else
                        return CrsDefs.SignedDistanceToLineSegment(pos, line[cId], line[followingCId]);

                }else if(proj1 < 0)
                {
                    // nearest point lies beyond first point of nearest line segment
                    int cId = nearSegmentIndex - 1;
                    // Before segment 0 comes the last distinct vertex, which is not the repeated
                    // closing point.
                    if (cId < 0) cId = firstPtIndex-1;
                    double proj11 = CrsDefs.PointToLineProjection(line[cId], line[nearSegmentIndex], pos);
                    if (proj11 > 1)
                    {
                        return sign * CrsDefs.Distance2D(pos, line[nearSegmentIndex]);
                    }else
                        return CrsDefs.SignedDistanceToLineSegment(pos, line[cId], line[nearSegmentIndex]);
                }else
                    return 0;
            }
        }
        /// <summary>
        /// Calculate the shortest distance between a point and a line segment.
        /// </summary>
        /// <remarks>
        /// If the distance is negative it means the point is to the left of the line.
        /// Where line segments are considered to be in the direction from <c>p1</c> to <c>p2</c>.
        /// </remarks>
        /// <param name="pt">A coordinate.</param>
        /// <param name="p1">First coordinate making up the line.</param>
        /// <param name="p2">Second coordinate making up the line.</param>
        /// <returns>The shortest distance between the point and the line. The distance is negative if the position is to the left of the line.</returns>
        public static double SignedDistanceToLineSegment(Cartesian pt, Cartesian p1, Cartesian p2)
        {
            Cartesian normal = new Cartesian();
            Cartesian posRelative = new Cartesian();

            // (dy, -dx) is the right-hand normal of p1->p2. For p1=(0,0), p2=(0,1) it is (1,0), so
            // pt (1,0) gives +1 and pt (-1,0) gives -1.
            normal.X = p2.Y - p1.Y;
            normal.Y = -(p2.X - p1.X);

            // Identical end points give the unsigned distance to p1.
            if (normal.X == 0 && normal.Y == 0) return CrsDefs.Distance2D(p1, pt);
            // vector from point on line to test position
            posRelative.X = pt.X - p1.X;
            posRelative.Y = pt.Y - p1.Y;

            // This measures to the infinite line through p1 and p2; the projection is not clamped
            // to the segment. Callers handle positions beyond the ends.
            return (posRelative.X * normal.X + posRelative.Y * normal.Y) / Math.Sqrt(normal.X * normal.X + normal.Y * normal.Y);
        }
        #endregion

        #region [ Geodetic Geometry ]

        /// <summary>
        /// Calculates the end position from a start position, after traveling in a certain 
        /// direction and distance from the start position along a great-circle path. 
        /// </summary>
        /// <example>
        /// Destination(start, 52f, 17500f);
        /// Destination(start, -52f, 17500f);
        /// </example>
        /// <param name="start">Coordinate of origin.</param>
        /// <param name="bearing">Bearing in degrees from true north, must be positive.</param>
        /// <param name="distance">Distance in meters.</param>
        /// <returns>The finish position.</returns>
        public static Geodetic Destination(Geodetic start, float bearing, float distance)
        {
            //Formulae from R. W. Sinnott, "Virtues of the Haversine",
            //Sky and Telescope, vol 68, no 2, 1984

            double[] rads1 = start.ToRadians();
            double lat1 = rads1[0];
            double lon1 = rads1[1];
            // This is the angular distance in radians: metres / 1000 / 6371 km. For example,
            // 6371000 m gives 1 radian.
            double d = distance / 1000f / 6371d;
            double brngRads = bearing * (System.Math.PI / 180);
            double lat2 = System.Math.Asin(System.Math.Sin(lat1) * System.Math.Cos(d) + System.Math.Cos(lat1) * System.Math.Sin(d) * System.Math.Cos(brngRads));
            // The longitude is not wrapped, so it can fall outside -pi to pi.
            double lon2 = lon1 + System.Math.Atan2(System.Math.Sin(brngRads) * System.Math.Sin(d) * System.Math.Cos(lat1),
                System.Math.Cos(d) - System.Math.Sin(lat1) * System.Math.Sin(lat2));
            Geodetic p2 = new Geodetic();
            // Height (index 2) is copied from the start unchanged.
            p2.FromRadians(lat2, lon2, rads1[2]);
            return p2;
        }

        /// <summary>
        /// Calculate the great-circle midpoint between two geodetic points.
        /// </summary>
        /// <param name="p1">First geodetic.</param>
        /// <param name="p2">Second geodetic.</param>
        /// <returns>Midpoint.</returns>
        public static Geodetic MidPoint(Geodetic p1, Geodetic p2)
        {
            double[] rads1 = p1.ToRadians();
            double[] rads2 = p2.ToRadians();
            double[] result = new double[3];

            double dLon = rads2[1] - rads1[1];
            double Bx = System.Math.Cos(rads2[0]) * System.Math.Cos(dLon);
            double By = System.Math.Cos(rads2[0]) * System.Math.Sin(dLon);

            result[0] = System.Math.Atan2(
                System.Math.Sin(rads1[0]) + System.Math.Sin(rads2[0]),
                System.Math.Sqrt((System.Math.Cos(rads1[0]) + Bx) * (System.Math.Cos(rads1[0]) + Bx) + By * By));
            // Index 2 is left at 0, so the midpoint's height is zero, whatever heights p1 and p2
            // have.
            result[1] = rads1[1] + System.Math.Atan2(By, System.Math.Cos(rads1[0]) + Bx);

            Geodetic mid = new Geodetic();
            mid.FromRadians(result);
            return mid;
        }

        /// <summary>
        /// Determine the index of the nearest coordinate in a series of coordinates.
        /// </summary>
        /// <param name="line">A set of coordinates.</param>
        /// <param name="pos">A coordinate.</param>
        /// <returns>An array index.</returns>
        public static int NearestCoordinate(Cartesian[] line, Cartesian pos)
        {
            int nearestCoordinateIndex = 0;
            double nearestCoordinateDistance = Distance2Dsqrd(pos, line[0]);

            for (int i = 1; i < line.Length; i++)
            {
                double thisCoordinateDistance = Distance2Dsqrd(pos, line[i]);
                // The strict comparison keeps the earlier index on ties. An empty array throws on
                // line[0].
                if (thisCoordinateDistance < nearestCoordinateDistance)
                {
                    nearestCoordinateIndex = i;
                    nearestCoordinateDistance = thisCoordinateDistance;
                }
            }

            return nearestCoordinateIndex;
        }
        /// <summary>
        /// Determine the index of the nearest line is a poly line.
        /// </summary>
        /// <remarks>
        /// Line segments are identified by the first coordinate of the segment, so line segment 1 is made up by
        /// <c>coord[index]</c> and <c>coord[index+1]</c>.
        /// </remarks>
        /// <param name="line">The multi-coordinate to check.</param>
        /// <param name="pos">A point.</param>
        /// <returns>An array index.</returns>
        public static int NearestLineSegment(Cartesian[] line, Cartesian pos)
        {
            int nearestSegment = 0;
            // This is a starting value larger than any expected distance. With fewer than two
            // points, segment 0 is returned.
            double distance = 2e+10;
            for (int i = 0; i < line.Length - 1; i++)
            {
                double dist = DistanceToLineSegment(pos, line[i], line[i + 1]);
                if (dist < distance)
                {
                    distance = dist;
                    nearestSegment = i;
                }
            }
            return nearestSegment;
        }
        /// <summary>
        /// Calculate the signed area of a polygon, using the shoelace formula.
        /// </summary>
        /// <param name="polygon">A multi-coordinate made up of only one pair of coincident coordinates.</param>
        public static double SignedPolygonArea(Cartesian[] polygon)
        {
            int ptsC;
            double sum = 0;

            // Strip redundant points.
            if (polygon[0].Equals(polygon[polygon.Length - 1]))
            {
                ptsC = polygon.Length - 1;
            }
            else
            {
                ptsC = polygon.Length;
            }


            // Points listed counter-clockwise give a positive area. For example,
            // (0,0),(1,0),(1,1),(0,1) gives 1. The modulo closes an open ring, and a repeated
            // closing point is skipped above.
            for (int i = 0; i < ptsC; i++)
            {
                int next = (i + 1) % (ptsC);
                sum += polygon[i].X * polygon[next].Y;
                sum -= polygon[i].Y * polygon[next].X;
            }

            return sum / 2d;
        }
        /// <summary>
        /// Simplify a series of geodetic coordinates, using the Douglas-Peucker algorithm.
        /// </summary>
        /// <param name="coords">Original coordinates.</param>
        /// <param name="tolerance">Precision limit in degrees.</param>
        /// <returns>Simplified coordinates.</returns>
        public static Geodetic[] DouglasPeuckerReduction(Geodetic[] coords,
            double tolerance)
        {
            // Trailing points equal to the first are skipped before recursing. Otherwise the first
            // chord would have zero length, and PerpendicularDistance divides by the chord length.
            int firstPoint = coords.Length - 1;
            List<int> pointIndexsToKeep = new List<int> { 0, firstPoint };

            //Remove duplicate end points.
            while (coords[0].Equals(coords[firstPoint]))
            {
                --firstPoint;
                if (firstPoint < 1)
                {
                    firstPoint = 1;
                    break;
                }
            }
            // Both ends of the original array stay in the result. When trailing duplicates were
            // skipped, the last distinct point is kept as well, so a closed line stays closed.
            if (firstPoint < coords.Length - 1)
                pointIndexsToKeep.Add(firstPoint);   // the last distinct point of a closed line

            DouglasPeuckerReduction(coords, 0, firstPoint, tolerance, ref pointIndexsToKeep);

            List<Geodetic> returnPoints = new List<Geodetic>();
            // The recursion adds indices out of order; sorting restores the original point order.
            pointIndexsToKeep.Sort();
            foreach (int index in pointIndexsToKeep)
            {
                returnPoints.Add(coords[index]);
            }

            return returnPoints.ToArray();
        }
        /// <summary>
        /// Simplify a series of coordinates, using the Douglas-Peucker algorithm.
        /// </summary>
        /// <param name="coords">Original coordinates.</param>
        /// <param name="tolerance">Precision limit in meters.</param>
        /// <returns>Simplified coordinates.</returns>
        public static Cartesian[] DouglasPeuckerReduction(Cartesian[] coords,
            double tolerance)
        {
            int firstPoint = coords.Length - 1;
            List<int> pointIndexsToKeep = new List<int> { 0, firstPoint };

            //Remove duplicate end points.
            while (coords[0].Equals(coords[firstPoint]))
            {
                --firstPoint;
                if (firstPoint < 1)
                {
                    firstPoint = 1;
                    break;
                }
            }
            if (firstPoint < coords.Length - 1)
                pointIndexsToKeep.Add(firstPoint);   // the last distinct point of a closed line

            DouglasPeuckerReduction(coords, 0, firstPoint, tolerance, ref pointIndexsToKeep);

            List<Cartesian> returnPoints = new List<Cartesian>();
            pointIndexsToKeep.Sort();
            foreach (int index in pointIndexsToKeep)
            {
                returnPoints.Add(coords[index]);
            }

            return returnPoints.ToArray();
        }
        private static void DouglasPeuckerReduction(Geodetic[] coords,
            int firstPoint,
            int lastPoint,
            double tolerance,
            ref List<int> pointIndexsToKeep)
        {
            //From http://www.cs.ubc.ca/cgi-bin/tr/1973/TR/73-30: Ramer & Douglas & Peucker, 1973
            double maxDistanceFound = 0;
            int indexFarthest = 0;

            // PerpendicularDistance works on raw longitude and latitude values, so tolerance is
            // compared in degrees.
            for (int index = firstPoint; index < lastPoint; index++)
            {
                double distance = PerpendicularDistance(
                    coords[firstPoint], coords[lastPoint], coords[index]);
                if (distance > maxDistanceFound)
                {
                    maxDistanceFound = distance;
                    indexFarthest = index;
                }
            }

            // The end points of the range score 0, so a kept index always lies strictly inside the
            // range and the two halves overlap only at it. A NaN distance never exceeds the
            // running maximum.
            if (maxDistanceFound > tolerance && indexFarthest != 0)
            {
                //Add the largest point that exceeds the tolerance
                pointIndexsToKeep.Add(indexFarthest);
                DouglasPeuckerReduction(coords, firstPoint,
                    indexFarthest, tolerance, ref pointIndexsToKeep);
                DouglasPeuckerReduction(coords, indexFarthest,
                    lastPoint, tolerance, ref pointIndexsToKeep);
            }
        }

        private static void DouglasPeuckerReduction(Cartesian[] coords,
            int firstPoint,
            int lastPoint,
            double tolerance,
            ref List<int> pointIndexsToKeep)
        {
            //From http://www.cs.ubc.ca/cgi-bin/tr/1973/TR/73-30: Ramer & Douglas & Peucker, 1973
            double maxDistanceFound = 0;
            int indexFarthest = 0;

            // This measures to the infinite line through the range end points, not to the segment
            // between them.
            for (int index = firstPoint; index < lastPoint; index++)
            {
                double distance = PerpendicularDistance(
                    coords[firstPoint], coords[lastPoint], coords[index]);
                if (distance > maxDistanceFound)
                {
                    maxDistanceFound = distance;
                    indexFarthest = index;
                }
            }

            if (maxDistanceFound > tolerance && indexFarthest != 0)
            {
                //Add the largest point that exceeds the tolerance
                pointIndexsToKeep.Add(indexFarthest);
                DouglasPeuckerReduction(coords, firstPoint,
                    indexFarthest, tolerance, ref pointIndexsToKeep);
                DouglasPeuckerReduction(coords, indexFarthest,
                    lastPoint, tolerance, ref pointIndexsToKeep);
            }
        }
        /// <summary>
        /// Calculate the perpendicular distance between three geodetic coordinates.
        /// </summary>
        /// <param name="coord1">First coordinate.</param>
        /// <param name="coord2">Second coordinate.</param>
        /// <param name="coord">Third coordinate.</param>
        /// <returns>The perpendicular distance of the third coordinate from the line through the first two.</returns>
        public static double PerpendicularDistance(Geodetic coord1, Geodetic coord2, Geodetic coord)
        {
            // This is twice the triangle area from the shoelace formula, divided by the base,
            // which gives the height. For example, (0,0),(4,0),(1,3) gives area 6, base 4 and
            // height 3.
            double area = System.Math.Abs(.5 * (coord1.Longitude * coord2.Latitude +
                                         coord2.Longitude * coord.Latitude +
                                         coord.Longitude * coord1.Latitude -
                                         coord2.Longitude * coord1.Latitude -
                                         coord.Longitude * coord2.Latitude -
                                         coord1.Longitude * coord.Latitude));

            double bottom = System.Math.Sqrt(System.Math.Pow(coord1.Longitude - coord2.Longitude, 2) +
                              System.Math.Pow(coord1.Latitude - coord2.Latitude, 2));

            double height = area / bottom * 2;

            return height;
        }
        /// <summary>
        /// Calculate the perpendicular distance between three coordinates.
        /// </summary>
        /// <param name="coord1">First coordinate.</param>
        /// <param name="coord2">Second coordinate.</param>
        /// <param name="coord">Third coordinate.</param>
        /// <returns>The perpendicular distance of the third coordinate from the line through the first two.</returns>
        public static double PerpendicularDistance(Cartesian coord1, Cartesian coord2, Cartesian coord)
        {
            double area = System.Math.Abs(.5 * (coord1.X * coord2.Y +
                                         coord2.X * coord.Y +
                                         coord.X * coord1.Y -
                                         coord2.X * coord1.Y -
                                         coord.X * coord2.Y -
                                         coord1.X * coord.Y));

            double bottom = System.Math.Sqrt(System.Math.Pow(coord1.X - coord2.X, 2) +
                              System.Math.Pow(coord1.Y - coord2.Y, 2));

            // When coord1 equals coord2, area and bottom are both 0, and the result is NaN.
            double height = area / bottom * 2;

            return height;
        }
        /// <summary>
        /// Remove duplicate points.
        /// </summary>
        /// <remarks>
        /// The referenced <c>coords</c> array is altered in place. If data are suitable for use
        /// with <see cref="Mivatix.Crs.CrsDefs.DouglasPeuckerReduction(Mivatix.Crs.Cartesian[],double)"/>. 
        /// No checks are made on the data to see whether the converted array of coordinates forms
        /// a valid polygon.
        /// </remarks>
        /// <param name="coords">Coordinate array.</param>
        /// <returns>Count of coordinates removed.</returns>
        public static int RemoveDuplicates(ref Cartesian[] coords)
        {
            int duplsRemovedCt = 0;

            List<Cartesian> noDuplicates = new List<Cartesian>();
            noDuplicates.Add(coords[0]);

            // Only neighbouring duplicates are dropped. For example, [A,A,B,A] becomes [A,B,A] and
            // 1 is returned, so a closing point equal to the first is kept. An empty array throws
            // on coords[0].
            for (int i = 0; i < coords.Length - 1; ++i)
            {
                if (coords[i] != coords[i + 1])
                {
                    noDuplicates.Add(coords[i + 1]);
                }
                else
                {
                    ++duplsRemovedCt;
                }
            }

            coords = noDuplicates.ToArray();

            return duplsRemovedCt;
        }
        /// <summary>
        /// Check whether a multi-coordinate is self intersecting.
        /// </summary>
        /// <remarks>
        /// Checks start at line 0 and finish at the penultimate coordinate i.e. the last line
        /// checked does not have the end point of the multi-coordinate as its end (we assume 
        /// all multi-coordinates are polylines, because polygons have a loose end).
        /// </remarks>
        /// <param name="coords">Coordinates to check.</param>
        /// <returns>'True' if the multi-coordinate is self intersecting, 'False' otherwise.</returns>
        public static bool IsSelfIntersecting(Cartesian[] coords)
        {
            // cj starts at ci + 2 so that a segment is never tested against its neighbour. The
            // first and last segments of a closed ring share only an end point, which Intersect
            // does not count.
            for (int ci = 0; ci < coords.Length - 1; ++ci)
            {
                //We only need to check the lines that follow the line
                //we are on, as we have already checked those before us.
                for (int cj = ci + 2; cj < coords.Length - 1; ++cj)
                {
                    bool intsct = CrsDefs.Intersect(coords[ci], coords[ci + 1],
                        coords[cj], coords[cj + 1]);

                    if (intsct) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Translate the whole line from one side of the line to the other.
        /// </summary>
        /// <param name="coords">Coordinates making up the line.</param>
        /// <param name="distance">Positive distance to translate inside the polygon, 
        /// a negavte distance to translate outside.</param>
        /// <returns>The translated line coordinates.</returns>
        public static Cartesian[] TranslateLineSegment(Cartesian[] coords, float distance)
        {
            if (coords == null) throw new ArgumentNullException("coords");
            if (coords.Length != 2) throw new
                ArgumentException(string.Format("Line segment must have 2 coordinates (not {0}).",
                coords.Length));

            Cartesian[] translatedCoords = new Cartesian[2];

            // This is the same right-hand normal as SignedDistanceToLineSegment. A positive
            // distance moves the segment to the right of its direction. For example, (0,0)->(0,1)
            // with distance 2 becomes (2,0)->(2,1).
            Cartesian normal = new Cartesian(coords[1].Y - coords[0].Y,
                coords[0].X - coords[1].X);

            double magSquared = normal.X * normal.X + normal.Y * normal.Y;
            if (magSquared == 0) throw new ArgumentException("Line segment has 2 identical points.");

            double scale = distance / System.Math.Sqrt(magSquared);

            Cartesian delta = new Cartesian(normal.X * scale, normal.Y * scale);

            translatedCoords[0].X = coords[0].X + delta.X;
            translatedCoords[0].Y = coords[0].Y + delta.Y;
            translatedCoords[1].X = coords[1].X + delta.X;
            translatedCoords[1].Y = coords[1].Y + delta.Y;

            return translatedCoords;
        }

        /// <summary>
        /// Generates a quadrilateral centered on line segment points.
        /// </summary>
        /// <param name="pt1">First point of line segment.</param>
        /// <param name="pt2">Second point of line segment.</param>
        /// <param name="width">Width of quadrilateral.</param>
        /// <returns>The four corners of the quadrilateral.</returns>
        public static Cartesian[] GenerateQuad(Cartesian pt1, Cartesian pt2, float width)
        {
            Cartesian[] lineSeg = { pt1, pt2 };
            Cartesian[] lineLeft = TranslateLineSegment(lineSeg, (width / 2));
            Cartesian[] lineRight = TranslateLineSegment(lineSeg, -(width / 2));

            // The first two corners are offset by -width/2 and the last two by +width/2. They are
            // ordered so the edges go round the quad without crossing. The first corner is not
            // repeated at the end.
            return new Cartesian[] { (lineRight[0]), (lineRight[1]), (lineLeft[1]), (lineLeft[0]) };
        }
        /// <summary>
        /// Expand a closed polygon, outwards by a set distance.
        /// </summary>
        /// <param name="polygon">The polygon to expand.</param>
        /// <param name="distance">The distance to expand the polygon by.</param>
        /// <returns>The expanded polygon.</returns>
        public static Cartesian[] ExpandContour(Cartesian[] polygon, float distance)
        {
            if (distance == 0) return polygon;

            Cartesian normal;
            Cartesian[] adjacent = new Cartesian[3];
            Cartesian[] line1 = new Cartesian[2];
            Cartesian[] line2 = new Cartesian[2];
            List<Cartesian> expandedPoly = new List<Cartesian>();
            Cartesian[] expandedPolygon;

            // Each vertex is replaced by the crossing of its two neighbouring edges, each moved to
            // its right by distance. That is outward when the vertices run clockwise. The ring
            // must not repeat its first point, because the zero-length closing edge would throw.
            for (int i = 0; i < polygon.Length; ++i)
            {
                // Indices wrap at both ends, so vertex 0 uses the last vertex as its previous one.
                int a = (i > 0) ? (i - 1) : (polygon.Length - 1);
                int c = (i + 1) % polygon.Length;

                adjacent[0] = polygon[a];
                adjacent[1] = polygon[i];
                adjacent[2] = polygon[c];

                for (int j = 0; j <= 1; ++j)
                {
                    //Calc normal.
                    normal = new Cartesian();
                    normal.X = adjacent[j + 1].Y - adjacent[j].Y;
                    normal.Y = adjacent[j].X - adjacent[j + 1].X;

                    // scale is length / distance, so normal / scale has length |distance| and
                    // keeps the sign of distance.
                    double scale = System.Math.Sqrt(normal.X * normal.X + normal.Y * normal.Y) / distance;
                    if (scale == 0) throw new ArgumentException("The polygon has 2 identical points.");

                    Cartesian delta = normal / scale;

                    //Translate line.
                    for (int k = 0; k <= 1; ++k)
                    {
                        if (j == 0)
                        {
                            line1[k] = adjacent[j + k] + delta;
                        }
                        else
                        {
                            line2[k] = adjacent[j + k] + delta;
                        }
                    }
                }

                //Workout intersection of these two translated lines.
                expandedPoly.Add(CrsDefs.Intersection2D(line1[0], line1[1],
                    line2[0], line2[1]));
            }

            //Generate return array.
            expandedPolygon = new Cartesian[expandedPoly.Count];

            for (int i = 0; i < expandedPoly.Count; ++i)
            {
                expandedPolygon[i] = expandedPoly[i];
            }

            return expandedPolygon;
        }
        /// <summary>
        /// Remove "ears" from a closed polygon.
        /// </summary>
        /// <remarks>
        /// The returned array has the same start and end coordinate (good for closed polygon
        /// formation).
        /// 
        /// This method is not good when used to generate the coordinates of an expanded contour from
        /// a non-convecx polygon.
        /// </remarks>
        /// <param name="polygon">Polygon to remove ears from.</param>
        /// <returns>The polygon with the ears removed.</returns>
        public static void RemoveEars(ref Cartesian[] polygon)
        {
            Cartesian shadow;
            Cartesian[] line1 = new Cartesian[2];
            Cartesian[] line2 = new Cartesian[2];

            List<Cartesian> poly = new List<Cartesian>();

            for (int i = 0; i < polygon.Length; ++i)
            {
                poly.Add(polygon[i]);
            }

            for (int i = 0; i < poly.Count - 1; ++i)
            {
                line1[0] = poly[i];
                line1[1] = poly[i + 1];

                // When j is the last vertex, line2 is the closing edge back to vertex 0. For i =
                // 0, that edge shares vertex 0 with line1 and is not counted.
                for (int j = i + 2; j < poly.Count; ++j)
                {
                    line2[0] = poly[j];
                    line2[1] = (j + 1 == poly.Count) ? poly[0] : poly[j + 1];

                    if (CrsDefs.Intersect(line1[0], line1[1], line2[0], line2[1]))
                    {
                        shadow = CrsDefs.Intersection2D(line1[0], line1[1],
                            line2[0], line2[1]);

                        // partSegmentLength is the number of vertices between the two crossing
                        // edges, i + 1 to j. Whichever side of the crossing has fewer vertices is
                        // dropped and replaced by the crossing point.
                        int partSegmentLength = j - i;

                        //Remove the smallest part of the closed polygon, because
                        //it is the ear created by lines that ultimately overlap.
                        if (poly.Count - partSegmentLength < partSegmentLength)
                        {
                            //Remove smallest segment - slight overkill here, because the end coordinate
                            //is added on again later, but we have to ensure we remove a pair of start/end
                            //coordinates that also inevitably become "switchback" points as well as a
                            //closing pair. We can only ensure the resultant polygon is strictly closed
                            //by removing two pairs of start/end coords in some cases and then adding
                            //one of them back on again.
                            poly.RemoveRange(j + 1, poly.Count - (j + 1));
                            // Only vertices i + 1 to j are kept, and the crossing point is added
                            // after them.
                            poly.RemoveRange(0, i + 1);
                            poly.Add(shadow);
                        }
                        else
                        {
                            //Remove the smaller segment.
                            poly.RemoveRange(i + 1, partSegmentLength);
                            //Add the virtual coordinate.
                            poly.Insert(i + 1, shadow);
                        }

                        //Begin again.
                        j = poly.Count;
                        // Setting i to -1 and j to Count ends the inner loop, and the outer loop
                        // restarts at 0 on the changed list.
                        i = -1;
                    }
                }
            }

            polygon = new Cartesian[poly.Count];

            for (int i = 0; i < poly.Count; ++i)
            {
                polygon[i] = poly[i];
            }
        }

        /// <summary>
        /// Translate the whole polyline from one side to the other, without intersections in
        /// the intervening segments.
        /// </summary>
        /// <param name="line">Coordinates making up the polyline.</param>
        /// <param name="distance">Distance to translate line by..</param>
        /// <returns>The translated line coordinates.</returns>
        public static Cartesian[] TranslateLine(Cartesian[] line, float distance)
        {
            if (distance == 0) return line;

            Cartesian normal;
            // Each segment is offset on its own, giving two points per segment, to the right of
            // its direction by distance. A line of n points yields 2(n - 1) points.
            Cartesian[] translatedCoords = new Cartesian[(line.Length - 1) * 2];
            int tcindex = 0;

            //Translate all the line segments and work out where they intersect..
            for (int i = 0; i < line.Length - 1; ++i)
            {
                //Calc normal.
                normal = new Cartesian();
                normal.X = line[i + 1].Y - line[i].Y;
                normal.Y = line[i].X - line[i + 1].X;

                double scale = System.Math.Sqrt(normal.X * normal.X + normal.Y * normal.Y) / distance;
                if (scale == 0) throw new ArgumentException("The line has 2 identical points.");

                Cartesian delta = normal / scale;

                translatedCoords[tcindex] = line[i] + delta;
                translatedCoords[tcindex + 1] = line[i + 1] + delta;

                tcindex += 2;
            }

            //Assuming there is at least one segment do we need to check for intersections.
            if (translatedCoords.Length >= 4)
            {
                List<Cartesian> translt =
                    new List<Cartesian>() { translatedCoords[0] };

                // Consecutive offset segments are joined at their crossing, so the result has one
                // point per original vertex. A straight run hits the collinear case and keeps the
                // shared point.
                for (int i = 0; i < translatedCoords.Length - 3; i += 2)
                {
                    translt.Add(CrsDefs.Intersection2D(translatedCoords[i], translatedCoords[i + 1],
                        translatedCoords[i + 2], translatedCoords[i + 3]));
                }

                translt.Add(translatedCoords[translatedCoords.Length - 1]);

                translatedCoords = new Cartesian[translt.Count];

                for (int i = 0; i < translt.Count; ++i)
                {
                    translatedCoords[i] = translt[i];
                }

                //Check for line segments that intersect with line segments other than those
                //adjacent to it.
                for (int i = 0; i < translatedCoords.Length - 1; ++i)
                {
                    for (int j = i + 2; j < translatedCoords.Length - 1; ++j)
                    {
                        if (CrsDefs.Intersect(translatedCoords[i], translatedCoords[i + 1],
                            translatedCoords[j], translatedCoords[j + 1]))
                        {
                            // A crossing between non-neighbouring offset segments cuts out the
                            // loop between them, which is replaced by the crossing point.
                            translt.RemoveRange(i + 1, j - i);

                            translt.Insert(i + 1, CrsDefs.Intersection2D(translatedCoords[i],
                                translatedCoords[i + 1], translatedCoords[j],
                                translatedCoords[j + 1]));

                            translatedCoords = new Cartesian[translt.Count];

                            for (int k = 0; k < translt.Count; ++k)
                            {
                                translatedCoords[k] = translt[k];
                            }
                        }
                    }
                }
            }

            return translatedCoords;
        }
        #endregion

        #region [ Curves ]
        /// <summary>
        /// Generate the coordinates making up a cubic Bézier curve, from a set of four control points.
        /// </summary>
        /// <param name="controlPoints">Control points data.</param>
        /// <param name="resolution">The number of equi-spaced, inter-control point coordinates points
        /// to use generate the Bézier curve.</param>
        /// <returns>The coordinates of the curve.</returns>
        public static Cartesian[] CubicBezier(Cartesian[] controlPoints,
            int resolution)
        {
            if (controlPoints.Length != 4) throw new ArgumentException(
                "Cubic Bézier requires four control points.");

            int div = resolution + 1;

            // These are the power-basis coefficients, giving x(t) = c t^3 + b t^2 + a t + P0.x,
            // which equals the Bernstein form of the cubic.
            double a = 3 * (controlPoints[1].X - controlPoints[0].X);
            double b = 3 * (controlPoints[2].X - controlPoints[1].X) - a;
            double c = controlPoints[3].X - controlPoints[0].X - a - b;

            double d = 3 * (controlPoints[1].Y - controlPoints[0].Y);
            double e = 3 * (controlPoints[2].Y - controlPoints[1].Y) - d;
            double f = controlPoints[3].Y - controlPoints[0].Y - d - e;

            Cartesian[] cubicBCoords = new Cartesian[div + 1];

            // t runs from 0 to 1 inclusive in div steps, so resolution + 2 points are returned and
            // both ends match the end control points. For example, resolution 3 gives t = 0, 0.25,
            // 0.5, 0.75, 1.
            for (int i = 0; i <= (div); ++i)
            {
                double t = i * 1d / div;
                cubicBCoords[i].X = c * t * t * t + b * t * t + a * t + controlPoints[0].X;
                cubicBCoords[i].Y = f * t * t * t + e * t * t + d * t + controlPoints[0].Y;  
            }

            return cubicBCoords;
        }

        /// <summary>
        /// Generate the coordinates making up a quadratic Bézier curve, from a set of three control points.
        /// </summary>
        /// <param name="controlPoints">Control points data.</param>
        /// <param name="resolution">The number of equi-spaced, inter-control point coordinates points
        /// to use generate the Bézier curve.</param>
        /// <returns>The coordinates of the curve.</returns>
        public static Cartesian[] QuadraticBezier(Cartesian[] controlPoints,
            int resolution)
        {
            if (controlPoints.Length != 3) throw new ArgumentException(
                "Quadratic Bézier requires three control points.");

            int div = resolution + 1;


            Cartesian[] quadBCoords = new Cartesian[div + 1];

            // The point count matches CubicBezier: resolution + 2 points, with t running from 0 to
            // 1 inclusive.
            for (int i = 0; i <= (div); ++i)
            {
                double t = i * 1d / div;
                quadBCoords[i].X = controlPoints[0].X * (1 - t) * (1 - t) +
                    2 * controlPoints[1].X * t * (1 - t) + controlPoints[2].X * t * t;
                quadBCoords[i].Y = controlPoints[0].Y * (1 - t) * (1 - t) +
                    2 * controlPoints[1].Y * t * (1 - t) + controlPoints[2].Y * t * t;
            }

            return quadBCoords;
        }
        #endregion

        #region [ Comparators ]
        /// <summary>
        /// Compares that the alignment of some vector quantity is the same.
        /// </summary>
        /// <param name="vector1">First 2D Cartesian vector.</param>
        /// <param name="vector2">Second 2D Cartesian vector.</param>
        /// <returns>Returns <c>True</c> if the quantities are aligned.</returns>
        public static bool CompareVectorAlignment(Cartesian vector1, Cartesian vector2)
        {
            // A positive dot product means the angle is under 90°. Perpendicular vectors and zero
            // vectors give false.
            return ((vector1.X * vector2.X + vector1.Y * vector2.Y) > 0);
        }
        /// <summary>
        /// Ascertain whether a point lies within a convex or concave polygon.
        /// </summary>
        /// <remarks>
        /// This is sometimes incorrect if the point lies on or close to a polygon edge for 
        /// concave polygons.
        /// </remarks>
        /// <param name="polygon">Coordinates making up the polygon.</param>
        /// <param name="point">Coordinate for which to ascertain whether it lies within the polygon.</param>
        /// <returns>'True' if the point is within the polygon, 'False' otherwise.</returns>
        public static bool InPolygon(Cartesian[] polygon, Cartesian point)
        {
            // The ring must repeat its first point at the end. ptsc is the index of that repeat,
            // which is never read. The edge from polygon[ptsc - 1] back to polygon[0] closes the
            // ring, and the loop covers the rest.
            int ptsc = polygon.Length - 1;
            bool bodyFlag = false;

            if (TestEdgeCross(point, polygon[ptsc - 1], polygon[0]))
            {
                bodyFlag = !bodyFlag;
            }

            for (int i = 1; i < ptsc; i++)
            {
                if (TestEdgeCross(point, polygon[i - 1], polygon[i]))
                {
                    bodyFlag = !bodyFlag;
                }
            }
            return bodyFlag;
        }
        /// <summary>
        /// This is the even-odd ray test along +X. The half-open Y test counts a vertex at the
        /// ray's height only once, and it skips horizontal edges, so the division by (y1 - y2)
        /// never sees zero.
        /// </summary>
        private static bool TestEdgeCross(Cartesian point,
            Cartesian linepoint1, Cartesian linepoint2)
        {
            //Check whether the point lies between the two points that
            //form one of the lines of the polygon.

            return ((linepoint2.Y > point.Y) != (linepoint1.Y > point.Y)) &&

            //Check where on the line the point lies by comparing the
            //y-values. The closer the point is to an edge (as determined
            //by the y-value) the more chance there is of this being 
            //an incorrect determination for concave polygons.
                (point.X < ((linepoint1.X - linepoint2.X) *
                    (point.Y - linepoint2.Y) / (linepoint1.Y - linepoint2.Y) +
                        linepoint2.X));
        }
        #endregion

        #endregion
    }
}
