/*
 * Holds shared numeric constants: angle conversion factors, fractions of pi, and WGS84 ellipsoid
 * values that the coordinate converter reads for tangent plane and ECEF math.
 */
using System;

namespace Mivatix.Crs
{
    public sealed class Constants
    {
        /* Angle conversion factors */
        public const double RAD2DEG = 180 / Math.PI;
        /// <summary>
        /// Multiplying degrees by this gives radians, e.g. 180 * DEG2RAD equals pi.
        /// </summary>
        public const double DEG2RAD = Math.PI / 180;

        public const double DOUBLE_PI = Math.PI * 2;
        public const double PI_DIV2 = Math.PI / 2;
        public const double PI_DIV3 = Math.PI / 3;
        public const double PI_DIV4 = Math.PI / 4;
        /// <summary>
        /// 3.0f / 2 is exactly 1.5, so the float literal loses no precision.
        /// </summary>
        public const double THREE_PI_DIV2 = Math.PI * (3.0f / 2);
        public const double TWO_PI_DIV3 = Math.PI * 2 / 3;
        public const double TWO_PI_DIV5 = Math.PI * 2 / 5;

        // WGS84 constants

        public const double SQEP = 0.006739496742276435;   // (squared second eccentricity)	

        /* Ellipse shape factors */

        internal const double R = 6371;

        internal const double WGS84_a = 6.3781370E+006;   // (semi-major radius)

        /// <summary>
        /// Equals WGS84_a * (1 - WGS84_f): 6378137 - 21384.686 ≈ 6356752.314.
        /// </summary>
        internal const double WGS84_b = 6.3567523142451794E+006;   // (semi-minor radius)

        internal const double WGS84_e2 = 0.00669437999014;   // (sqared eccentricity)
	
        internal const double WGS84_SQe = 0.0066943799901413165;   // (squared eccentricity)

        internal const double WGS84_SQep = 0.006739496742276435;   // (squared second eccentricity)

        /// <summary>
        /// Equals 1 - WGS84_e2.
        /// </summary>
        internal const double WGS84_1_min_e2 = 0.99330562000986;

        /// <summary>
        /// SetTangentPlaneVars divides this by (1 - e2·sin²lat)^1.5 to get the meridian radius, so
        /// at the equator it is used unchanged.
        /// </summary>
        internal const double WGS84_a_x_1_min_e2 =6.3354393272928000E+006;   // (WGS84_a * WGS84_1_min_e2)


        /* Common ellipse flattening factors */
	
        internal const double WGS84_f = 0.0033528106647474805; 
    }
}
