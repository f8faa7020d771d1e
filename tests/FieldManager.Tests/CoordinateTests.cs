/*
 * Tests the coordinate library. They cover projection of reference points into each system,
 * geocentric round trips, the tangent plane and its update event, and the geometry helpers of
 * CrsDefs, LineTranslocator and PositionBasedSpeed. Inputs are built in degrees through
 * Geodetic.FromDegrees, and results are compared within a tolerance that each case sets.
 */
using System;
using System.Linq;
using Mivatix.Common;
using Mivatix.Crs;
using Xunit;

namespace FieldManager.Tests
{
    public class CoordinateConverterTests
    {
        private static Geodetic At(double lat, double lon, double height = 0)
        {
            Geodetic g = new Geodetic();
            g.FromDegrees(lat, lon, height);
            return g;
        }

        /// <summary>
        /// A new converter for every call, so no tangent plane or other state carries over between
        /// cases.
        /// </summary>
        private static Cartesian Convert(CoordinateType target, Geodetic position)
        {
            return new CoordinateConverter(target).Convert(position);
        }

        // Reference values: the systems' own origins where they are defined there, else the
        // EPSG definition of the system as PROJ (proj4js) projects the same WGS84 point.
        [Theory]
        [InlineData(CoordinateType.NL_RD, 52.15517, 5.38721, 155000.0, 463000.0, 0.5)]        // Amersfoort, RD origin
        [InlineData(CoordinateType.BE_LM72, 50.8467, 4.3597, 149362.489, 170699.594, 0.5)]   // Brussels, EPSG:31370
        [InlineData(CoordinateType.DE_GK, 50.0, 8.0, 3428379.327, 5540885.812, 2.0)]         // EPSG:31467, zone 3
        [InlineData(CoordinateType.DE_GK, 53.55, 10.0, 3566351.014, 5935856.742, 4.0)]      // Hamburg, EPSG:31467, zone 3
        [InlineData(CoordinateType.UTM, 48.85826, 2.2945, 448251.857, 5411939.347, 0.1)]     // Eiffel tower, zone 31
        [InlineData(CoordinateType.UTM, 52.0, 7.0, 362705.634, 5762926.813, 0.1)]            // zone 32
        [InlineData(CoordinateType.UTM, -33.8568, 151.2153, 334900.570, 6252288.753, 0.1)]   // Sydney, zone 56 south
        [InlineData(CoordinateType.WGS84, 52.0, 5.0, 3919992.887, 342954.939, 0.01)]         // geocentric, EPSG:4978
        [InlineData(CoordinateType.WGS84, 40.4168, -3.7038, 4852680.896, -314131.986, 0.01)] // Madrid, west of Greenwich
        [InlineData(CoordinateType.ECEF, 52.0, 5.0, 3919992.887, 342954.939, 0.01)]
        public void ProjectsAReferencePoint(CoordinateType target, double lat, double lon, double x, double y, double tolerance)
        {
            // Only the geocentric targets get height 10, and their expected X and Y include it: at
            // 52° N, 10 in height moves X by about 6, far beyond the 0.01 tolerance. Projected
            // rows use height 0.
            Cartesian c = Convert(target, At(lat, lon, target == CoordinateType.WGS84 || target == CoordinateType.ECEF ? 10 : 0));

            // Each row brings its own tolerance, from 0.01 for the geocentric rows up to 4 for
            // Hamburg.
            Assert.InRange(c.X, x - tolerance, x + tolerance);
            Assert.InRange(c.Y, y - tolerance, y + tolerance);
        }

        [Fact]
        public void GaussKruegerTakesTheZoneOfEachPosition()
        {
            // One converter handles both positions, and the zone follows each position. The
            // leading digit of X shows this: 3 at 8° E and 4 at 11.58° E.
            CoordinateConverter gk = new CoordinateConverter(CoordinateType.DE_GK);
            Assert.InRange(gk.Convert(At(50.0, 8.0)).X, 3428377.3, 3428381.3);
            Cartesian munich = gk.Convert(At(48.14, 11.58));   // EPSG:31468, zone 4
            Assert.InRange(munich.X, 4468848.0, 4468852.0);
            Assert.InRange(munich.Y, 5333635.5, 5333639.5);
        }

