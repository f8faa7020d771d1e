using System;
using Mivatix.Common;
using Mivatix.Mathematics;

namespace Mivatix.Crs
{
    /// <summary>
    /// Event arguments used by the TangentPlaneUpdate event.
    /// </summary>
    public class TangentPlaneEventArgs : EventArgs
    {
        /// <summary>
        /// Position used as tangent plane reference.
        /// </summary>
        public readonly Geodetic reference;

        /// <summary>
        /// Translation of new tangent plane reference in old tangent plane coordinates.
        /// </summary>
        public readonly Cartesian translation;

        /// <summary>
        /// Constructor. Initialize public fields.
        /// </summary>
        /// <param name="reference">New tangent plane reference</param>
        /// <param name="translation">Old tangent plan coordinates of new reference</param>
        public TangentPlaneEventArgs(Geodetic reference, Cartesian translation)
        {
            this.reference = reference;
            // Easting and northing offsets in metres in the old plane; Z is the new reference's
            // height itself, not a height difference.
            this.translation = translation;
        }
    }

    /// <summary>
    /// Holds state between calls: the last position passed to Convert(Geodetic) and the current
    /// tangent plane. The datum properties below recompute from that stored position on every read.
    /// </summary>
    public class CoordinateConverter
    {
        /* Tangent plane classes and variables */

        private double GpsLat;
        private double GpsLon;
        private double GpsAlt;

        /// <summary>
        /// Placeholder scales until SetTangentPlaneVars runs; each inverse must stay the reciprocal
        /// of its factor, because InverseTangentPlane multiplies by the inverse.
        /// </summary>
        private double GpsFLat = 10;
        private double GpsFLon = 10;
        private double InvGpsFLat = 0.1;
        private double InvGpsFLon = 0.1;

        /// <summary>
        /// False until the first valid position; SetTangentPlaneVars always returns true, so once
        /// set it never goes back to false.
        /// </summary>
        private bool initializedLTP;

        /// <summary>
        /// Assembly version of this class.
        /// </summary>
        public string Version
        {
            get
            {
                System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
                System.Version v = a.GetName().Version;

                return string.Format("{0}.{1}.{2}", v.Major, v.Minor, v.Build);
            }
        }
        

        /* Coordinates class and variables */

        private CoordinateType tCRS;
        /// <summary>
        /// Set only by Convert(Geodetic); read by cWGS84, and through it by every datum-shifted
        /// property and projection.
        /// </summary>
        private Geodetic gWGS84;

        int iUTMZone;
        int iGKZone;

        /// <summary>
        /// Delegate declaration used by the TangentPlaneUpdate event.
        /// </summary>
        /// <param name="sender">The object causing the event, or this object.</param>
        /// <param name="ltpInfo">The event arguments containing the new reference and the translation
        /// the new reference relative to the old reference.</param>
        public delegate void TangentPlaneEventHandler(object sender, TangentPlaneEventArgs ltpInfo);

        /// <summary>
        /// Event called each time a new tangent plan is defined if this tangent plane
        /// is not the same as the earlier one.
        /// </summary>
        public event TangentPlaneEventHandler TangentPlaneUpdate;

        /* Constructor */

        /// <summary>
        /// Default converter constructor.
        /// </summary>
        public CoordinateConverter()
        {}

        /// <summary>
        /// Constructor to initialize the converter with a specific coordinates 
        /// system as target.
        /// </summary>
        /// <param name="target">Coordinate system at converting output</param>
        public CoordinateConverter(CoordinateType target)
        {
            tCRS = target;
        }


        /// <summary>
        /// Coordinate type, used as target coordinates in geodetic-cartesian conversions,
        /// and usef as input type in cartesian-geodetic conversions.
        /// </summary>
        public CoordinateType Target
        {
            get 
            {
                return tCRS;
            }
            set 
            { 
                tCRS = value; 
            }
        }

        /// <summary>
        /// Current position as geodetic coordinates on the Potsdam datum (Bessel ellipsoid).
        /// </summary>
        private Geodetic gPotsdam
        {
            get
            {
                // Same Bessel ellipsoid as gBessel1841; the two differ only in the Helmert
                // parameters of their cartesian source.
                return CartesianToGeodetic(cPotsdam, 6.377397155E+006, 299.1528128);
            }
        }

        /// <summary>
        /// Current position as geodetic coordinates on the Bessel 1841 ellipsoid.
        /// </summary>
        private Geodetic gBessel1841
        {
            get
            {
                return CartesianToGeodetic(cBessel1841, 6.377397155E+006, 299.1528128);
            }
        }

        /// <summary>
        /// Current position as geodetic coordinates on the Hayford 1924 ellipsoid.
        /// </summary>
        private Geodetic gHayford1924
        {
            get
            {
                return CartesianToGeodetic(cHayford1924, 6.378388E+006, 297);
            }
        }

        /// <summary>
        /// Current position as cartesian coordinates on the WGS84 ellipsoid.
        /// </summary>
        private Cartesian cWGS84
        {
            get
            {
                // Base of every other datum. The last argument is the inverse flattening, not the
                // flattening itself.
                return GeodeticToCartesian(gWGS84, 6.378137E+006, 298.257223563);
            }
        }

        /// <summary>
        /// Current position as cartesian coordinates on the Potsdam datum.
        /// </summary>
        private Cartesian cPotsdam
        {
            get
            {
                // Translations in metres, rotations in radians, then the scale offset from 1; see
                // HelmertTransform for the first-order form.
                double[] T = { -591.28, -81.35, -396.39 };
                double[] R = { 7.1607e-06, -3.56823e-07, -7.06858e-06 };
                return HelmertTransform(cWGS84, T, R, -9.820000000049234e-06);
            }
        }

        /// <summary>
        /// Current position as cartesian coordinates on the Bessel 1841 datum.
        /// </summary>
        private Cartesian cBessel1841
        {
            get
            {
                double[] T = { -565.036, -49.914, -465.839 };
                double[] R = { -1.9848e-06, 1.7439e-06, -9.0587e-06 };
                return HelmertTransform(cWGS84, T, R, -4.0772e-06);
            }
        }

