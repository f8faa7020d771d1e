namespace Mivatix.Crs {

    /// <summary>
    /// A cartesian coordinate represents a point in Cartesian space.
    /// </summary>
    public struct Cartesian {

        /// <summary>
        /// The X-value in Cartesian space.
        /// </summary>
        public double X;

        /// <summary>
        /// The Y-value in Cartesian space.
        /// </summary>
        public double Y;

        /// <summary>
        /// The Z-value in Cartesian space.
        /// </summary>
        public double Z;

        /// <summary>
        /// Initializes a new instance of the <see cref="Cartesian" /> structure.
        /// </summary>
        /// <param name="x">X-value in Cartesian space.</param>
        /// <param name="y">Y-value in Cartesian space.</param>
        public Cartesian(double x, double y) {
            // The two-value form leaves Z at 0, so Distance3D between two such points equals
            // Distance2D.
            this.X = x;
            this.Y = y;
            this.Z = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Cartesian" /> structure.
        /// </summary>
        /// <param name="x">X-value in Cartesian space.</param>
        /// <param name="y">Y-value in Cartesian space.</param>
        /// <param name="z">Z-value in Cartesian space.</param>
        public Cartesian(double x, double y, double z) {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        /// <summary>Adds the <see cref="Cartesian" /> structures.</summary>
        /// <param name="c1">A <see cref="Cartesian" /> structure.</param>
        /// <param name="c2">A <see cref="Cartesian" /> structure.</param>
        /// <returns>A new <see cref="Cartesian" /> structure based on the addition c1 + c2.</returns>
        public static Cartesian operator +(Cartesian c1, Cartesian c2) {
            // Addition and subtraction work on all three axes, so a point built with the two-value
            // constructor keeps Z at 0 through them.
            return new Cartesian() { X = c1.X + c2.X, Y = c1.Y + c2.Y, Z = c1.Z + c2.Z };
        }

        /// <summary>Subtracts the <see cref="Cartesian" /> structures.</summary>
        /// <param name="c1">A <see cref="Cartesian" /> structure.</param>
        /// <param name="c2">A <see cref="Cartesian" /> structure.</param>
        /// <returns>A new <see cref="Cartesian" /> structure based on the subtraction c1 - c2.</returns>
        public static Cartesian operator -(Cartesian c1, Cartesian c2) {
            return new Cartesian() { X = c1.X - c2.X, Y = c1.Y - c2.Y, Z = c1.Z - c2.Z };
        }

        /// <summary>
        /// Divides a <see cref="Cartesian" /> structure.
        /// </summary>
        /// <param name="c1">A <see cref="Cartesian" /> structure.</param>
        /// <param name="div">A scalar.</param>
        /// <returns>A new <see cref="Cartesian" /> structure based on the division c1 / div.</returns>
        public static Cartesian operator /(Cartesian c1, double div) {
            // Division by zero raises no exception. A non-zero component becomes infinity and a
            // zero component becomes NaN.
            return new Cartesian() { X = c1.X / div, Y = c1.Y / div, Z = c1.Z / div };
        }

        /// <summary>
        /// Multiplies a <see cref="Cartesian" /> structure.
        /// </summary>
        /// <param name="c1">A <see cref="Cartesian" /> structure.</param>
        /// <param name="mul">A scalar.</param>
        /// <returns>A new <see cref="Cartesian" /> structure based on the multiplication c1 * mul.</returns>
        public static Cartesian operator *(Cartesian c1, double mul) {
            return new Cartesian() { X = c1.X * mul, Y = c1.Y * mul, Z = c1.Z * mul };
        }

        /// <summary>
        /// Multiplies two <see cref="Cartesian" /> structures.
        /// </summary>
        /// <param name="c1"></param>
        /// <param name="c2">A <see cref="Cartesian" /> structure.</param>
        /// <returns>A new <see cref="Cartesian" /> structure based on the multiplication c1 * c2.</returns>
        public static double operator *(Cartesian c1, Cartesian c2) {
            // The result is the scalar dot product rather than a coordinate. For example, (1, 2,
            // 3) * (4, 5, 6) gives 4 + 10 + 18 = 32.
            return c1.X * c2.X + c1.Y * c2.Y + c1.Z * c2.Z;
        }

        /// <summary>
        /// Indicates whether two <see cref="Cartesian" /> coordinates are equal.
        /// </summary>
        /// <param name="c1">A <see cref="Cartesian" /> coordinate.</param>
        /// <param name="c2">A <see cref="Cartesian" /> coordinate.</param>
        /// <returns>True if the coordinates are considered equal, otherwise false.</returns>
        public static bool operator ==(Cartesian c1, Cartesian c2) {
            // Components are compared exactly, with no tolerance. Values that differ only by
            // rounding count as unequal, and any NaN component makes the points unequal.
            if (c1.X == c2.X && c1.Y == c2.Y && c1.Z == c2.Z)
                return true;
            return false;
        }

        /// <summary>
        /// Indicates whether two <see cref="Cartesian" /> coordinates are not equal.
        /// </summary>
        /// <param name="c1">A <see cref="Cartesian" /> coordinate.</param>
        /// <param name="c2">A <see cref="Cartesian" /> coordinate.</param>
        /// <returns>True if the coordinates are not considered equal, otherwise false.</returns>
        public static bool operator !=(Cartesian c1, Cartesian c2) {
            // Kept as the exact negation of ==, including the NaN case.
            if ((c1.X != c2.X || c1.Y != c2.Y) || c1.Z != c2.Z)
                return true;
            return false;
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="Cartesian" /> coordinate.
        /// </summary>
        /// <returns>A hash code for a <see cref="Cartesian" /> coordinate.</returns>
        public override int GetHashCode() {
            // Every instance hashes to the same constant, so equal coordinates always share a hash
            // code and all values fall into one bucket of a hash-based collection.
            return 0;
        }

        /// <summary>
        /// Determines whether the specified <see cref="Cartesian" /> is equal to
        /// the current <see cref="Cartesian" />.
        /// </summary>
        /// <param name="obj">The <see cref="Cartesian" /> to compare with
        /// the current <see cref="Cartesian" />.</param>
        /// <returns>True if the coordinates are considered equal, otherwise false.</returns>
        public override bool Equals(object o) {
            // Unboxing null or any object that is not a boxed Cartesian throws, and the catch
            // turns that into false.
            try {
                return (this == (Cartesian)o);
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// Calculates the 3D distance between <see cref="Cartesian" /> coordinates.
        /// </summary>
        /// <param name="cc">A set of <see cref="Cartesian" /> coordinates.</param>
        /// <returns>The 3D distance.</returns>
        public double Distance3D(Cartesian p) {
            double dX, dY, dZ;

            dX = this.X - p.X;
            dY = this.Y - p.Y;
            dZ = this.Z - p.Z;

            // Example: from (0, 0, 0) to (3, 4, 12) this gives sqrt(9 + 16 + 144) = 13.
            return System.Math.Sqrt(dX * dX + dY * dY + dZ * dZ);

        }

        /// <summary>
        /// Calculates the 2D distance between <see cref="Cartesian" /> coordinates.
        /// </summary>
        /// <param name="cc">A set of <see cref="Cartesian" /> coordinates.</param>
        /// <returns>The 2D distance.</returns>
        public double Distance2D(Cartesian p) {
            double dX, dY;

            dX = this.X - p.X;
            dY = this.Y - p.Y;

            // Z is ignored, so the same two points give sqrt(9 + 16) = 5 here.
            return System.Math.Sqrt(dX * dX + dY * dY);

        }

        public bool IsZero {
            get {
                bool returnValue;
                returnValue = false;
                // Exact zero test. -0.0 also passes, since it compares equal to 0.
                if (this.X == 0 && this.Y == 0 && this.Z == 0) {
                    returnValue = true;
                }
                return returnValue;
            }
        }
    }

    /// <summary>
    /// A geodetic coordinate represents a point in Geodetic space.
    /// </summary>
    public struct Geodetic {

        /// <summary>
        /// The latitude coordinate in Geodetic space.
        /// </summary>
        public double Latitude;

        /// <summary>
        /// The longitude coordinate in Geodetic space.
        /// </summary>
        public double Longitude;

        /// <summary>
        /// The height coordinate in Geodetic space.
        /// </summary>
        public double Height;

        /// <summary>
        /// The hemisphere of the latitude coordinate in Geodetic space.
        /// </summary>
        public char LatitudeHemisphere;

        /// <summary>
        /// The hemisphere of the longitude coordinate in Geodetic space.
        /// </summary>
        public char LongitudeHemisphere;

        /// <summary>
        /// Indicates whether two <see cref="Geodetic" /> coordinates are equal.
        /// </summary>
        /// <param name="g1">A <see cref="Geodetic" /> coordinate.</param>
        /// <param name="g2">A <see cref="Geodetic" /> coordinate.</param>
        /// <returns>True if the coordinates are considered equal, otherwise false.</returns>
        public static bool operator ==(Geodetic g1, Geodetic g2) {
            // Equality goes through ToRadians so that the hemisphere letters are applied: 10 with
            // 'S' equals -10 with 'N'. Height is compared as stored, and all comparisons are
            // exact.
            double[] rad1 = g1.ToRadians();
            double[] rad2 = g2.ToRadians();

            if (rad1[0] == rad2[0] && rad1[1] == rad2[1] && rad1[2] == rad2[2]) return true;
            return false;
        }

        /// <summary>
        /// Indicates whether two <see cref="Geodetic" /> coordinates are not equal.
        /// </summary>
        /// <param name="g1">A <see cref="Geodetic" /> coordinate.</param>
        /// <param name="g2">A <see cref="Geodetic" /> coordinate.</param>
        /// <returns>True if the coordinates are not considered equal, otherwise false.</returns>
        public static bool operator !=(Geodetic g1, Geodetic g2) {
            double[] rad1 = g1.ToRadians();
            double[] rad2 = g2.ToRadians();

            if (rad1[0] != rad2[0] || rad1[1] != rad2[1] || rad1[2] != rad2[2]) return true;
            return false;
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="Geodetic" /> coordinate.
        /// </summary>
        /// <returns>A hash code for a <see cref="Geodetic" /> coordinate.</returns>
        public override int GetHashCode() {
            // Every instance hashes to the same constant, so coordinates that compare equal
            // through their hemispheres still share a hash code.
            return 0;
        }

        /// <summary>
        /// Determines whether the specified <see cref="Geodetic" /> is equal to
        /// the current <see cref="Cartesian" />.
        /// </summary>
        /// <param name="obj">The <see cref="Geodetic" /> to compare with
        /// the current <see cref="Geodetic" />.</param>
        /// <returns>True if the coordinates are considered equal, otherwise false.</returns>
        public override bool Equals(object o) {
            // Unboxing null or any object that is not a boxed Geodetic throws, and the catch turns
            // that into false.
            try {
                return (this == (Geodetic)o);
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// Sets (a new) <see cref="Geodetic" /> values in radians.
        /// </summary>
        /// <param name="position">An array of values in the order latitude, longitude and height,
        /// where the units are in radians.</param>
        public void FromRadians(double[] position) {
            // Latitude and Longitude are stored as non-negative magnitudes, with the sign carried
            // by the hemisphere letter. An exact 0 takes the else branch and is stored as 0 with
            // 'S' or 'W'.
            if (position[0] > 0) {
                this.Latitude = position[0] * 180.0 / System.Math.PI;
                this.LatitudeHemisphere = 'N';
            }
            else {
                this.Latitude = -position[0] * 180.0 / System.Math.PI;
                this.LatitudeHemisphere = 'S';
            }
            if (position[1] > 0) {
                this.Longitude = position[1] * 180.0 / System.Math.PI;
                this.LongitudeHemisphere = 'E';
            }
            else {
                this.Longitude = -position[1] * 180.0 / System.Math.PI;
                this.LongitudeHemisphere = 'W';
            }
            // Height is copied without unit conversion. A two-entry array gives a height of 0,
            // while a shorter one throws IndexOutOfRangeException.
            this.Height = (position.Length < 3) ? 0 : position[2];

        }

        /// <summary>
        /// Sets (a new) <see cref="Geodetic" /> values in radians.
        /// </summary>
        /// <param name="latitude">The latitude in radians.</param>
        /// <param name="longitude">The longitude in radians.</param>
        /// <param name="altitude">The altitude in radians.</param>
        public void FromRadians(double latitude, double longitude, double altitude) {
            double[] position = new double[] { latitude, longitude, altitude };

            this.FromRadians(position);
        }

        /// <summary>
        /// Sets (a new) <see cref="Geodetic" /> values in degrees.
        /// </summary>
        /// <param name="position">An array of values in the order latitude, longitude and height,
        /// where the units are in degrees.</param>
        public void FromDegrees(double[] position) {
            // Needs at least three entries, unlike the radian overload, which accepts two.
            this.FromDegrees(position[0], position[1], position[2]);
        }

        /// <summary>
        /// Sets (a new) <see cref="Geodetic" /> values in degrees.
        /// </summary>
        /// <param name="latitude">The latitude in degrees.</param>
        /// <param name="longitude">The longitude in degrees.</param>
        /// <param name="altitude">The altitude in degrees.</param>
        public void FromDegrees(double latitude, double longitude, double altitude) {
            // Only latitude and longitude are converted; height passes through as given. Example:
            // (-33.9, 151.2, 20) is stored as 33.9 'S', 151.2 'E', height 20, up to rounding from
            // the trip through radians.
            double[] position = new double[] {   latitude * System.Math.PI / 180.0, longitude * System.Math.PI / 180.0,
                                                    altitude};

            this.FromRadians(position);
        }

        /// <summary>
        /// Gets a <see cref="Geodetic" /> coordinate in radians.
        /// </summary>
        /// <returns>An array of latitude, longitude and height values in radians.</returns>
        public double[] ToRadians() {
            double[] local = new double[3];
            local[0] = this.Latitude * System.Math.PI / 180.0;
            local[1] = this.Longitude * System.Math.PI / 180.0;
            local[2] = this.Height;

            // Any letter other than 'S' or 'W', including the '\0' of a default struct, leaves the
            // value positive, meaning north or east.
            if (this.LatitudeHemisphere == 'S')
                local[0] = -local[0];
            if (this.LongitudeHemisphere == 'W')
                local[1] = -local[1];

            return local;
        }

        /// <summary>
        /// Gets a <see cref="Geodetic" /> coordinate in degrees.
        /// </summary>
        /// <returns>An array of latitude, longitude and height values in degrees.</returns>
        public double[] ToDegrees() {
            double[] local = new double[3];
            local[0] = this.Latitude;
            local[1] = this.Longitude;
            local[2] = this.Height;

            // Same sign rule as ToRadians, without the unit conversion.
            if (this.LatitudeHemisphere == 'S')
                local[0] = -local[0];
            if (this.LongitudeHemisphere == 'W')
                local[1] = -local[1];

            return local;
        }

        public bool IsValid {
            get {
                // NaN would pass the range tests below because every comparison with NaN is false,
                // so it is rejected here first.
                if (double.IsNaN(this.Latitude) || double.IsNaN(this.Longitude))
                    return false;
                // A position of exactly 0, 0 counts as no position.
                if (this.Latitude == 0 && this.Longitude == 0)
                    return false;
                // The ranges apply to the stored magnitudes, so a negative value assigned directly
                // to a field fails here.
                if (this.Latitude > 90 || this.Latitude < 0) return false;
                if (this.Longitude > 180 || this.Longitude < 0) return false;
                if (this.Height <= -20000000000) return false;

                return true;
            }
        }
    }
}