        [Fact]
        public void GermanLambertIsTheBelgianProjectionWithoutFalseOriginTurnedByItsCorrection()
        {
            Geodetic brussels = At(50.8467, 4.3597);
            Cartesian be = Convert(CoordinateType.BE_LM72, brussels);
            Cartesian de = Convert(CoordinateType.DE_LM72, brussels);
            // Subtracts 150000.013 and 5400088.438 from the Belgian result so both results are
            // measured from the same point.
            Cartesian fromOrigin = new Cartesian(be.X - 150000.013, be.Y - 5400088.438);

            // The two lengths must agree to three decimals. The bearings atan2(X, −Y) must differ
            // by a fixed 0.00014204 radians, to eight decimals.
            Assert.Equal(Math.Sqrt(fromOrigin * fromOrigin), Math.Sqrt(de * de), 3);
            Assert.Equal(0.00014204, Math.Atan2(fromOrigin.X, -fromOrigin.Y) - Math.Atan2(de.X, -de.Y), 8);
        }

        [Theory]
        [InlineData(40.4168, -3.7038, 650.0, 4853167.141, -314163.462, 4113751.708)]   // Madrid, west of Greenwich
        [InlineData(48.2658, 16.4522, 542.2, 4079892.100, 1204817.640, 4737006.130)]   // east of Greenwich
        [InlineData(51.4779, 0.0, 45.0, 3980600.534, 0.0, 4966866.658)]                 // on the Greenwich meridian
        public void EcefThereAndBack(double lat, double lon, double height, double x, double y, double z)
        {
            CoordinateConverter ecef = new CoordinateConverter(CoordinateType.ECEF);

            // Forward results must lie within 1 of the reference on each axis.
            Cartesian c = ecef.Convert(At(lat, lon, height));
            Assert.InRange(c.X, x - 1, x + 1);
            Assert.InRange(c.Y, y - 1, y + 1);
            Assert.InRange(c.Z, z - 1, z + 1);

            // Converting the Cartesian back gives degrees as latitude, longitude and height.
            // Latitude and longitude must match to six decimals and the height to two.
            double[] back = ecef.Convert(c).ToDegrees();
            Assert.Equal(lat, back[0], 6);
            Assert.Equal(lon, back[1], 6);
            Assert.Equal(height, back[2], 2);
        }

        [Fact]
        public void TangentPlaneRoundTripAndUpdate()
        {
            CoordinateConverter plane = new CoordinateConverter(CoordinateType.Tangent);
            Geodetic reference = At(52.0, 5.0, 0);
            // The reference sits at height 0 and becomes the plane's origin.
            Assert.True(plane.SetTangentPlane(reference));

            // a point 0.001 degree north and east: about 111 m north, 69 m east
            Cartesian local = plane.Convert(At(52.001, 5.001, 3));
            // 0.001° of latitude is about 111.2 north, and 0.001° of longitude is 111.3 × cos 52°
            // ≈ 68.6 east, hence these ranges. Z keeps the height of 3.
            Assert.InRange(local.Y, 110.5, 111.8);
            Assert.InRange(local.X, 68.0, 69.2);
            Assert.Equal(3, local.Z, 6);

            // The inverse must reproduce the degrees to nine decimals.
            double[] back = plane.InverseTangentPlane(local).ToDegrees();
            Assert.Equal(52.001, back[0], 9);
            Assert.Equal(5.001, back[1], 9);

            TangentPlaneEventArgs update = null;
            plane.TangentPlaneUpdate += (s, e) => update = e;
            // Moving the origin to that point raises the event with a translation equal to the
            // point's old local X and Y. Afterwards the same position converts to X 0.
            Assert.True(plane.UpdateTangentPlane(At(52.001, 5.001)));
            Assert.Equal(local.X, update.translation.X, 6);
            Assert.Equal(local.Y, update.translation.Y, 6);
            Assert.Equal(0, plane.Convert(At(52.001, 5.001)).X, 6);

            // A default Geodetic is refused with false.
            Assert.False(plane.UpdateTangentPlane(new Geodetic()));

            // a converter to another system reports the move in its tangent plane too
            CoordinateConverter utm = new CoordinateConverter(CoordinateType.UTM);
            // A UTM converter given the same reference plane reports the same northward
            // translation.
            utm.SetTangentPlane(reference);
            utm.TangentPlaneUpdate += (s, e) => update = e;
            Assert.True(utm.UpdateTangentPlane(At(52.001, 5.001)));
            Assert.Equal(local.Y, update.translation.Y, 6);
        }
    }

