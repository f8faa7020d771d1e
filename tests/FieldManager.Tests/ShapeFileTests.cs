/*
 * Saves points, measured and 3D points, polylines and polygons with ShapeFile into a per-test temp
 * folder. Each test checks the .shp and .shx byte layout through AssertFileSet and reloads the
 * file to compare shapes and header ranges. Other tests cover a single PolygonZ record, a
 * truncated file and a point count too large for its record. The same file also tests polygon
 * winding and self-intersection, and the layout and round trip of a dBase table.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Mivatix.Shp;
using Xunit;

namespace FieldManager.Tests
{
    public class ShapeFileTests : TempFolder
    {
        /// <summary>
        /// Reads four bytes as a big-endian int; for example, bytes 00 00 27 0A give 39 × 256 + 10
        /// = 9994.
        /// </summary>
        private static int BigEndianAt(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        /// <summary>
        /// Checks the main file and its index: file codes, lengths, and for each index record
        /// that it points at the shape record with the next record number.
        /// </summary>
        private void AssertFileSet(string name, ShapeType type, int records)
        {
            byte[] shp = System.IO.File.ReadAllBytes(File(name + ".shp"));
            byte[] shx = System.IO.File.ReadAllBytes(File(name + ".shx"));
            foreach (byte[] file in new[] { shp, shx })
            {
                // File code 9994 is big-endian at byte 0. The length at byte 24 counts 16-bit
                // words, so doubling it gives the byte length.
                Assert.Equal(9994, BigEndianAt(file, 0));
                Assert.Equal(file.Length, 2 * BigEndianAt(file, 24));
                // Version 1000 and the shape type are little-endian, unlike the fields before
                // them.
                Assert.Equal(1000, BitConverter.ToInt32(file, 28));
                Assert.Equal((int)type, BitConverter.ToInt32(file, 32));
            }
            // The index is a 100-byte header plus 8 bytes per record.
            Assert.Equal(100 + 8 * records, shx.Length);
            for (int i = 0; i < records; i++)
            {
                // Each index entry holds a big-endian offset in words and a content length; for
                // example, a first record at 50 words starts at byte 100.
                int offset = 2 * BigEndianAt(shx, 100 + 8 * i);
                int length = BigEndianAt(shx, 104 + 8 * i);
                // A record starts with its 1-based number and content length, both big-endian,
                // followed by the shape type as the first content field.
                Assert.Equal(i + 1, BigEndianAt(shp, offset));
                Assert.Equal(length, BigEndianAt(shp, offset + 4));
                Assert.Equal((int)type, BitConverter.ToInt32(shp, offset + 8));
            }
        }

        private ShapeFile Reload(string name)
        {
            ShapeFile loaded = new ShapeFile();
            loaded.Load(File(name + ".shp"));
            return loaded;
        }

        [Fact]
        public void PointsRoundTrip()
        {
            ShapeFile shp = new ShapeFile();
            shp.Points.Add(new Point(5.1, 52.1));
            shp.Points.Add(new Point(4.9, 52.3));
            shp.SavePointFile(Path, "points");

            AssertFileSet("points", ShapeType.Point, 2);
            ShapeFile loaded = Reload("points");
            Assert.Equal(shp.Points, loaded.Points);
            // Header order is Xmin, Ymin, Xmax, Ymax; here 4.9 and 52.3 come from the second
            // point, and 52.1 and 5.1 from the first.
            Assert.Equal(new[] { 4.9, 52.1, 5.1, 52.3 },
                new[] { loaded.FileHeader.Xmin, loaded.FileHeader.Ymin, loaded.FileHeader.Xmax, loaded.FileHeader.Ymax });
        }

        [Fact]
        public void PointMsAndPointZsRoundTripWithTheirRanges()
        {
            ShapeFile shp = new ShapeFile();
            shp.PointMs.Add(new PointM(5.1, 52.1, 10.5));
            shp.PointMs.Add(new PointM(5.2, 52.0, -1.25));
            shp.PointMs.Add(new PointM(5.0, 52.2, 3));
            // Saving into the sub folder puts the files at sub/pm, where AssertFileSet looks for
            // them.
            shp.SavePointMFile(File("sub"), "pm");
            shp.PointZs.Add(new PointZ(1, 2, 3, 4));
            shp.PointZs.Add(new PointZ(-1, -2, -3, -4));
            shp.SavePointZFile(Path, "pz");

            AssertFileSet("sub/pm", ShapeType.PointM, 3);
            AssertFileSet("pz", ShapeType.PointZ, 2);

            ShapeFile pm = Reload("sub/pm");
            Assert.Equal(shp.PointMs, pm.PointMs);
            // The M range spans the three measures: −1.25 is the lowest and 10.5 the highest.
            Assert.Equal(-1.25, pm.FileHeader.Mmin);
            Assert.Equal(10.5, pm.FileHeader.Mmax);

            ShapeFile pz = Reload("pz");
            Assert.Equal(shp.PointZs, pz.PointZs);
            // The header order Zmin, Zmax, Mmin, Mmax gives −3, 3, −4, 4 from the third and fourth
            // arguments of the two points.
            Assert.Equal(new[] { -3.0, 3.0, -4.0, 4.0 },
                new[] { pz.FileHeader.Zmin, pz.FileHeader.Zmax, pz.FileHeader.Mmin, pz.FileHeader.Mmax });
        }


        private static Polyline Line(params double[] xy)
        {
            // The point count is xy.Length / 2, so an odd trailing value is dropped. Box is set as
            // Xmin, Ymin, Xmax, Ymax of the points.
            Polyline line = new Polyline(1, xy.Length / 2);
            for (int i = 0; i < line.NumPoints; i++)
                line.Points[i] = new Point(xy[2 * i], xy[2 * i + 1]);
            line.Box = new[] { line.Points.Min(p => p.X), line.Points.Min(p => p.Y), line.Points.Max(p => p.X), line.Points.Max(p => p.Y) };
            return line;
        }

        [Fact]
        public void PolylinesAndPolygonsRoundTrip()
        {
            ShapeFile shp = new ShapeFile();
            shp.Polylines.Add(Line(0, 0, 10, 0));
            shp.Polylines.Add(Line(-5, 2, 0, 7, 3, 1));
            shp.SavePolylineFile(Path, "lines");

            // A closed ring: the first and last points are equal.
            Polyline ring = Line(0, 0, 0, 10, 10, 10, 10, 0, 0, 0);
            Polygon polygon = new Polygon(1, ring.NumPoints) { Points = ring.Points, Box = ring.Box };
            shp.Polygons.Add(polygon);
            shp.SavePolygonFile(Path, "area");

            AssertFileSet("lines", ShapeType.Polyline, 2);
            AssertFileSet("area", ShapeType.Polygon, 1);

            ShapeFile lines = Reload("lines");
            Assert.Equal(2, lines.Polylines.Count);
            Assert.Equal(shp.Polylines[1].Points, lines.Polylines[1].Points);
            // The box over both lines runs from x −5 to 10 and from y 0 to 7.
            Assert.Equal(new[] { -5.0, 0.0, 10.0, 7.0 },
                new[] { lines.FileHeader.Xmin, lines.FileHeader.Ymin, lines.FileHeader.Xmax, lines.FileHeader.Ymax });

            Polygon area = Reload("area").Polygons.Single();
            Assert.Equal(ring.Points, area.Points);
            Assert.Equal(new[] { 0 }, area.Parts);
        }

        [Fact]
        public void PolygonZRecordRoundTripsWithItsHeights()
        {
            PolygonZ ring = new PolygonZ()
            {
                Box = new[] { 0.0, 0, 10, 10 }, NumParts = 1, NumPoints = 4, Parts = new[] { 0 },
                Points = new[] { new PointZ(0, 0, 1, 0), new PointZ(0, 10, 2, 0), new PointZ(10, 10, 3, 0), new PointZ(0, 0, 1, 0) }
            };
            byte[] record = ring.Write();

            Assert.Equal((int)ShapeType.PolygonZ, BitConverter.ToInt32(record, 0));
            // the X/Y points, then the Z range and the Z values
            Assert.Equal(new[] { 1.0, 3.0, 2.0 }, new[] { 112, 120, 136 }.Select(i => BitConverter.ToDouble(record, i)));
            PolygonZ read = new PolygonZ();
            read.Read(record);
            Assert.Equal(ring.Points, read.Points);
            // The ring goes up, then right, then back to the start, which is clockwise with Y up,
            // as in WindingOfARing.
            Assert.True(read.IsClockwise);
        }

        [Fact]
        public void TruncatedFileKeepsTheWholeRecordsBeforeTheCut()
        {
            ShapeFile shp = new ShapeFile();
            for (int i = 0; i < 3; i++)
                shp.PointMs.Add(new PointM(i, i, i));
            shp.SavePointMFile(Path, "cut");

            byte[] whole = System.IO.File.ReadAllBytes(File("cut.shp"));
            // Each PointM record takes 8 header bytes plus 28 content bytes, so cutting 10 bytes
            // breaks only the third record.
            System.IO.File.WriteAllBytes(File("cut.shp"), whole.Take(whole.Length - 10).ToArray());

            Assert.Equal(shp.PointMs.Take(2), Reload("cut").PointMs);
        }

        [Fact]
        public void PolygonWithMorePointsThanItsRecordHoldsIsRefused()
        {
            // Byte 40 of the content is NumPoints, after 4 type bytes, 32 box bytes and 4
            // part-count bytes. Setting it to 1000 claims far more points than the record holds.
            byte[] record = new Polygon(1, 2) { Points = new Point[2] }.Write();
            Array.Copy(BitConverter.GetBytes(1000), 0, record, 40, 4);

            Assert.Throws<ArgumentException>(() => new Polygon().Read(record));

            // in a file, the load fails and leaves the file free
            ShapeFile shp = new ShapeFile();
            shp.Polygons.Add(new Polygon(1, 2));
            shp.SavePolygonFile(Path, "bad");
            byte[] file = System.IO.File.ReadAllBytes(File("bad.shp"));
            // In the file, the same field sits after the 100-byte file header and the 8-byte
            // record header.
            Array.Copy(BitConverter.GetBytes(1000), 0, file, 100 + 8 + 40, 4);
            System.IO.File.WriteAllBytes(File("bad.shp"), file);
            Assert.Throws<ArgumentException>(() => Reload("bad"));
            // Opening with FileShare.None succeeds only if the failed load released its handle on
            // the file.
            System.IO.File.Open(File("bad.shp"), FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }
    }

    public class PolygonTests
    {
        private static Polygon Ring(params double[] xy)
        {
            Polygon polygon = new Polygon(1, xy.Length / 2);
            for (int i = 0; i < polygon.NumPoints; i++)
                polygon.Points[i] = new Point(xy[2 * i], xy[2 * i + 1]);
            return polygon;
        }

        [Fact]
        public void WindingOfARing()
        {
            // with the Y axis up, as on a map
            Assert.False(Ring(0, 0, 10, 0, 10, 10, 0, 10, 0, 0).IsClockwise);
            Assert.True(Ring(0, 0, 0, 10, 10, 10, 10, 0, 0, 0).IsClockwise);
            // counter-clockwise, with more concave corners than convex ones
            Assert.False(Ring(0, 0, 10, 0, 10, 10, 9.5, 7, 8, 4, 6, 2, 3, 0.6, 0, 0).IsClockwise);
        }

        [Fact]
        public void SelfIntersectionOfARing()
        {
            Assert.False(Ring(0, 0, 0, 10, 10, 10, 10, 0, 0, 0).IsSelfintersecting);
            // The edges from (0,0) to (10,10) and from (10,0) to (0,10) cross at (5,5).
            Assert.True(Ring(0, 0, 10, 10, 10, 0, 0, 10, 0, 0).IsSelfintersecting);
            // an outer ring and a hole: no edge runs from one ring to the other
            Polygon holed = Ring(0, 0, 0, 10, 10, 10, 10, 0, 0, 0, 6, 5, 5, 6, 4, 5, 5, 4, 6, 5);
            holed.NumParts = 2;
            holed.Parts = new[] { 0, 5 };
            Assert.False(holed.IsSelfintersecting);
        }
    }

    public class DbaseFileTests : TempFolder
    {
        private static DbaseFile.Record Row(params string[] fields)
        {
            DbaseFile.Record record;
            // The leading space is the record's flag byte, and the fields must already be padded
            // to their widths of 4, 8 and 12.
            record.RecordData = Encoding.ASCII.GetBytes(" " + string.Concat(fields));
            return record;
        }

        [Fact]
        public void TableRoundTripsFieldByField()
        {
            DbaseFile db = new DbaseFile();
            db.Fields = new[]
            {
                new DbaseFile.FieldDescriptor("Id", "N", 4, 0),
                new DbaseFile.FieldDescriptor("Rating", "F", 8, 2),
                new DbaseFile.FieldDescriptor("Name", "C", 12, 0)
            };
            db.Records.Add(Row("0001", "00012.50", "North field "));
            db.Records.Add(Row("0002", "-0003.25", "South       "));
            db.Save(Path, "table");

            byte[] file = System.IO.File.ReadAllBytes(File("table.dbf"));
            Assert.Equal(0x03, file[0]);
            Assert.Equal(2, BitConverter.ToInt32(file, 4));
            int headerLength = BitConverter.ToUInt16(file, 8);
            int recordLength = BitConverter.ToUInt16(file, 10);
            // 32 header bytes + 32 per field + one 0x0D terminator give 129.
            Assert.Equal(32 + 3 * 32 + 1, headerLength);
            Assert.Equal(1 + 4 + 8 + 12, recordLength);
            Assert.Equal(0x0D, file[headerLength - 1]);
            // 129 + 2 × 25 + the 0x1A end marker give 180 bytes.
            Assert.Equal(headerLength + 2 * recordLength + 1, file.Length);
            Assert.Equal(0x1A, file[file.Length - 1]);

            DbaseFile loaded = new DbaseFile();
            loaded.Load(File("table.dbf"));
            Assert.Equal(2, loaded.RecordCount);
            Assert.Equal(3, loaded.FieldCount);
            Assert.Equal(new[] { "Id", "Rating", "Name" }, loaded.Fields.Select(f => f.Name));
            Assert.Equal("NFC", new string(loaded.Fields.Select(f => f.Type).ToArray()));
            Assert.Equal(new[] { 4, 8, 12 }, loaded.Fields.Select(f => f.FieldLength));
            Assert.Equal(2, loaded.Fields[1].DecimalCount);
            Assert.Equal(db.Records[1].RecordData, loaded.Records[1].RecordData);
            // Offset 5 skips the flag byte and the 4-byte Id field.
            Assert.Equal("-0003.25", Encoding.ASCII.GetString(loaded.Records[1].RecordData, 5, 8));
        }
    }
}
