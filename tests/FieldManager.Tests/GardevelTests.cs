/*
 * Tests the Gardevel job reader against archives that JobArchive writes into this test's temporary
 * folder, either as a folder or as a zip. Each test builds a Gardevel, calls Clear, then
 * Deserialize on the folder to load the job description. Most tests then call ReadDataFile, which
 * parses the binary data file into AppliedData and raises product and point events as it goes. The
 * later tests use the fully read job for session cleanup, baseline splitting, choosing the active
 * boundary, field extent, and machine configuration lookups. The last test checks the ECEF,
 * heading and timestamp helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mivatix.Crs;
using Raven.Gardevel;
using Raven.Rad;
using Xunit;

namespace FieldManager.Tests
{
    /// <summary>
    /// File(name) and Path come from the TempFolder base, so every file a test writes lands under
    /// that test's own temporary root.
    /// </summary>
    public class GardevelTests : TempFolder
    {
        /// <summary>
        /// Shared setup for tests that need a fully read job: the archive is written as a folder,
        /// and Clear, Deserialize and ReadDataFile then run in that order on the same folder.
        /// </summary>
        private Gardevel Read(JobArchive archive)
        {
            string folder = archive.WriteFolder(File("job"));
            Gardevel job = new Gardevel();
            job.Clear();
            job.Deserialize(folder);
            job.ReadDataFile(folder);
            return job;
        }

        [Fact]
        public void ExtractReadManifestAndDeserialize()
        {
            // WriteZip returns the zip's path, and Extract unpacks it into a separate folder;
            // ReadManifest and Deserialize then read from that folder, not from the zip.
            string zip = new JobArchive().WriteZip(File("job.zip"));
            string folder = File("extracted");
            Gardevel job = new Gardevel();
            job.Clear();

            job.Extract(zip, folder);
            Assert.True(job.ReadManifest(folder));
            Assert.Equal("4.1.0", job.Manifest.Version);
            Assert.Equal("CR7-HW", job.Manifest.Hardware);

            job.Deserialize(folder);
            Assert.Equal("Grower One", job.Grower.Name);
            Assert.Equal("Home Farm", job.Farm.Name);
            Assert.Equal("North Field", job.Field.Name);
            Assert.Equal("Spraying", job.Job.Name);
            Assert.Equal(JobArchive.RadFileId, job.Job.RadFileId);
            Assert.Equal(new TimeSpan(1, 35, 33), job.Job.TotalDuration);
            Assert.Equal("Sprayer 12m", job.MachineConfig.assignedImplements.Single().Name);
            // Ordering by the boolean key puts FlagList (false) before BoundaryZone (true), so the
            // check passes whichever order Deserialize lists the two scout objects in.
            Assert.Equal(new[] { ScoutObjectType.FlagList, ScoutObjectType.BoundaryZone }, job.ScoutObjects.Select(s => s.Type).OrderBy(t => t == ScoutObjectType.BoundaryZone).ToArray());
            // Both scout objects must have five coordinates in the first ring of their first
            // feature's polygon.
            Assert.All(job.ScoutObjects, s => Assert.Equal(5, ((GeoJSON.Net.Geometry.Polygon)s.Features.Features[0].Geometry).Coordinates[0].Coordinates.Count));

            // Path is the test's temporary root, which holds no manifest, so ReadManifest must
            // return false rather than throw.
            Assert.False(job.ReadManifest(Path));
        }

        [Fact]
        public void ReadDataFileParsesEveryRecordAndRaisesTheProductEvents()
        {
            JobArchive archive = new JobArchive { ExtraRecord = new byte[] { 8, 0, 0x0F, 0x27, 1, 2, 3, 4 } };  // type 9999: not a RAD record
            string folder = archive.WriteFolder(File("job"));
            Gardevel job = new Gardevel();
            job.Clear();
            job.Deserialize(folder);
            List<string> events = new List<string>();
            List<ushort> points = new List<ushort>();
            // Handlers are attached after Deserialize and before ReadDataFile, because the events
            // fire while the data file is being parsed.
            job.ProductMixChanged += (s, e) => events.Add("mix");
            job.ProductNotesChanged += (s, e) => events.Add("notes");
            job.GenericProductChanged += (s, e) => events.Add("generic");
            job.PlanterVarietyChanged += (s, e) => events.Add("variety");
            job.EquipmentPointDataParsed += id => points.Add(id);

            job.ReadDataFile(folder);

            // Each product event must fire exactly once and in exactly this order.
            Assert.Equal(new[] { "mix", "notes", "generic", "variety" }, events);
            // EquipmentPointDataParsed must fire three times, each time with id 0.
            Assert.Equal(new ushort[] { 0, 0, 0 }, points);

            RadJob data = job.AppliedData;
            Assert.Equal(new Version(2, 3), data.Header.RadVersion);
            Assert.Equal("Viper", data.Header.SystemName);
            Assert.Equal("file-id", data.Header.Id);
            Assert.Equal("C-42", data.Grower.CustomerNumber);
            Assert.Equal("farm@example.org", data.Farm.Owner.Email);
            Assert.Equal("Lelystad", data.Farm.Location.City);
            Assert.Equal(13.5f, data.Field.Area);
            Assert.Equal("Flevoland", data.Field.Location.State);
            Assert.Equal("first pass", data.JobDataHeader.Comment);
            Assert.Equal(new DateTime(2017, 3, 1, 12, 39, 29), data.Reference.ReferenceTime);

            // ActiveSession, ActiveCoverage and ActiveEquipment are the objects that the later
            // records were parsed into, so the assertions below reach the values through them.
            RadSession session = data.ActiveSession;
            Assert.Equal(1, session.Header.OperatorId);
            Assert.Equal(3725u, session.Summary.StopTime);
            Assert.True(session.Summary.IsCompleted);
            Assert.Equal("uuid-1", session.Files.Single().Uuid);

            RadCoverage coverage = session.ActiveCoverage;
            Assert.Equal("Product 1", coverage.Header.Name);
            Assert.Equal(CoverageType.Product, coverage.Header.Type);
            Assert.Equal(52.1, coverage.Summary.NorthLatitude);
            Assert.Equal("product-guid", coverage.ProductData.ProductGuid);
            Assert.Equal(new uint[] { 0xFF0000 }, coverage.ProductData.ProductColors);
            Assert.Equal("Water", coverage.ProductMix.CarrierName);
            Assert.Equal("windy", coverage.ProductNotes.Notes);
            Assert.Equal("value5", coverage.GeneralProduct.GenericFields[5].Value);
            Assert.Equal("Lot 5", coverage.PlanterVariety.Lot);
            Assert.Equal(650f, coverage.ProductStaticData.RateCal);
            Assert.Equal(2.5f, coverage.ProductDynamicData.Pressure);
            Assert.Equal((ushort)2, coverage.AccuboomSettings.OnOverrideTime);

            RadEquipment equipment = session.ActiveEquipment;
            Assert.Equal(12f, equipment.Setup.TotalWidth);
            Assert.Equal(JobArchive.ImplementId, equipment.Setup.ImplementUuid);
            Assert.True(equipment.Status.BoomIsOn);
            Assert.Equal(0.5f, equipment.Settings.Height);
            Assert.Equal(62u, equipment.LastPoint.TimeStamp);
            // The point's location is kept in ECEF, so the expected X comes from the same Ecef
            // helper applied to the point's latitude, longitude and altitude, compared to six
            // decimal places.
            Assert.Equal(JobArchive.Ecef(52.0002, 5.0014, 14).X, equipment.LastPoint.Location.X, 6);

            Assert.Equal(20f, data.LastWeatherSnapshot.Temperature);
            Assert.Equal((short)3, data.LastSwathData.SwathNumber);
            Assert.Equal(4.5f, data.LastVehiclePointData.Speed);
        }

        [Fact]
        public void MissingOrBrokenDataFileFailsTheRead()
        {
            string folder = new JobArchive().WriteFolder(File("job"));
            // The data file is named after the job's RAD file id in braces, with the .jdf
            // extension; once it is deleted, ReadDataFile must throw ArgumentException.
            System.IO.File.Delete(System.IO.Path.Combine(folder, "{" + JobArchive.RadFileId + "}.jdf"));
            Gardevel job = new Gardevel();
            job.Clear();
            job.Deserialize(folder);

            Assert.Throws<ArgumentException>(() => job.ReadDataFile(folder));

            // a record shorter than its own size and type fails the read and leaves the file free
            folder = new JobArchive { ExtraRecord = new byte[] { 2, 0, 1, 0 } }.WriteFolder(File("broken"));
            // The same Gardevel is reused here without another Clear; Deserialize on the new
            // folder comes before reading again.
            job.Deserialize(folder);
            Assert.Throws<ArgumentOutOfRangeException>(() => job.ReadDataFile(folder));
            // Opening with FileShare.None succeeds only if no handle on the data file is still
            // open, so this line fails the test if the failed read kept the file locked.
            System.IO.File.Open(System.IO.Path.Combine(folder, "{" + JobArchive.RadFileId + "}.jdf"), FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        [Fact]
        public void CleanupSessionsDropsSessionsWithoutImplement()
        {
            // On the default archive, CleanupSessions keeps the one session.
            Gardevel withSession = Read(new JobArchive());
            withSession.CleanupSessions();
            Assert.Single(withSession.AppliedData.Sessions);

            // With WithSessions set to false, the session list must be empty after cleanup.
            Gardevel withoutSession = Read(new JobArchive { WithSessions = false });
            withoutSession.CleanupSessions();
            Assert.Empty(withoutSession.AppliedData.Sessions);
        }

        [Fact]
        public void BaselinesSplitWhereTheFlagListZoneRepeatsAPoint()
        {
            Gardevel job = Read(new JobArchive());
            // GetBaselines reads the job folder again and fills Baselines from the flag list's
            // zone.
            job.GetBaselines(File("job"));

            // A, B, B, C, D is closed to A: the repeated B ends the first line
            Assert.Equal(2, job.Baselines.Count);
            // The first line holds A and B (longitudes 5.0 and 5.002). The second line starts at
            // the repeated B and runs B, C, D and back to A, which gives four points.
            Assert.Equal(new[] { 5.0, 5.002 }, job.Baselines[0].Select(p => p.Longitude));
            Assert.Equal(new[] { 5.002, 5.002, 5.0, 5.0 }, job.Baselines[1].Select(p => p.Longitude));
            Assert.Equal(new[] { 52.0, 52.001, 52.001, 52.0 }, job.Baselines[1].Select(p => p.Latitude));

            // the flag list is the active boundary, its zone now closed
            ScoutObject boundary = job.ActiveBoundary;
            Assert.Equal(ScoutObjectType.FlagList, boundary.Type);
            Geodetic[] ring = boundary.GetCoordinates();
            // Once the zone is closed, its first point is repeated at the end, so the five points
            // become six and ring[5] equals ring[0].
            Assert.Equal(6, ring.Length);
            Assert.Equal(ring[0], ring[5]);
        }

        [Fact]
        public void ActiveBoundaryFallsBackToTheBoundaryZone()
        {
            Gardevel job = Read(new JobArchive());
            ScoutObject flags = job.ScoutObjects.Single(s => s.Type == ScoutObjectType.FlagList);
            flags.Active = false;
            // The changed object is written back into the list by index, so that ActiveBoundary
            // sees the flag list as inactive.
            job.ScoutObjects[job.ScoutObjects.FindIndex(s => s.Type == ScoutObjectType.FlagList)] = flags;

            Assert.Equal(ScoutObjectType.BoundaryZone, job.ActiveBoundary.Type);
            // With no active flag list, ActiveBoundary returns the boundary zone, whose Area is
            // 12000.
            Assert.Equal(12000f, job.ActiveBoundary.Area);
        }

        [Fact]
        public void FieldExtentCentroidAreaAndOutline()
        {
            Gardevel job = Read(new JobArchive());

            // The centroid is latitude, longitude and altitude: 52.0005 and 5.001 lie midway
            // between the corner coordinates 52.0 to 52.001 and 5.0 to 5.002, at 10 m.
            Assert.Equal(new[] { 52.0005, 5.001, 10.0 }, job.FieldExtent.Centroid);
            Assert.Equal(13.5, job.FieldExtent.Area);
            Assert.Equal(5, job.FieldExtent.Simplified.Count);
            // Corner index 3 is the point at 52.001, 5.002, and it is compared in degrees to nine
            // decimal places.
            Geodetic corner = job.FieldExtent.GetCoordinates()[3];
            Assert.Equal(52.001, corner.ToDegrees()[0], 9);
            Assert.Equal(5.002, corner.ToDegrees()[1], 9);
            // An empty FieldExtent gives a three-element zero centroid rather than throwing.
            Assert.Equal(new double[3], new FieldExtent().Centroid);
        }

        [Fact]
        public void MachineConfigImplementTractorAndOffsets()
        {
            MachineConfig config = Read(new JobArchive()).MachineConfig;

            Assert.Equal("Sprayer 12m", config.GetImplement(JobArchive.ImplementId).Name);
            // An unknown id yields an implement whose Name is null, not a null implement.
            Assert.Null(config.GetImplement("unknown").Name);

            TractorCartType type;
            Assert.Equal("Tractor A", config.GetTractorOrCartName(JobArchive.ImplementId, out type));
            Assert.Equal(TractorCartType.Tracked, type);
            // An unknown id gives an empty name, and TractorCartType.None comes back through the
            // out parameter.
            Assert.Equal("", config.GetTractorOrCartName("unknown", out type));
            Assert.Equal(TractorCartType.None, type);

            Assert.Equal(3.5f, config.GetTotalAftOffset(JobArchive.ImplementId));
            // The right offset is a float sum, so it is compared to five decimal places rather
            // than exactly.
            Assert.Equal(0.35f, config.GetTotalRightOffset(JobArchive.ImplementId), 5);
            Assert.Equal(0f, config.GetTotalAftOffset("unknown"));

            // an implement with the empty id has no tractor and no offsets
            string empty = Guid.Empty.ToString();
            config = Read(new JobArchive { AssignedImplementId = empty }).MachineConfig;
            Assert.Equal("", config.GetTractorOrCartName(empty, out type));
            Assert.Equal(0f, config.GetTotalAftOffset(empty));
            Assert.Equal(0f, config.GetTotalRightOffset(empty));
        }

        [Fact]
        public void HelperConvertsEcefHeadingsAndTimes()
        {
            Cartesian c = JobArchive.Ecef(52.0, 5.0, 10.0);
            RadECEFPoint ecef = new RadECEFPoint { X = c.X, Y = c.Y, Z = c.Z };
            // This is a round trip: the test helper converts latitude, longitude and altitude to
            // ECEF, and ConvertECEFtoLLA converts back, within seven decimals of a degree and two
            // decimals of a metre.
            double[] lla = ecef.ConvertECEFtoLLA().ToDegrees();
            Assert.Equal(52.0, lla[0], 7);
            Assert.Equal(5.0, lla[1], 7);
            Assert.Equal(10.0, lla[2], 2);

            RadECEFPointF back = GardevelHelper.ConvertLLAtoECEF(new RadGeodetic { Latitude = 52.0, Longitude = 5.0, Altitude = 10f });
            // ConvertLLAtoECEF returns single-precision coordinates, so X and Z are compared only
            // to whole metres.
            Assert.Equal(c.X, back.X, 0);
            Assert.Equal(c.Z, back.Z, 0);

            // North and east are difference vectors to points 0.001 degree away from c.
            // ConvertToHeading, taken at c, must read 0 degrees for north and 90 for east, within
            // one decimal.
            Cartesian north = JobArchive.Ecef(52.001, 5.0, 10.0) - c;
            Cartesian east = JobArchive.Ecef(52.0, 5.001, 10.0) - c;
            Assert.Equal(0f, ecef.ConvertToHeading(new RadECEFPointF { X = (float)north.X, Y = (float)north.Y, Z = (float)north.Z }), 1);
            Assert.Equal(90f, ecef.ConvertToHeading(new RadECEFPointF { X = (float)east.X, Y = (float)east.Y, Z = (float)east.Z }), 1);

            // 3725 seconds is 1 h 2 min 5 s, so 12:39:29 plus that gives 13:41:34.
            Assert.Equal(new DateTime(2017, 3, 1, 13, 41, 34), 3725u.ConvertRawTimestamp(new DateTime(2017, 3, 1, 12, 39, 29)));
        }
    }
}