    public class CrsDefsTests
    {
        [Fact]
        public void SignedAreaOfASquareFollowsItsWinding()
        {
            // The corners run counterclockwise, so the area is +100; reversed, the sign flips to
            // −100.
            Cartesian[] square =
            {
                new Cartesian(0, 0), new Cartesian(10, 0), new Cartesian(10, 10), new Cartesian(0, 10), new Cartesian(0, 0)
            };
            Assert.Equal(100, CrsDefs.SignedPolygonArea(square), 9);
            Assert.Equal(-100, CrsDefs.SignedPolygonArea(square.Reverse().ToArray()), 9);
        }

        [Fact]
        public void DouglasPeuckerDropsOnlyTheRedundantPoint()
        {
            Cartesian[] line =
            {
                new Cartesian(0, 0), new Cartesian(50, 0.01), new Cartesian(100, 0), new Cartesian(100, 100)
            };
            // (50, 0.01) lies 0.01 from the chord (0,0)–(100,0), under the 0.1 tolerance, so it is
            // dropped. (100,100) lies far from any chord and stays.
            Cartesian[] reduced = CrsDefs.DouglasPeuckerReduction(line, 0.1);

            Assert.Equal(new[] { line[0], line[2], line[3] }, reduced);
        }

        [Fact]
        public void DouglasPeuckerKeepsEveryCornerOfAClosedRing()
        {
            // The ring's first and last points coincide, so the chord between its ends has no
            // length. The test still expects all five points back, for geodetic and for Cartesian
            // input.
            double[][] corners = { new[] { 52, 5.0 }, new[] { 52, 5.003 }, new[] { 52.002, 5.003 }, new[] { 52.002, 5.0 }, new[] { 52, 5.0 } };
            Geodetic[] ring = corners.Select(c => { Geodetic g = new Geodetic(); g.FromDegrees(c[0], c[1], 0); return g; }).ToArray();
            Assert.Equal(ring, CrsDefs.DouglasPeuckerReduction(ring, 1e-6));

            // The Cartesian copy puts longitude × 1000 in X and latitude × 1000 in Y.
            Cartesian[] square = corners.Select(c => new Cartesian(c[1] * 1000, c[0] * 1000)).ToArray();
            Assert.Equal(square, CrsDefs.DouglasPeuckerReduction(square, 1e-6));
        }

        [Fact]
        public void DistanceAndHeading()
        {
            Cartesian a = new Cartesian(0, 0);
            Assert.Equal(5, CrsDefs.Distance2D(a, new Cartesian(3, 4)), 9);
            // The expected values are radians measured clockwise from +Y: east is π/2 and west is
            // 3π/2.
            Assert.Equal(Math.PI / 2, CrsDefs.LineHeading(a, new Cartesian(10, 0)), 9);   // east
            Assert.Equal(Math.PI * 1.5, CrsDefs.LineHeading(a, new Cartesian(-10, 0)), 9); // west

            Geodetic p1 = new Geodetic(), p2 = new Geodetic();
            p1.FromDegrees(52, 5, 0);
            p2.FromDegrees(53, 5, 0);
            Assert.Equal(111195, CrsDefs.Distance2D(p1, p2), 0);  // one degree of latitude on a 6371 km sphere

            // near an inner corner the nearer of the two legs counts
            Cartesian[] corner = { new Cartesian(0, 0), new Cartesian(10, 0), new Cartesian(10, 10) };
            // (9, 0.5) lies 0.5 from the first leg and 1 from the second. The nearer leg counts,
            // and the signed form expects a point left of travel to be negative.
            Assert.Equal(0.5, CrsDefs.DistanceToPolyline(new Cartesian(9, 0.5), corner), 9);
            Assert.Equal(-0.5, CrsDefs.SignedDistanceToPolyline(corner, new Cartesian(9, 0.5)), 9);
        }

        [Fact]
        public void TranslateLineAndExpandContourThroughACollinearPoint()
        {
            // Offset 5 moves the eastward line to y = −5, the right-hand side of travel, and keeps
            // the middle point.
            Cartesian[] line = { new Cartesian(0, 0), new Cartesian(50, 0), new Cartesian(100, 0) };
            Assert.Equal(new[] { 0.0, -5, 50, -5, 100, -5 }, CrsDefs.TranslateLine(line, 5).SelectMany(p => new[] { p.X, p.Y }));

            Cartesian[] square = { new Cartesian(0, 0), new Cartesian(5, 0), new Cartesian(10, 0), new Cartesian(10, 10), new Cartesian(0, 10) };
            // The counterclockwise contour grows outward by 1. The collinear (5,0) becomes (5,−1)
            // instead of vanishing, and each corner moves diagonally out, such as (0,0) to
            // (−1,−1).
            Assert.Equal(new[] { -1.0, -1, 5, -1, 11, -1, 11, 11, -1, 11 }, CrsDefs.ExpandContour(square, 1).SelectMany(p => new[] { p.X, p.Y }));
        }
    }

