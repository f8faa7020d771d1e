/*
 * Builds a job archive on disk for the import tests. It holds JSON descriptors, GeoJSON polygons
 * for the field extent, a flag list and a boundary, and a binary job data file. The public fields
 * pick a variant before WriteFolder or WriteZip is called: no data file, no sessions, no manifest,
 * extra raw bytes, another assigned implement id, or another session stop time. WriteRecords fills
 * the in-memory jdf stream through Record, which frames each body with its length and type, and
 * WriteFolder then copies that stream into a file named after RadFileId. jdf is never cleared, so
 * each WriteFolder call on the same instance appends another full set of records.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Mivatix.Common;
using Mivatix.Crs;
using Raven.Rad;

namespace FieldManager.Tests
{
    /// <summary>
    /// Writes a small Raven "Gardevel" job archive: the JSON files, GeoJSON files of the field extent,
    /// a flag list and a boundary, and a job data file (.jdf) written record by record in the layouts
    /// that the Rad*.Parse methods read.
    /// </summary>
    public class JobArchive
    {
        /// <summary>
        /// Fixed ids keep names predictable: JobId and RadFileId go into job.json, and RadFileId
        /// also names the .jdf file.
        /// </summary>
        public static readonly Guid JobId = new Guid("2f317e56-63f8-49a4-9a4f-418740ca0e32");
        public static readonly Guid RadFileId = new Guid("53155b94-967b-4064-b6ec-5bd339a20cd0");
        public static readonly Guid TractorId = new Guid("11111111-2222-3333-4444-555555555555");
        /// <summary>
        /// The flag list and boundary descriptors point at their polygon files through these ids,
        /// and the files are named {id}.geojson.
        /// </summary>
        public static readonly Guid FlagsBlob = new Guid("aaaaaaaa-0000-0000-0000-000000000001");
        public static readonly Guid BoundaryBlob = new Guid("aaaaaaaa-0000-0000-0000-000000000002");
        /// <summary>
        /// Written into the vehicle reference record; the view tests expect the session to start at
        /// this moment.
        /// </summary>
        public const uint ReferenceTime = 1488371969;   // 2017-03-01 12:39:29 UTC
        public const string ImplementId = "implement-1";

        /// <summary>
        /// Corners of the flag list's operation zone, [lon, lat, alt]; the second point repeats,
        /// which splits the zone into two guidance lines.
        /// </summary>
        public static readonly double[][] Zone =
        {
            new[] { 5.0, 52.0, 10.0 }, new[] { 5.002, 52.0, 10.0 }, new[] { 5.002, 52.0, 10.0 },
            new[] { 5.002, 52.001, 10.0 }, new[] { 5.0, 52.001, 10.0 }
        };

        /// <summary>
        /// The applied path of equipment 0: [lat, lon, height], one second apart.
        /// </summary>
        public static readonly double[][] Path =
        {
            new[] { 52.0002, 5.0002, 11.0 }, new[] { 52.0002, 5.0008, 12.0 }, new[] { 52.0002, 5.0014, 14.0 }
        };

        /// <summary>
        /// When false, job.json gets Guid.Empty as radFileId and no .jdf file is written.
        /// </summary>
        public bool WithDataFile = true;
        /// <summary>
        /// When false, the data file ends after the job-level records and holds no session.
        /// </summary>
        public bool WithSessions = true;
        public bool WithManifest = true;
        /// <summary>
        /// These bytes are copied straight into the data file after the vehicle reference record.
        /// Record adds no length or type framing to them, so the caller supplies any framing.
        /// </summary>
        public byte[] ExtraRecord;
        /// <summary>
        /// Only machineConfig.json uses this field. The equipment setup record always names
        /// ImplementId, so any other value leaves the two ids different.
        /// </summary>
        public string AssignedImplementId = ImplementId;
        /// <summary>
        /// Written in the session summary. The default 3725 s is 1 h 2 min 5 s, and 90125 s is one
        /// day more: 25 h 2 min 5 s, as the view tests show.
        /// </summary>
        public uint SessionStop = 3725;

        /// <summary>
        /// Holds the framed records; WriteFolder copies them out with ToArray.
        /// </summary>
        private readonly MemoryStream jdf = new MemoryStream();

        public string WriteFolder(string folder)
        {
            Directory.CreateDirectory(folder);
            // Grower, farm, field and manifest get fresh random ids each run; only the ids
            // declared above stay fixed.
            File.WriteAllText(System.IO.Path.Combine(folder, "grower.json"), "{\"name\":\"Grower One\",\"id\":\"" + Guid.NewGuid() + "\",\"isDefault\":true}");
            File.WriteAllText(System.IO.Path.Combine(folder, "farm.json"), "{\"name\":\"Home Farm\",\"id\":\"" + Guid.NewGuid() + "\"}");
            File.WriteAllText(System.IO.Path.Combine(folder, "field.json"), "{\"name\":\"North Field\",\"id\":\"" + Guid.NewGuid() + "\",\"created\":\"2017-02-01T10:00:00Z\"}");
            File.WriteAllText(System.IO.Path.Combine(folder, "job.json"),
                "{\"name\":\"Spraying\",\"id\":\"" + JobId + "\",\"radFileId\":\"" + (WithDataFile ? RadFileId : Guid.Empty) + "\"," +
                "\"lastStartEvent\":{\"type\":\"Start\",\"time\":\"2017-03-01T12:39:29Z\"},\"lastStopEvent\":{\"type\":\"Stop\",\"time\":\"2017-03-01T14:15:02Z\"}}");
            // Leaving the manifest out makes the import refuse the archive, as
            // ArchiveWithoutManifestIsRefused checks.
            if (WithManifest)
                File.WriteAllText(System.IO.Path.Combine(folder, "manifest.json"), "{\"id\":\"" + Guid.NewGuid() + "\",\"platform\":\"CR7\",\"version\":\"4.1.0\",\"hw\":\"CR7-HW\"}");
            // The implement is 12 m wide with 2 sections and is linked to the tractor through
            // tractorOrCartId. The offsets shown by the view tests are sums of these values: 1.5 +
            // 2.0 = 3.5 m aft and 0.25 + 0.1 = 0.35 m right.
            File.WriteAllText(System.IO.Path.Combine(folder, "machineConfig.json"),
                "{\"assignedImplements\":[{\"id\":\"" + AssignedImplementId + "\",\"tractorOrCartId\":\"" + TractorId + "\",\"width\":12,\"name\":\"Sprayer 12m\"," +
                "\"sectionCount\":2,\"aftOffsetFromConnectionPoint\":1.5,\"rightOffsetFromConnectionPoint\":0.25}]," +
                "\"tractorInventory\":[{\"id\":\"" + TractorId + "\",\"name\":\"Tractor A\",\"type\":2,\"rearMountToRearAxleDistance\":2.0,\"hitchToRearAxleRightOffset\":0.1}]," +
                "\"cartInventory\":null}");
            // The extent and its simplification are both the Zone ring, whose points are already
            // [lon, lat, alt] as GeoJSON positions expect.
            File.WriteAllText(System.IO.Path.Combine(folder, "fieldExtent.geojson"),
                "{\"type\":\"FeatureCollection\",\"features\":[{\"type\":\"Feature\",\"geometry\":{\"type\":\"Polygon\",\"coordinates\":[" + Ring(Zone) + "]}," +
                "\"properties\":{\"area\":13.5,\"centroid\":[5.001,52.0005,10.0],\"simplification\":[" + Ring(Zone) + "]}}]}");
            // blobId matches the polygon file written next, whose name wraps the id in braces.
            File.WriteAllText(System.IO.Path.Combine(folder, "scout_flags.json"),
                "{\"active\":true,\"blobId\":\"" + FlagsBlob + "\",\"id\":\"" + Guid.NewGuid() + "\",\"name\":\"Flags\",\"type\":\"FlagList\"," + Centroid() + "}");
            File.WriteAllText(System.IO.Path.Combine(folder, "{" + FlagsBlob + "}.geojson"),
                "{\"type\":\"FeatureCollection\",\"features\":[{\"type\":\"Feature\",\"geometry\":{\"type\":\"Polygon\",\"coordinates\":[" + Ring(Zone) + "]},\"properties\":{}}]}");
            File.WriteAllText(System.IO.Path.Combine(folder, "scout_boundary.json"),
                "{\"active\":false,\"blobId\":\"" + BoundaryBlob + "\",\"id\":\"" + Guid.NewGuid() + "\",\"area\":12000,\"type\":\"BoundaryZone\"," + Centroid() + "}");
            File.WriteAllText(System.IO.Path.Combine(folder, "{" + BoundaryBlob + "}.geojson"),
                "{\"type\":\"FeatureCollection\",\"features\":[{\"type\":\"Feature\",\"geometry\":{\"type\":\"Polygon\",\"coordinates\":[" + Ring(Zone) + "]},\"properties\":{}}]}");

            if (WithDataFile)
            {
                // The records are built first, so jdf holds the whole file when it is written out.
                WriteRecords();
                File.WriteAllBytes(System.IO.Path.Combine(folder, "{" + RadFileId + "}.jdf"), jdf.ToArray());
            }
            return folder;
        }

        public string WriteZip(string zipFile)
        {
            // The content is written to a sibling folder and zipped without recursing into
            // subfolders. The folder is then deleted, leaving only the zip.
            string folder = zipFile + ".content";
            WriteFolder(folder);
            new FastZip().CreateZip(zipFile, folder, false, null);
            Directory.Delete(folder, true);
            return zipFile;
        }

        /// <summary>
        /// The zone's centre as the scout files give it, in ECEF.
        /// </summary>
        private static string Centroid()
        {
            // The Zone centre (lat 52.0005, lon 5.001, height 10) converted to earth-centred
            // coordinates, with each value formatted in the invariant culture.
            Cartesian c = Ecef(52.0005, 5.001, 10.0);
            return string.Format(CultureInfo.InvariantCulture, "\"centroid\":{{\"x\":{0},\"y\":{1},\"z\":{2}}}", c.X, c.Y, c.Z);
        }

        private static string Ring(double[][] points)
        {
            // Writes each point's three values in their stored order, so Zone comes out as lon,
            // lat, alt.
            List<string> positions = new List<string>();
            foreach (double[] p in points)
                positions.Add(string.Format(CultureInfo.InvariantCulture, "[{0},{1},{2}]", p[0], p[1], p[2]));
            return "[" + string.Join(",", positions) + "]";
        }

        public static Cartesian Ecef(double lat, double lon, double height)
        {
            // Geodetic takes degrees in lat, lon, height order, and the converter returns
            // earth-centred X, Y, Z.
            Geodetic g = new Geodetic();
            g.FromDegrees(lat, lon, height);
            return new CoordinateConverter(CoordinateType.ECEF).Convert(g);
        }

        // ---- the job data file ----

        private void Record(RecordType type, Action<BinaryWriter> content)
        {
            // The body is written to a scratch stream first so that its length is known. The
            // record is then a little-endian ushort length that counts the body plus the 4 header
            // bytes, a ushort type and the body: a 10-byte body gets length 14. The writer over
            // jdf is never disposed, because disposing it would close jdf.
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body);
            content(w);
            w.Flush();
            BinaryWriter file = new BinaryWriter(jdf);
            file.Write((ushort)(body.Length + 4));
            file.Write((ushort)type);
            file.Write(body.ToArray());
            file.Flush();
        }

        private static void Str(BinaryWriter w, string s)
        {
            // A string is its UTF-8 bytes after a ushort byte count, with no terminator: "Viper"
            // is a length of 5 and then five bytes. Byte counts, not character counts, matter for
            // non-ASCII text.
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            w.Write((ushort)bytes.Length);
            w.Write(bytes);
        }

        private static void Strs(BinaryWriter w, params string[] strings)
        {
            foreach (string s in strings)
                Str(w, s);
        }

        private void WriteRecords()
        {
            // The header and customer records come first. Most strings in the grower and farm
            // records are empty, so that the filled ones land at the positions the parser reads.
            Record(RecordType.RAD_JOB_HEADER, w => { w.Write(1u); w.Write((ushort)2); w.Write((ushort)3); Strs(w, "Viper", "4.1.0"); w.Write((ushort)0); Str(w, "file-id"); });
            Record(RecordType.RAD_GROWER, w => { Strs(w, "Grower One", "g-1", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "C-42"); });
            Record(RecordType.RAD_FARM, w => { Strs(w, "Home Farm", "f-1", "", "", "", "", "", "", "", "Lelystad", "", "", "NL", "", "", "", "", "farm@example.org"); });
            Record(RecordType.RAD_FIELD, w => { Strs(w, "North Field", "fld-1", ""); w.Write(13.5f); Strs(w, "Wheat", "", "", "", "Flevoland"); });
            Record(RecordType.RAD_JOB_DATA_HEADER, w => Strs(w, "Spraying", "first pass"));
            // The reference position 52.0, 5.0 with height 10 is the same point as the reference
            // placemark that Home.WriteField writes.
            Record(RecordType.RAD_VEHICLE_REFERENCE, w => { w.Write(0u); w.Write(ReferenceTime); w.Write(0); w.Write(0); w.Write(52.0); w.Write(5.0); w.Write(10f); });
            // Extra bytes go after the job-level records and before any session record.
            if (ExtraRecord != null)
                jdf.Write(ExtraRecord, 0, ExtraRecord.Length);
            if (!WithSessions)
                return;

            Record(RecordType.RAD_SESSION_HEADER, w => { w.Write((ushort)0); w.Write((ushort)1); w.Write(0u); });
            Record(RecordType.RAD_EXTERNAL_FILE, w => { w.Write((ushort)1); w.Write((ushort)0); w.Write((ushort)FileType.GUIDANCE_LINE); Strs(w, "AB line", "uuid-1", "none"); });
            // Coverage 0 is a product coverage, and the product records that follow refer to index
            // 0.
            Record(RecordType.RAD_COVERAGE_HEADER, w => { w.Write((ushort)0); Str(w, "Product 1"); w.Write((byte)CoverageType.Product); });
            Record(RecordType.RAD_PRODUCT_DATA, w =>
            {
                w.Write((ushort)0); w.Write(100f); w.Write(90f); w.Write(110f); w.Write(1u); w.Write(2u); w.Write(3u);
                w.Write(true); w.Write(false); w.Write(false); w.Write(false); w.Write((ushort)0); w.Write((ushort)0); w.Write(1f);
                w.Write((byte)0); Str(w, "Viper"); w.Write(false); w.Write((ushort)ProductType.LIQUID);
                w.Write((ushort)1); w.Write(0xFF0000u); w.Write((ushort)0); w.Write((ushort)0); w.Write((byte)0);
                w.Write((ushort)0); w.Write(false); Str(w, "product-guid"); w.Write(false);
            });
            // The notes record refers to the mix by the same "mix-guid" string that ends the mix
            // record.
            Record(RecordType.RAD_PRODUCT_MIX, w => { w.Write((ushort)7); w.Write((ushort)0); Strs(w, "Mix A", "Mix A", "Water"); w.Write((ushort)1); w.Write(true); Str(w, "mix-guid"); });
            Record(RecordType.RAD_PRODUCT_NOTES, w => { w.Write((ushort)7); w.Write((ushort)0); Strs(w, "mix-guid", "windy"); });
            Record(RecordType.RAD_GENERIC_PRODUCT, w =>
            {
                w.Write((ushort)8); w.Write((ushort)0); Strs(w, "Fertiliser", "Fertiliser", "generic-guid");
                // Six key/value string pairs follow the generic product's names.
                for (int i = 0; i < 6; i++) Strs(w, "key" + i, "value" + i);
            });
            Record(RecordType.RAD_PLANTER_VARIETY, w => { w.Write((ushort)9); w.Write((ushort)0); Strs(w, "Variety X", "Seeds Inc", "Maize", "Lot 5", "Variety X", "variety-guid"); });
            Record(RecordType.RAD_PRODUCT_STATIC_DATA, w => { w.Write((ushort)0); w.Write(650f); });
            Record(RecordType.RAD_PRODUCT_DYNAMIC_DATA, w => { w.Write((ushort)0); w.Write(101.5f); w.Write(2.5f); });
            Record(RecordType.RAD_PRODUCT_ACCUBOOM_SETTINGS, w => { w.Write((ushort)0); w.Write(true); w.Write(false); w.Write(true); w.Write((ushort)500); w.Write((ushort)300); w.Write(5f); w.Write((ushort)2); });
            Record(RecordType.RAD_EQUIPMENT_SETUP, w =>
            {
                // The ushort 2 is followed by two groups of three floats, mirrored at -3 and 3.
                // The record ends with ImplementId, which ties it to the assigned implement in
                // machineConfig.json.
                w.Write((ushort)0); w.Write((ushort)2);
                w.Write(-3f); w.Write(0f); w.Write(6f);
                w.Write(3f); w.Write(0f); w.Write(6f);
                w.Write((ushort)1); w.Write((ushort)0); w.Write(0f); w.Write(0f); w.Write(0.75f); w.Write((ushort)0);
                w.Write(0ul); w.Write((ushort)0); Str(w, ImplementId); w.Write((ushort)0);
            });
            Record(RecordType.RAD_EQUIPMENT_STATUS, w => { w.Write((ushort)0); w.Write((ushort)2); w.Write(true); w.Write(true); w.Write((ushort)2); w.Write((byte)1); w.Write((byte)1); });
            Record(RecordType.RAD_EQUIPMENT_SETTINGS, w => { w.Write((ushort)0); Strs(w, "flat fan", "0.5", "3 bar", "04"); w.Write(0.5f); });
            Record(RecordType.RAD_EQUIPMENT_MAP, w => { w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)2); w.Write((ushort)0); w.Write((ushort)0); });
            Record(RecordType.RAD_DATA_SECTION_MAPPING, w => { w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)1); w.Write((ushort)0); w.Write((ushort)3); });
            // Each Path sample writes one group of records at time 60 + i seconds: weather,
            // vehicle point, swath, equipment point, last-pass ECEF point and section data. The
            // lambdas run inside Record before the loop moves on, so they see the current i.
            for (int i = 0; i < Path.Length; i++)
            {
                uint time = (uint)(60 + i);
                float temperature = 18f + i;
                // Temperature runs 18, 19, 20 and the third value 60 + 5i runs 60, 65, 70, whose
                // means 19 and 65 are what the temperature and humidity maps expect.
                Record(RecordType.RAD_WEATHERSNAPSHOT, w => { w.Write(time); w.Write(temperature); w.Write(60f + 5 * i); w.Write(9f); w.Write(1013f); w.Write(0f); w.Write(4f); w.Write(270f); w.Write(3f); });
                // The fifth value 2.5 + i runs 2.5, 3.5, 4.5, with mean 3.5. The heights 11, 12,
                // 14 have mean 12.333. The view tests check both means.
                Record(RecordType.RAD_VEHICLE_POINT_DATA, w => { w.Write(time); w.Write(Path[i][0]); w.Write(Path[i][1]); w.Write((float)Path[i][2]); w.Write(2.5f + i); w.Write(10f * i); });
                Record(RecordType.RAD_DATA_SWATH_DATA, w => { w.Write((short)(i + 1)); Str(w, "line-1"); });
                Cartesian location = Ecef(Path[i][0], Path[i][1], Path[i][2]);
                // The east vector is the earth-centred difference to a point 0.0001° further east,
                // about 6.9 m at this latitude, written as floats.
                Cartesian east = Ecef(Path[i][0], Path[i][1] + 0.0001, Path[i][2]) - location;
                Record(RecordType.RAD_EQUIPMENT_POINT_DATA, w =>
                {
                    w.Write((ushort)0); w.Write(time); w.Write((float)east.X); w.Write((float)east.Y); w.Write((float)east.Z);
                    w.Write(location.X); w.Write(location.Y); w.Write(location.Z);
                });
                Record(RecordType.RAD_LASTPASS_POINT_DATA_ECEF, w => { w.Write(location.X); w.Write(location.Y); w.Write(location.Z); w.Write(false); w.Write(12f); });
                Record(RecordType.RAD_DATA_SECTION_DATA, w => { w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)1); w.Write((ushort)1); w.Write(42u); });
            }
            // Written once after all samples. The four doubles, 51.9, 4.9, 52.1 and 5.1, surround
            // every Path position.
            Record(RecordType.RAD_COVERAGE_SUMMARY, w => { w.Write((ushort)0); w.Write(1.5f); w.Write(80f); w.Write(150f); w.Write(90f); w.Write(110f); w.Write(51.9); w.Write(4.9); w.Write(52.1); w.Write(5.1); });
            // The session summary carries SessionStop right after its leading index.
            Record(RecordType.RAD_SESSION_SUMMARY, w => { w.Write((ushort)0); w.Write(SessionStop); w.Write((ushort)0); w.Write((ushort)1); w.Write(true); w.Write(false); w.Write((ushort)2); w.Write(true); });
        }
    }
}