        /// <summary>
        /// Current position as cartesian coordinates on the Hayford 1924 datum.
        /// </summary>
        private Cartesian cHayford1924
        {
            get
            {
                double[] T = { 106.868628, -52.297783, 103.723893 };
                double[] R = { 1.63174e-06, -2.21538e-06, 8.93116e-06 };
                return HelmertTransform(cWGS84, T, R, 1.2747e-06);
            }
        }


        /// <summary>
        /// Calculates all needed parameters for a tangent plane from a given GPS position.
        /// The parameters are stored as global variables.
        /// </summary>
        /// <param name="position">Latitude, Longitude and Height of reference point</param>
        /// <returns>true if all values are valid, false otherwise</returns>
        public bool SetTangentPlane(Geodetic position)
        {
            if (position.IsValid)
            {
                // Always true here, since SetTangentPlaneVars returns true unconditionally.
                initializedLTP = SetTangentPlaneVars(position);

                // Reports an empty translation even when a plane existed before;
                // UpdateTangentPlane is the path that measures the offset.
                if (TangentPlaneUpdate != null)
                    TangentPlaneUpdate(this, new TangentPlaneEventArgs(position, new Cartesian()));

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Calculates all needed parameters for a tangent plane from a given GPS position.
        /// If a tangent plane is already defined, the tangent plane coordinates of the 
        /// new reference point will be calculated.
        /// The parameters are stored as global variables.
        /// </summary>
        /// <param name="position">Latitude, Longitude and Height</param>
        /// <returns>true id all values are valid, false otherwise</returns>
        public bool UpdateTangentPlane(Geodetic position)
        {
            /* Check whether WGS-84 latitude, longitude and altitude values are valid  */
            if (!position.IsValid)
                return false;
            else if (!initializedLTP)
                return SetTangentPlane(position);
            else
            {
                /* Calculate new WGS-84 coordinates in old tangent plane frame */
                Cartesian translation = ConvertToLocal(position);

                /* Set tangent plane parameters based on new GPS values */
                initializedLTP = SetTangentPlaneVars(position);

                /* Update event: the new reference in old tangent plane frame
                                 and the new reference used for the tangent plane */
                if (TangentPlaneUpdate != null)
                    TangentPlaneUpdate(this, new TangentPlaneEventArgs(position, translation));

                return true;
            }
        }

        /// <summary>
        /// Convert a geodetic coordinate to the tangent plane coordinate.
        /// </summary>
        /// <param name="Source">Input Geodetic object</param>
        /// <returns>Tangent plane cartesian coordinates</returns>
        private Cartesian ConvertToLocal(Geodetic Source)
        {
            Geodetic position = Source;
            Cartesian pos = new Cartesian();

            // The first call sets the plane at this very position and raises TangentPlaneUpdate,
            // so the result is (0, 0, height).
            if (!initializedLTP)
            {
                // An invalid position leaves the plane unset and yields an empty Cartesian.
                if (!SetTangentPlane(position))
                    return pos;
            }

            // Stored angles are magnitudes with a hemisphere letter; south and west become
            // negative to match the signed GpsLat and GpsLon.
            if (position.LatitudeHemisphere == 'S')
                position.Latitude = -position.Latitude;

            if (position.LongitudeHemisphere == 'W')
                position.Longitude = -position.Longitude;

            // Flat approximation: degree differences times metres per degree. At the equator
            // GpsFLon is about 111,319.5 m per degree, so 0.001° east gives about 111.3 m.
            // UpdateTangentPlane calls this before SetTangentPlaneVars so that the old reference
            // and scales are the ones used.
            pos.X = (position.Longitude - GpsLon) * GpsFLon;
            pos.Y = (position.Latitude - GpsLat) * GpsFLat;
            // Absolute height, not relative to the reference height.
            pos.Z = position.Height;

            return pos;
        }

        /// <summary>
        /// Convert a geodetic coordinate to the earth centered cartesian coordinates
        /// </summary>
        /// <param name="Source">geodetic object</param>
        /// <returns>earth centered cartesian coordinates</returns>
        private Cartesian ConvertToECEF(Geodetic Source)
        {
            // Index 2 is passed straight through as the height.
            double[] rads = Source.ToRadians();

            Vector2 Lambda = CrsDefs.VectorFromAngle(rads[1]);
            Vector2 Phi = CrsDefs.VectorFromAngle(rads[0]);

            return PolarToECEF(rads[2], Lambda, Phi);
        }


        /// <summary>
        /// Convert a ECEF cartesian coordinate to a geodetic coordinate.
        /// </summary>
        /// <param name="Source">earth centered cartesian coordinates (e.g x = 6378137, y = 0, z = 0 for lat=0, lon=0, h=0) </param>
        /// <returns>geodetic</returns>
        private Geodetic ConvertToLLA(Cartesian Source)
        {
            double h = 0;
            Vector2 Lambda = new Vector2();
            Vector2 Phi = new Vector2();

            // lambda and phi come back as direction vectors and are turned into angles only here.
            ECEFToPolar(Source, ref h, ref Lambda, ref Phi);

            double Lat = CrsDefs.Atan2e(Phi);
            double Lon = CrsDefs.Atan2e(Lambda);
            Geodetic output = new Geodetic();
            output.FromRadians(Lat, Lon, h);
            return output;
        }


        /// <summary>
        /// Convert an earth centered cartesian coordinate to ECEF cartesian polar coordinates
        /// WGS84 Ellipsoid based on WGS84 ellipsoid constants
        /// Assumes a done to a planar ellipse and preserves radius when converting.
        /// </summary>
        /// <param name="input">earth centered cartesian coordinate in meters</param>
        /// <param name="h">geodetic height in meters</param>
        /// <param name="lambda">cartesian longitude </param>
        /// <param name="phi">cartesian latitude</param>
        private static void ECEFToPolar(Cartesian input, ref double h, ref Vector2 lambda, ref Vector2 phi)
        {
            double S2;
            Vector2 S, _phi;

            // Works on an ellipse scaled to a semi-major axis of 1, so h is rescaled by WGS84_a at
            // the end.
            Cartesian S3 = input / Constants.WGS84_a;
            S = new Vector2(S3.X, S3.Y);
            S2 = CrsDefs.Mag(S);
            lambda = CrsDefs.Unit(S);

            // A single correction pass with no loop; the accuracy rests on this one refinement.
            Vector2 _Sp = CrsDefs.Unit(new Vector2(S2 - (S2 * Constants.WGS84_f), S3.Z));  // *1 (f * cos(Phi')) component
            double _Spe2 = Constants.WGS84_SQep * _Sp.Y * _Sp.Y * _Sp.Y;				// *2 (f * sin(Phi')) component

            phi = CrsDefs.Unit(new Vector2(
                S2 - (Constants.WGS84_SQe * _Sp.X * _Sp.X * _Sp.X),
                S3.Z + _Spe2 - _Spe2 * Constants.WGS84_f));                             // *3 Iteration by (1-f)sqrt(cos^3(Phi') + sin^3(Phi'))

            // Reduced-latitude direction of the foot point on the unit ellipse, the same
            // construction as in PolarToECEF.
            Vector2 _S = CrsDefs.Unit(new Vector2(phi.X, phi.Y - phi.Y * Constants.WGS84_f));  // *4 f * (cos(Phi) + sin(Phi))

            // Height is the offset from that foot point projected on the normal phi, then rescaled
            // to metres.
            h = phi * new Vector2(S2 - _S.X, S3.Z - _S.Y + _S.Y * Constants.WGS84_f) * Constants.WGS84_a;
        }


        /// <summary>
        /// Convert from ECEF cartesian polar coordinates to earth centered cartesian coordinates
        /// WGS84 Ellipsoid based on WGS84 ellipsoid constants. Assumes a done to a planar ellipse
        /// All units in meters.
        /// </summary>
        /// <param name="h">geodetic height in meters</param>
        /// <param name="lambda">longitude</param>
        /// <param name="phi">latitude</param>
        /// <returns>earth centered cartesian coordinate</returns>
        private static Cartesian PolarToECEF(double h, Vector2 lambda, Vector2 phi)
        {
            // Normalising (cos φ, (1 − f) sin φ) gives the cosine and sine of the reduced latitude
            // β, because tan β = (1 − f) tan φ.
            Vector2 _s1 = CrsDefs.Unit(new Vector2(phi.X, phi.Y - phi.Y * Constants.WGS84_f));  // f * (cos(Phi)+sin(Phi))
            // Distance from the polar axis: a·cos β plus h along the normal. At φ = 0, λ = 0, h =
            // 0 this gives X = a.
            double _S2 = Constants.WGS84_a * _s1.X + h * phi.X;
            return new Cartesian(_S2 * lambda.X,
                _S2 * lambda.Y,
                Constants.WGS84_b * _s1.Y + h * phi.Y); // cos(Phi) + sin(Phi)
        }

        /// <summary>
        /// Execute a helmert transformation based on input and helmert parameters.
        /// </summary>
        /// <param name="input">Input coordinates</param>
        /// <param name="T">Translation parameters</param>
        /// <param name="R">Rotation parameters</param>
        /// <param name="D">Scale parameter</param>
        /// <returns>Transformed coordinates</returns>
        private static Cartesian HelmertTransform(Cartesian input, double[] T, double[] R, double D)
        {
            // First-order form: output = input + K·input + T, where K has the scale offset D on
            // its diagonal and the small rotations in radians off it. The effective scale is 1 +
            // D, so D = -4.0772e-06 shortens a 6,378,137 m vector by about 26 m.
            Cartesian output = new Cartesian(0, 0, 0);

            // parameter matrices
            Matrix IP = new Matrix(3, 1);		// input
            Matrix TM = new Matrix(3, 1);		// translations
            Matrix MX = new Matrix(3, 3);		// rotations/scale

            // input matrix
            IP[0, 0] = input.X;
            IP[1, 0] = input.Y;
            IP[2, 0] = input.Z;

            // translation matrix
            TM[0, 0] = T[0];
            TM[1, 0] = T[1];
            TM[2, 0] = T[2];

            // rotations/scale matrix
            MX[0, 0] = D; MX[0, 1] = R[2]; MX[0, 2] = -R[1];
            // Antisymmetric off-diagonal terms: R[0] turns about X, R[1] about Y and R[2] about Z.
            // Swapping their signs flips the rotation convention.
            MX[1, 0] = -R[2]; MX[1, 1] = D; MX[1, 2] = R[0];
            MX[2, 0] = R[1]; MX[2, 1] = -R[0]; MX[2, 2] = D;

            // calculation: (output = input + (K * input + T)
            Matrix OP = IP + ((MX * IP) + TM);

            output.X = OP[0, 0];
            output.Y = OP[1, 0];
            output.Z = OP[2, 0];

            return output;
        }


        /// <summary>
        /// Convert geodetic coordinates to cartesian coordinates.
        /// Needed formula see [2] 1.5.2.2 (1.24), (1.25), (1.26)
        /// <example>
        /// Hermannskogel: Latitude: 48.2658 (deg) = 0.8423995 (rad)</p>
	    /// Longitude: 16.4522 (deg) = 0.2871455 (rad)</p>
	    /// Height   : 542.2 (m)</p>
	    /// Earth parameters: a = 6378137 (sma in m), 1/f = 298.25722</br>
	    /// Calculated: X = 4213738.558, Y = 1130531.526, Z = 4687337.212.</p>
        /// </example>
        /// </summary>
        /// <param name="input">geodetic coordinates latitude and longitude in decimal degree</param>
        /// <param name="A">earth parameter: semi-major axis of the ellipsoid (sma) in [m]</param>
        /// <param name="f">earth parameter: flattening factor 1/f</param>
        /// <returns>cartesian coordinates in meters</returns>
        private static Cartesian GeodeticToCartesian(Geodetic input, double A, double f)
        {
            Cartesian output = new Cartesian();

            double[] rads = input.ToRadians();
            double Lat = rads[0];
            double Lon = rads[1];
            double H = input.Height;

            // Calculate f = 1/f and E² out of 1/f 
            f = 1 / f;
            // E² from the flattening: 1/f = 298.257223563 gives f ≈ 0.00335281 and E² ≈
            // 0.00669438.
            double ecc = 2 * f - Math.Pow(f, 2);

            // Prime-vertical radius of curvature; it equals A at the equator.
            double v = A / Math.Sqrt(1 - ecc * Math.Pow(Math.Sin(Lat), 2));

            output.X = (v + H) * Math.Cos(Lat) * Math.Cos(Lon);
            output.Y = (v + H) * Math.Cos(Lat) * Math.Sin(Lon);
            output.Z = (v * (1 - ecc) + H) * Math.Sin(Lat);

            return output;
        }

        /// <summary>
        /// Convert cartesian coordinates to geodetic coordinates
        /// Needed formula see [2] 1.5.3 (1.27), (1.28), (1.29)
        /// </summary>
        /// <param name="input">cartesian coordinates</param>
        /// <param name="A">earth parameter: semi-mayor axis of the ellipsoid (sma) in [m]</param>
        /// <param name="f">earth parameter: flattening factor 1/f</param>
        /// <returns>geodetic coordinates in decimal degree, latitude, longitude, height in meters</returns>
        private static Geodetic CartesianToGeodetic(Cartesian input, double A, double f)
        {
            // Latitude and Longitude come out as signed degrees; the hemisphere fields are left as
            // constructed.
            Geodetic output = new Geodetic();

            // Calculate f= 1/f, E² out of 1/f and ß (b= small semi-axis)
            f = 1 / f;
            double ecc = 2 * f - Math.Pow(f, 2);
            // Semi-minor axis; the WGS84 parameters give about 6,356,752.3 m.
            double b = A * (1 - f);
            // Second eccentricity squared, (A² − b²)/b².
            double stroke = (Math.Pow(A, 2) - Math.Pow(b, 2)) / Math.Pow(b, 2);

            // Calculate p, a
            double p = Math.Sqrt(Math.Pow(input.X, 2) + Math.Pow(input.Y, 2));
            // Parametric-latitude estimate in radians; this a is an angle, unrelated to the axis
            // A. The latitude then follows in one step, without iteration.
            double a = Math.Atan(input.Z * A / (p * b));
            // Calculate Latitude (from [rad] to [deg])
            output.Latitude = (Math.Atan((input.Z + stroke * b * Math.Pow(Math.Sin(a), 3)) /
                                        (p - ecc * A * Math.Pow(Math.Cos(a), 3))));
            // Calculate Longitude 
            output.Longitude = Math.Atan2(input.Y, input.X);
            // Calculate Height
            double v = A / Math.Sqrt(1 - ecc * Math.Pow(Math.Sin(output.Latitude), 2));
            // Uses Latitude while it is still in radians, so it must run before the conversion to
            // degrees below.
            output.Height = p / Math.Cos(output.Latitude) - v;

            // Convert Radians to degree on latitude and longitude
            output.Latitude = output.Latitude * Constants.RAD2DEG;
            output.Longitude = output.Longitude * Constants.RAD2DEG;

            return output;
        }

        /// <summary>
        /// Stores the reference as signed degrees together with metres-per-degree scales; always
        /// returns true.
        /// </summary>
        private bool SetTangentPlaneVars(Geodetic position)
        {
            GpsLat = position.LatitudeHemisphere == 'S' ? -position.Latitude : position.Latitude;
            GpsLon = position.LongitudeHemisphere == 'W' ? -position.Longitude : position.Longitude;
            GpsAlt = position.Height;

            // The height is truncated toward zero to whole tens of metres, e.g. 537.8 → 530 and
            // -17.4 → -10. The short casts limit this to about ±32,760 m.
            short deltaHeight = (short)(10 * (short)(GpsAlt / 10));

            double f = Constants.DEG2RAD * GpsLat;
            double sf = Math.Sin(f);
            double x = Math.Sqrt(1 - Constants.WGS84_e2 * sf * sf);
            // pctlat = a/x is the east-west radius, and tempR divides by x³ for the north-south
            // one.
            double pctlat = Constants.WGS84_a / x;

            double c2 = x * x * x;
            double tempR = Constants.WGS84_a_x_1_min_e2 / c2;

            //factor 1: meters / degree
            GpsFLon = Constants.DEG2RAD * (pctlat + deltaHeight) * Math.Cos(f);

            //factor 2: meters / degree
            GpsFLat = Constants.DEG2RAD * (tempR + deltaHeight);

            // Recomputed with the factors. Near the poles cos φ approaches 0, so GpsFLon becomes
            // tiny and InvGpsFLon very large.
            InvGpsFLon = 1 / GpsFLon;
            InvGpsFLat = 1 / GpsFLat;

            return true;
        }

        /// <summary>
        /// Inverse of ConvertToLocal using the stored reference. It does not initialise a plane, so
        /// before one is set it works from reference 0, 0 and the placeholder scale 0.1.
        /// </summary>
        public Geodetic InverseTangentPlane(Cartesian position)
        {
            Geodetic output = new Geodetic();

            output.Longitude = position.X * InvGpsFLon + GpsLon;
            output.Latitude = position.Y * InvGpsFLat + GpsLat;
            output.Height = position.Z;

            // Back to a magnitude plus a hemisphere letter, the form ConvertToLocal expects; zero
            // maps to N and E.
            if (output.Latitude < 0)
            {
                output.Latitude = -output.Latitude;
                output.LatitudeHemisphere = 'S';
            }
            else
                output.LatitudeHemisphere = 'N';

            if (output.Longitude < 0)
            {
                output.Longitude = -output.Longitude;
                output.LongitudeHemisphere = 'W';
            }
            else
                output.LongitudeHemisphere = 'E';

            return output;
        }

        /// <summary>
        /// Calculate the transformation of Longitude/Latitude/Altitude to x/y/z.
        /// All returned values are in metres.
        /// </summary>
        /// <param name="position">Geodetic input: latitude longitude and height</param>
        /// <returns>Output coordinates of target converter system</returns>
        public double[] Convert(double[] position)
        {
            // The array is read by FromRadians, so its angles must be in radians.
            Geodetic ng = new Geodetic();
            ng.FromRadians(position);

            // An invalid position gives {0, 0, 0} instead of an exception.
            if (ng.IsValid)
            {
                Cartesian nc = Convert(ng);
                return new double[3] { nc.X, nc.Y, nc.Z };
            }
            else
                return new double[3] {0, 0, 0};
        }

        /// <summary>
        /// Convert from geodetic to cartesian.
        /// </summary>
        /// <param name="position">Geodetic input: latitude longitude and height</param>
        /// <returns>Cartesian of target converter system</returns>
        public Cartesian Convert(Geodetic position)
        {
            // Must come first: every projection below reads the datum properties derived from
            // gWGS84, not its own argument.
            gWGS84 = position;

            switch (tCRS)
            {
                case CoordinateType.DE_GK:
                {
                    return ConvertToDE_GK(gWGS84);
                }
                case CoordinateType.DE_LM72:
                {
                    return ConvertToDE_LM72(gWGS84);
                }

                case CoordinateType.BE_LM72:
                {
                    return ConvertToBE_LM72(gWGS84);
                }

                case CoordinateType.NL_RD:
                {
                    return ConvertToNL_RD(gWGS84);
                }

                case CoordinateType.WGS84:
                {
                    // Earth-centred X, Y, Z via GeodeticToCartesian; the ECEF case reaches the
                    // same kind of result through PolarToECEF.
                    return cWGS84;
                }

                case CoordinateType.ECEF:
                {
                    return ConvertToECEF(gWGS84);
                }
                case CoordinateType.Tangent:
                {
                    // May set the tangent plane on first use and raise TangentPlaneUpdate.
                    return ConvertToLocal(gWGS84);
                }

                case CoordinateType.UTM:
                {
                    return ConvertToUTM(gWGS84);
                }

                default:
                {
                    return new Cartesian();
                }
            }
        }

        /// <summary>
        /// Convert from cartesian to geodetic.
        /// </summary>
        /// <param name="position">Cartesian input: X, Y, Z</param>
        /// <returns>Geodetic of target converter system</returns>
        public Geodetic Convert(Cartesian position)
        {
            // Only ECEF is handled and gWGS84 is left unchanged; every other target returns an
            // empty Geodetic.
            switch (tCRS)
            {
                case CoordinateType.ECEF:
                {
                    return ConvertToLLA(position);
                }

                default:
                {
                    return new Geodetic();
                }
            }
        }

        /// <summary>
        /// Conversion to Dutch RD (Rijksdriehoek) coordinates.
        /// </summary>
        /// <param name="source">Location information in WGS-84 decimal degrees</param>
        /// <returns>Cartesian point in RD metres</returns>
        private Cartesian ConvertToNL_RD(Geodetic source)
        {
            // Bessel 1841 projection coefficients
            double[] Rdx = { 190066.98903, -11830.85831, -114.19754, -32.38360, -2.34078, 
                                   -0.60639, 0.15774, -0.04158, -0.00661 };

            // The Rdy terms below are summed out of index order; each coefficient must stay paired
            // with its own power term.
            double[] Rdy = { 309020.31810, 3638.36193, -157.95222, 72.97141, 59.79734, 
                                   -6.43481, 0.09351, -0.07379, -0.05419, -0.03444 };

            // RD origin in Bessel degrees; the signed Bessel latitude and longitude are compared
            // with it.
            double latReference = 52.156160556;
            double longReference = 5.387638889;

            // convert WGS84 position to Bessel 1841 position
            Geodetic b1841 = gBessel1841;

            // Degrees times 0.36 gives units of 10,000 arc-seconds, since 1° = 3600″ = 0.36 ×
            // 10,000″.
            double latCorr = 0.36 * (b1841.Latitude - latReference);
            double longCorr = 0.36 * (b1841.Longitude - longReference);

            double X = Rdx[0] * (longCorr) +
                Rdx[1] * latCorr * longCorr +
                Rdx[2] * Math.Pow(latCorr, 2) * longCorr +
                Rdx[3] * Math.Pow(longCorr, 3) +
                Rdx[4] * Math.Pow(latCorr, 3) * longCorr +
                Rdx[5] * latCorr * Math.Pow(longCorr, 3) +
                Rdx[6] * Math.Pow(latCorr, 2) * Math.Pow(longCorr, 3) +
                Rdx[7] * Math.Pow(latCorr, 4) * longCorr +
                Rdx[8] * Math.Pow(longCorr, 5);

            double Y = Rdy[0] * latCorr +
                Rdy[3] * Math.Pow(latCorr, 2) +
                Rdy[1] * Math.Pow(longCorr, 2) +
                Rdy[2] * latCorr * Math.Pow(longCorr, 2) +
                Rdy[5] * Math.Pow(latCorr, 2) * Math.Pow(longCorr, 2) +
                Rdy[4] * Math.Pow(latCorr, 3) +
                Rdy[9] * Math.Pow(latCorr, 4) +
                Rdy[6] * Math.Pow(longCorr, 4) +
                Rdy[7] * Math.Pow(latCorr, 3) * Math.Pow(longCorr, 2) +
                Rdy[8] * latCorr * Math.Pow(longCorr, 4);

            // Offsets from the false origin; Z is the Bessel height, not the WGS84 height.
            return new Cartesian()
            {
                X = 155000 + X,
                Y = 463000 + Y,
                Z = b1841.Height
            };
        }

        /// <summary>
        /// belgian Lambert 72 Projection variables to convert from WGS-84 to Hayford 1924
        /// </summary>
        /// <param name="source">Current WGS84 position data.</param>
        /// <returns>Cartesian point obtained after projection to Belgian Lambert 72.</returns>
        private Cartesian ConvertToBE_LM72(Geodetic source)
        {
            double dMEf = 0.076227022;		// central meridian [rad]

            double dWplo = 0.869755754;		// Lambert 72 1. standard parallel [rad]
            double dWphi = 0.89302681;		// 2. standard parallel [rad]
            double dE = 0.08199189;		// Hayford eccentricity
            double dE2 = 0.00672267;		// Hayford squared eccentricity
            double dPhi = 0.017453292519943295;		// DEG2RAD

            // The position comes from gHayford1924, that is, from the gWGS84 stored by
            // Convert(Geodetic).
            Geodetic Coordinates = gHayford1924;
            // Signed degrees from CartesianToGeodetic, so no hemisphere flip is needed.
            double dPhI = Coordinates.Latitude * dPhi;
            double dHay = Coordinates.Longitude * dPhi;

            double dSplo = Math.Cos(dWplo);
            double dSplo1 = Math.Sqrt(1.0 - dE2 * Math.Sin(dWplo) * Math.Sin(dWplo));

            // m = cos φ / √(1 − e² sin² φ) at the first parallel; dTphi below is the same at the
            // second.
            double dTplo = dSplo / dSplo1;
            dSplo = Math.Cos(dWphi);
            dSplo1 = Math.Sqrt(1.0 - dE2 * Math.Sin(dWphi) * Math.Sin(dWphi));

            double dTphi = dSplo / dSplo1;
            dSplo = Math.Tan(Constants.PI_DIV4 - dPhI / 2.0);
            dSplo1 = Math.Pow((1.0 - dE * Math.Sin(dPhI)) /
                (1.0 + dE * Math.Sin(dPhI)), 0.5 * dE);

            // t for the point; dT0 and dTph below are the same quantity at the two parallels.
            double dTphI = dSplo / dSplo1;
            dSplo = Math.Tan(Constants.PI_DIV4 - dWplo / 2.0);
            dSplo1 = Math.Pow((1.0 - dE * Math.Sin(dWplo)) /
                (1.0 + dE * Math.Sin(dWplo)), 0.5 * dE);

            double dT0 = dSplo / dSplo1;
            dSplo = Math.Tan(Constants.PI_DIV4 - dWphi / 2.0);
            dSplo1 = Math.Pow((1.0 - dE * Math.Sin(dWphi)) /
                (1.0 + dE * Math.Sin(dWphi)), 0.5 * dE);

            double dTph = dSplo / dSplo1;

            dSplo = Math.Log(dTplo) - Math.Log(dTphi);
            dSplo1 = Math.Log(dT0) - Math.Log(dTph);

            // Cone constant n = (ln m1 − ln m2) / (ln t1 − ln t2).
            double dn = dSplo / dSplo1;
            dSplo1 = dn * Math.Pow(dT0, dn);

            // F = m1 / (n·t1ⁿ); the radius below is a·F·tⁿ with the Hayford axis 6,378,388 m.
            double dNF = dTplo / dSplo1;
            double dr = 6378388.0 * dNF * Math.Pow(dTphI, dn);
            // Cone angle θ = n(λ − λ0) in radians.
            double dN = dn * (dHay - dMEf);

            // The height is dropped: Z is always 0.
            return new Cartesian()
            {
                X = 150000.013 + dr * Math.Sin(dN - 0.0),
                Y = 5400088.438 - dr * Math.Cos(dN - 0.0),
                Z = 0.0
            };
        }

        /// <summary>
        /// German Lambert 72 Projection variables to convert from WGS-84 to Hayford 1924
        /// </summary>
        /// <param name="source">Current WGS84 position data.</param>
        /// <returns>Cartesian point obtained after projection to Germany Lambert 72.</returns>
        private Cartesian ConvertToDE_LM72(Geodetic source)
        {
            // Same cone as ConvertToBE_LM72, so a change to these shared constants belongs in both
            // methods. Only the output offsets and the 0.00014204 rad reduction of θ differ.
            double dMEf = 0.076227022;		// central meridian [rad]

            double dWplo = 0.869755754;	// Lambert 72 1. standard parallel [rad]
            double dWphi = 0.89302681;	// 2. standard parallel [rad]
            double dE = 0.08199189;	// Hayford eccentricity
            double dE2 = 0.00672267;	// Hayford squared eccentricity
            double dPhi = 0.017453292519943295;	// DEG2RAD

            Geodetic Coordinates = gHayford1924;
            double dPhI = Coordinates.Latitude * dPhi;
            double dHay = Coordinates.Longitude * dPhi;

            double dSplo = Math.Cos(dWplo);
            double dSplo1 = Math.Sqrt(1.0 - dE2 * Math.Sin(dWplo) * Math.Sin(dWplo));

            double dTplo = dSplo / dSplo1;
            dSplo = Math.Cos(dWphi);
            dSplo1 = Math.Sqrt(1.0 - dE2 * Math.Sin(dWphi) * Math.Sin(dWphi));

            double dTphi = dSplo / dSplo1;
            dSplo = Math.Tan(Constants.PI_DIV4 - dPhI / 2.0);
            dSplo1 = Math.Pow((1.0 - dE * Math.Sin(dPhI)) /
                (1.0 + dE * Math.Sin(dPhI)), 0.5 * dE);

            double dTphI = dSplo / dSplo1;
            dSplo = Math.Tan(Constants.PI_DIV4 - dWplo / 2.0);
            dSplo1 = Math.Pow((1.0 - dE * Math.Sin(dWplo)) /
                (1.0 + dE * Math.Sin(dWplo)), 0.5 * dE);

            double dT0 = dSplo / dSplo1;
            dSplo = Math.Tan(Constants.PI_DIV4 - dWphi / 2.0);
            dSplo1 = Math.Pow((1.0 - dE * Math.Sin(dWphi)) /
                (1.0 + dE * Math.Sin(dWphi)), 0.5 * dE);

            double dTph = dSplo / dSplo1;

            dSplo = Math.Log(dTplo) - Math.Log(dTphi);
            dSplo1 = Math.Log(dT0) - Math.Log(dTph);

            double dn = dSplo / dSplo1;
            dSplo1 = dn * Math.Pow(dT0, dn);

            double dNF = dTplo / dSplo1;
            double dr = 6378388.0 * dNF * Math.Pow(dTphI, dn);
            double dN = dn * (dHay - dMEf);

            return new Cartesian()
            {
                X = 0.0 + dr * Math.Sin(dN - 0.00014204),
                Y = 0.0 - dr * Math.Cos(dN - 0.00014204),
                Z = 0.0
            };
        }

        /// <summary>
        /// German Gauss-Krueger Projection variables to convert from Potsdamer data to GK Zone Data
        /// </summary>
        /// <param name="source">Current WGS84 position data.</param>
        /// <returns>Cartesian point of projected to Germany 3 degree Gauss-Krueger</returns>
        private Cartesian ConvertToDE_GK(Geodetic source)
        {
            double d_ms_FE_OFFSET = 500000;		// false easting [m]
            double d_ms_CENTRAL_MERID;		// central meridian [rad]

            double d_ms_PHI;		// latitude [rad]
            double d_ms_LAMBDA;		// longitude [rad]
            double d_ms_DELTA;		// delta longitude (lambda - lambda0)
            double d_ms_N2;

            double d_ms_t;

            double d_ms_M;
            double d_ms_Quarter_M;

            double d_ms_D;		// meridian arc length
            double d_Rechtswert;
            double d_Hochwert;

            // Signed Potsdam degrees derived from gWGS84.
            Geodetic Potsdam = gPotsdam;
            int zone = (int)Math.Floor(Potsdam.Longitude + 1.5);   // a zone reaches 1.5 degrees either side of its central meridian
            // Zones are 3° wide. Example: 10.2° gives floor(11.7) = 11, then (11 − 2)/3 = 3, so
            // the central meridian is 9°.
            iGKZone = (zone - zone % 3) / 3;

            // true origin longitude of the zone
            d_ms_CENTRAL_MERID = iGKZone * 3;
            // Compound assignment also changes d_ms_FE_OFFSET. Zone 3 starts the easting at
            // 3,500,000 m.
            d_Rechtswert = d_ms_FE_OFFSET += iGKZone * 1000000;		// Easting
            d_ms_CENTRAL_MERID *= Constants.DEG2RAD;			// central meridian in rad

            d_ms_PHI = Potsdam.Latitude * Constants.DEG2RAD;
            d_ms_LAMBDA = Potsdam.Longitude * Constants.DEG2RAD;
            // Longitude difference in radians, scaled by cos φ.
            d_ms_DELTA = (d_ms_LAMBDA - d_ms_CENTRAL_MERID) * Math.Cos(d_ms_PHI);

            // Compute terms for the Meridian equation 
            d_ms_N2 = 6.67437E-3 * Math.Cos(d_ms_PHI) * Math.Cos(d_ms_PHI) / 0.99332563;
            // N2 above is e'² cos² φ, with e² = 6.67437E-3 and 1 − e² = 0.99332563; t is tan² φ.
            d_ms_t = Math.Tan(d_ms_PHI) * Math.Tan(d_ms_PHI);

            // Compute the length of the meridian arc 
            d_ms_D = 0.9983293135421808 * d_ms_PHI -
                2.5070781174188120E-03 * Math.Sin(2 * d_ms_PHI) +
                2.6232543950928846E-06 * Math.Sin(4 * d_ms_PHI) -
                3.3874872442056590E-09 * Math.Sin(6 * d_ms_PHI);

            // The arc series is for a unit axis, so it is scaled by the Bessel semi-major axis.
            d_ms_D *= 6.377397155E+006;		// sma
            // Prime-vertical radius of curvature on the Bessel ellipsoid.
            d_ms_M = 6.377397155E+006 / Math.Sqrt(1 - 6.67437E-3 * Math.Sin(d_ms_PHI) * Math.Sin(d_ms_PHI));

            // Set up the series...
            d_Hochwert = (5 - 18 * d_ms_t + d_ms_t * d_ms_t + 72 * d_ms_N2 -
                0.389714702)
                * d_ms_DELTA * d_ms_DELTA / 120
                + (1 - d_ms_t + d_ms_N2) / 6;
            // At this point d_Hochwert holds the easting series coefficient; it is overwritten
            // with the northing below, so keep this order.
            d_Rechtswert += (1 + d_Hochwert * d_ms_DELTA * d_ms_DELTA) *
                d_ms_DELTA * 1 * d_ms_M;

            d_ms_Quarter_M = d_ms_DELTA * d_ms_DELTA / 2 +
                (61 - 58 * d_ms_t + d_ms_t * d_ms_t + 600 * d_ms_N2 - 2.21734227)
                * d_ms_DELTA * d_ms_DELTA * d_ms_DELTA * d_ms_DELTA * d_ms_DELTA * d_ms_DELTA
                / 720
                + (5 - d_ms_t + 9 * d_ms_N2 + 4 * d_ms_N2 * d_ms_N2)
                * d_ms_DELTA * d_ms_DELTA * d_ms_DELTA * d_ms_DELTA
                / 24;

            // Northing = meridian arc + series term, with scale factor 1.
            d_Hochwert = d_ms_Quarter_M * d_ms_M * Math.Tan(d_ms_PHI) + (d_ms_D - 0);

            d_Hochwert = 0 + 1 * (d_Hochwert - 0);

            // Z is the height of the WGS84 input, not a Potsdam height.
            return new Cartesian()
            {
                X = d_Rechtswert,
                Y = d_Hochwert,
                Z = source.Height
            };
        }

        /// <summary>
        /// Universal Transverse Mercator (UTM) Projection.
        /// </summary>
        /// <param name="source">Current WGS84 position data.</param>
        /// <returns>Cartesian point of projection to Universal Transversal Mercator (UTM) coordinates.</returns>
        private Cartesian ConvertToUTM(Geodetic source)
        {
            double d_ms_FE_OFFSET = 500000;		// [m] 
            double d_ms_LSCALE = 0.9996;	// scale factor
            double d_ms_CENTRAL_MERID;			// central meridian [rad]

            double d_ms_PHI;
            double d_ms_LAMBDA;
            double d_ms_DELTA;
            double d_ms_N2;

            double d_ms_t;

            double d_ms_M;
            double d_ms_Quarter_M;

            double d_ms_D;
            double d_Rechtswert;
            double d_Hochwert;

            // compute the approximation zone number for the given WGS 84 longitude
            int iLon = (int)Math.Floor(gWGS84.Longitude);
            // Longitude is a magnitude here. 4.9° E gives zone 31 with central meridian 3°; 10° W
            // gives zone 29 with central meridian 9°, negated below. Any hemisphere letter other
            // than 'E' takes the western branch.
            int zone = (iLon - iLon % 6) / 6;

            // UTM zone number
            if (gWGS84.LongitudeHemisphere == 'E')
                iUTMZone = 31 + zone;
            else
                iUTMZone = 30 - zone;

            // central meridian in RAD
            if (iUTMZone > 30)
                d_ms_CENTRAL_MERID = 6 * (iUTMZone - 30) - 3;
            else
                d_ms_CENTRAL_MERID = 6 * (30 - iUTMZone) + 3;
            // West central meridians stay positive magnitudes here and are negated together with
            // the longitude below.
            d_ms_CENTRAL_MERID *= Constants.DEG2RAD;

            d_ms_PHI = gWGS84.Latitude * Constants.DEG2RAD;
            d_ms_LAMBDA = gWGS84.Longitude * Constants.DEG2RAD;

            // The flips come after the zone computation, which needs magnitudes.
            if (gWGS84.LatitudeHemisphere == 'S')
                d_ms_PHI = -d_ms_PHI;

            if (gWGS84.LongitudeHemisphere == 'W')
            {
                d_ms_LAMBDA = -d_ms_LAMBDA;
                d_ms_CENTRAL_MERID = -d_ms_CENTRAL_MERID;
            }

            // Same Δλ·cos φ term as in ConvertToDE_GK, but on WGS84.
            d_ms_DELTA = (d_ms_LAMBDA - d_ms_CENTRAL_MERID) * Math.Cos(d_ms_PHI); // (Vibert 2)

            // Compute terms for the Meridian equation 
            d_ms_N2 = 6.69438E-3 * Math.Cos(d_ms_PHI) * Math.Cos(d_ms_PHI) / 0.99330562; // (Vibert 2)
            // N2 above uses e² = 6.69438E-3 and 1 − e² = 0.99330562.
            d_ms_t = Math.Tan(d_ms_PHI) * Math.Tan(d_ms_PHI); // (Vibert 2)

            // Compute the length of the meridian arc 
            d_ms_D = 0.9983242984503243 * d_ms_PHI -
                2.5146070642281440E-03 * Math.Sin(2 * d_ms_PHI) +
                2.6390466021299820E-06 * Math.Sin(4 * d_ms_PHI) -
                3.4180461016968580E-09 * Math.Sin(6 * d_ms_PHI);		// (Vibert 2)

            // Meridian arc for a unit axis, scaled by WGS84_a.
            d_ms_D *= 6.3781370E+006; // WGS84_a

            // Compute the radius of curvature in the prime vertical
            d_ms_M = 6.3781370E+006 / Math.Sqrt(1 - 6.69438E-3 * Math.Sin(d_ms_PHI) * Math.Sin(d_ms_PHI)); // WGS84_a

            // Compute the coefficient needed to compute the easting
            d_Rechtswert = (5 - 18 * d_ms_t + d_ms_t * d_ms_t + 72 * d_ms_N2 -
                0.390891)
                * d_ms_DELTA * d_ms_DELTA / 120
                + (1 - d_ms_t + d_ms_N2) / 6;

            // Compute the easting 
            d_Rechtswert = (1 + d_Rechtswert * d_ms_DELTA * d_ms_DELTA) *
                d_ms_DELTA * d_ms_LSCALE * d_ms_M + d_ms_FE_OFFSET;

            // Compute the coefficient needed to compute the northing
            d_ms_Quarter_M = d_ms_DELTA * d_ms_DELTA / 2 +
                (61 - 58 * d_ms_t + d_ms_t * d_ms_t + 600 * d_ms_N2 - 2.2240349999999998)
                * d_ms_DELTA * d_ms_DELTA * d_ms_DELTA * d_ms_DELTA * d_ms_DELTA * d_ms_DELTA
                / 720
                + (5 - d_ms_t + 9 * d_ms_N2 + 4 * d_ms_N2 * d_ms_N2)
                * d_ms_DELTA * d_ms_DELTA * d_ms_DELTA * d_ms_DELTA
                / 24;

            // Compute the northing
            d_ms_Quarter_M = d_ms_Quarter_M * d_ms_M * Math.Tan(d_ms_PHI) + (d_ms_D - 0);
            // PHI is signed after the hemisphere flip; the 0.9996 scale factor applies to both
            // easting and northing.
            d_Hochwert = (d_ms_PHI < 0 ? 10000000 : 0) + d_ms_LSCALE * (d_ms_Quarter_M - 0);   // false northing south of the equator

            // Z is the height of the WGS84 input.
            return new Cartesian()
            {
                X = d_Rechtswert,
                Y = d_Hochwert,
                Z = source.Height
            };
        }
    }
}