    public class LineTranslocatorTests
    {
        private static double DistanceTo(Cartesian[] line, Cartesian p)
        {
            return CrsDefs.DistanceToPolyline(p, line);
        }

        [Fact]
        public void SegmentMovesSidewaysByTheOffset()
        {
            Cartesian[] segment = { new Cartesian(0, 0), new Cartesian(100, 0) };
            // A positive offset is expected to move the segment 5 to one side, keep it parallel
            // and keep its length of 100.
            Cartesian[] moved = LineTranslocator.Translocate(segment, 5);

            Assert.Equal(2, moved.Length);
            Assert.All(moved, p => Assert.Equal(5, Math.Abs(p.Y), 6));
            Assert.Equal(moved[0].Y, moved[1].Y, 6);
            Assert.Equal(100, CrsDefs.Distance2D(moved[0], moved[1]), 6);
        }

        [Fact]
        public void PolylineKeepsTheOffsetAlongEveryLeg()
        {
            Cartesian[] bend = { new Cartesian(0, 0), new Cartesian(100, 0), new Cartesian(100, 100) };
            // The second leg runs north, so its copy 30 to the right runs along x = 130, and its
            // end (100,100) becomes (130,100).
            Cartesian[] moved = LineTranslocator.Translocate(bend, 30);

            Assert.True(moved.Length >= 3);
            // the outer corner is rounded by a Bezier curve that stays just outside the true arc
            Assert.All(moved, p => Assert.InRange(DistanceTo(bend, p), 29.999, 31.5));
            Assert.Contains(moved, p => Math.Abs(p.X - 130) < 1e-3 && Math.Abs(p.Y - 100) < 1e-3);
        }

        [Fact]
        public void ClockwisePolygonShrinksInwardByTheOffset()
        {
            // The square runs up, right and down, which is clockwise, so the right-hand side is
            // inside. Moving each side of 100 in by 10 leaves 80 × 80 = 6400, a closed ring lying
            // within the original.
            Cartesian[] square =
            {
                new Cartesian(0, 0), new Cartesian(0, 100), new Cartesian(100, 100), new Cartesian(100, 0), new Cartesian(0, 0)
            };
            Cartesian[] inner = LineTranslocator.Translocate(square, 10);

            Assert.Equal(inner[0], inner[inner.Length - 1]);
            Assert.Equal(6400, Math.Abs(CrsDefs.SignedPolygonArea(inner)), 3);
            Assert.All(inner, p => Assert.True(CrsDefs.InPolygon(square, p)));
        }

        [Fact]
        public void RefusesWhatItCannotTranslocate()
        {
            // Null input, a single point and a self-crossing bow tie must all throw
            // ArgumentException; in the bow tie, (0,0)→(10,10) crosses (10,0)→(0,10).
            Assert.Throws<ArgumentException>(() => LineTranslocator.Translocate(null, 1));
            Assert.Throws<ArgumentException>(() => LineTranslocator.Translocate(new[] { new Cartesian(1, 1) }, 1));
            Cartesian[] bowTie =
            {
                new Cartesian(0, 0), new Cartesian(10, 10), new Cartesian(10, 0), new Cartesian(0, 10)
            };
            Assert.Throws<ArgumentException>(() => LineTranslocator.Translocate(bowTie, 1));
        }
    }

    public class PositionBasedSpeedTests
    {
        [Fact]
        public void ReportsTheSpeedOfPositionsSampledEvery100ms()
        {
            PositionBasedSpeed speed = new PositionBasedSpeed();
            // The speed is 0 before any sample.
            Assert.Equal(0, speed.Value);

            // 5 m/s to the north east: 0.3 m east and 0.4 m north every 100 ms
            for (int i = 0; i <= 30; i++)
                speed.Add(new Cartesian(0.3 * i, 0.4 * i), 1000 + 100 * i);

            // Each step moves √(0.09 + 0.16) = 0.5 in 100 ms, which is 5 per second. The 31
            // samples span 3000 in the time argument.
            Assert.Equal(5.0f, speed.Value, 3);
        }
    }
}
