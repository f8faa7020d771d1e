/*
 * Loads a job archive into memory in stages that share this object's fields. Extract unzips the
 * archive, ReadManifest or Deserialize fill the JSON-backed fields and the scout list, and
 * ReadDataFile streams the binary job data file into AppliedData, raising events as product and
 * equipment records arrive. ReadDataFile needs Job.RadFileId and GetBaselines needs ScoutObjects,
 * so Deserialize must run before either. GetBaselines turns a flag-list scout object into a closed
 * polygon and splits it into baselines, and CleanupSessions drops sessions without an implement.
 * Clear resets the fields it assigns and re-enables Deserialize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Raven.Rad;
using Newtonsoft.Json;
using ICSharpCode.SharpZipLib.Zip;
using GeoJSON.Net.Geometry;

namespace Raven.Gardevel
{
	public sealed class Gardevel
	{
		/// <summary>
		/// Receives the id returned by ParseEquipmentPointData for each equipment point data
		/// record, after that record has been parsed.
		/// </summary>
		public delegate void EquipmentPointDataEventHandler(ushort equipmentId);

		public event EquipmentPointDataEventHandler EquipmentPointDataParsed;
		public event EventHandler ProductMixChanged;
		public event EventHandler GenericProductChanged;
		public event EventHandler PlanterVarietyChanged;
		public event EventHandler ProductNotesChanged;

		private string path;
		/// <summary>
		/// Set at the end of Deserialize so that repeated calls return at once; only Clear sets it
		/// back to false.
		/// </summary>
		private bool isDeserialized;

		public Grower 							Grower;
		public Farm 							Farm;
		public Field 							Field;
		public Job 								Job;
		public Manifest 						Manifest;
		public MachineConfig 					MachineConfig;
		public FieldExtent						FieldExtent;
		public List<ScoutObject> 				ScoutObjects;
		public List<RadGeodetic[]>				Baselines;
		public RadJob							AppliedData;

		/// <summary>
		/// Prefers the active flag list. If the result has an empty Id (no match, or a flag list
		/// without an id), it falls back to the first boundary zone whose Features were loaded.
		/// </summary>
		public ScoutObject ActiveBoundary
		{
			get
			{
				ScoutObject active = ScoutObjects.Find(x => x.Type == ScoutObjectType.FlagList && x.Active);
				if (active.Id.Equals(Guid.Empty))
				{
					return ScoutObjects.Find(x => x.Type == ScoutObjectType.BoundaryZone && x.Features != null);
				}
				else
					return active;
			}
		}

		public Gardevel()
		{
			ScoutObjects = new List<ScoutObject>();
		}

		/// <summary>
		/// Each JSON-backed field gets a fresh default value, so data from a previously loaded job
		/// can't leak into the next Deserialize.
		/// </summary>
		public void Clear()
		{
			path = string.Empty;
			isDeserialized = false;

			Grower = new Grower();
			Farm = new Farm();
			Field = new Field();
			Job = new Job();
			Manifest = new Manifest();
			MachineConfig = new MachineConfig();
			FieldExtent = new FieldExtent();
			ScoutObjects = new List<ScoutObject>();
			AppliedData = new RadJob();
		}

		/// <summary>
		/// The job file is a zip archive and contains multiple json files. We need to extract the archive in order
		/// to access the json files.
		/// </summary>
		/// <param name="gardevelFilePath">The path to the job file.</param>
		/// <param name="outputFolder">We need to save the job file to an output location before greater things can happen.</param>
		public void Extract(string gardevelFilePath, string outputFolder)
		{
			// The path is stored even when extraction is skipped.
			path = gardevelFilePath;
			// An output folder that already exists is reused as it is, without unzipping again.
			if (!Directory.Exists(outputFolder))
				ExtractZipFile(path, outputFolder);
		}

		/// <summary>
		/// All job files have a manifest.json file with it. We need to use this file to determine what version and product type
		/// the job file is.
		/// </summary>
		/// <param name="folder">The extracted folder where the manifest.json file resides.</param>
		/// <returns>True if the manifest.json file was found.</returns>
		public bool ReadManifest(string folder)
		{
			// Reads only the manifest, without setting isDeserialized, so a later Deserialize
			// still loads every file.
			if (File.Exists(Path.Combine(folder, "manifest.json")))
			{
				Manifest = JsonConvert.DeserializeObject<Manifest>(File.ReadAllText(Path.Combine(folder, "manifest.json")));
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// The job file will have files for the grower, farm, field, job, manifest, machine configuration, and field extents.
		/// We want to read all of these files so we know what the job looks like prior to beginning. We will
		/// also read the scout files if the extracted folder has any.
		/// </summary>
		/// <param name="folder">The folder containing the extracted files from the job file.</param>
		public void Deserialize(string folder)
		{
			// A second call returns without touching the disk, keeping any changes made to the
			// loaded fields.
			if (isDeserialized)
				return;

			// With NullValueHandling.Ignore, JSON nulls in machineConfig.json leave the
			// MachineConfig defaults in place instead of overwriting them.
			JsonSerializerSettings ignoreNullSettings = new JsonSerializerSettings();
			ignoreNullSettings.NullValueHandling = NullValueHandling.Ignore;

			// These six files are required: File.ReadAllText throws if any is missing, and
			// isDeserialized stays false.
			Grower = JsonConvert.DeserializeObject<Grower>(File.ReadAllText(Path.Combine(folder, "grower.json")));
			Farm = JsonConvert.DeserializeObject<Farm>(File.ReadAllText(Path.Combine(folder, "farm.json")));
			Field = JsonConvert.DeserializeObject<Field>(File.ReadAllText(Path.Combine(folder, "field.json")));
			Job = JsonConvert.DeserializeObject<Job>(File.ReadAllText(Path.Combine(folder, "job.json")));
			Manifest = JsonConvert.DeserializeObject<Manifest>(File.ReadAllText(Path.Combine(folder, "manifest.json")));
			MachineConfig = JsonConvert.DeserializeObject<MachineConfig>(File.ReadAllText(Path.Combine(folder, "machineConfig.json")), ignoreNullSettings);

			// The field extent is optional. If it is absent, FieldExtent.Collection stays null and
			// the FieldExtent getters return zeros or empty lists.
			string extentsPath = Path.Combine(folder, "fieldExtent.geojson");
			if (File.Exists(extentsPath))
			{
				FieldExtent.Collection = JsonConvert.DeserializeObject<GeoJSON.Net.Feature.FeatureCollection>(File.ReadAllText(extentsPath));
			}

			ScoutObjects = new List<ScoutObject>();
			// Each scout file is handled on its own: a parse failure only skips that scout object,
			// and the rest still load.
			string[] scoutFiles = Directory.GetFiles(folder, "scout_*.json");
			foreach (string scoutPath in scoutFiles)
			{
				ScoutObject scoutObject = new ScoutObject();
				try
				{
					scoutObject = JsonConvert.DeserializeObject<ScoutObject>(File.ReadAllText(scoutPath));
					scoutObject.Path = scoutPath;
					if (scoutObject.BlobId != Guid.Empty)
					{
						try
						{
							// The blob file name is the BlobId in hyphenated form wrapped in
							// braces, e.g. "{<guid>}.geojson"; "{{" and "}}" are escaped literal
							// braces in the format string.
							string path = Path.Combine(folder, string.Format("{{{0}}}.geojson", scoutObject.BlobId));
							scoutObject.Features = JsonConvert.DeserializeObject<GeoJSON.Net.Feature.FeatureCollection>(File.ReadAllText(path));
						}
						catch (Exception e)
						{
							Console.WriteLine("Failed to parse {{{0}}}.geojson", scoutObject.BlobId);
							Console.WriteLine(e.Message);
						}
					}
					// Reached even when the blob geojson failed to parse, so the scout object is
					// kept with whatever Features it already had.
					ScoutObjects.Add(scoutObject);
				}
				catch (Exception e)
				{
					Console.WriteLine("Failed to deserialize scout file " + scoutPath);
					Console.WriteLine(e.Message);
				}
			}

			isDeserialized = true;
		}

		public void ReadDataFile(string folder)
		{
			// A job without a data file id has no applied data, so AppliedData is left unchanged.
			if (Job.RadFileId == Guid.Empty)
				return;

			string filepath = Path.Combine(folder, string.Format("{{{0}}}.jdf", Job.RadFileId.ToString()));

			// Unlike a missing id, a missing file for a known id is treated as an error.
			if (!File.Exists(filepath))
				throw new ArgumentException("Job data file is missing");

			FileInfo info = new FileInfo(filepath);
			Console.WriteLine("File is {0}KB", info.Length / 1024);

			// Records are parsed into a fresh RadJob, replacing any data from an earlier call.
			AppliedData = new RadJob();

			int recordCount = 0;

			// Every record is a 2-byte size, then a 2-byte type, then a payload, read
			// little-endian. The loop ends when PeekChar reports the end of the stream.
			using (BinaryReader reader = new BinaryReader(File.OpenRead(filepath), Encoding.ASCII))
			while (reader.PeekChar() != -1)
			{
				ushort size = reader.ReadUInt16();
				ushort type = reader.ReadUInt16();
				// The size includes the 4 header bytes, so a record of size 20 has a 16-byte
				// payload. A size below 4 makes the count negative, and ReadBytes throws.
				byte[] bytes = reader.ReadBytes(size - 4);

				// Type codes that are not in RecordType are logged and skipped; their payload has
				// already been read past.
				if (Enum.IsDefined(typeof(RecordType), type))
				{
					RecordType record = (RecordType)type;
					// The category sets below don't overlap, so each defined type reaches at most
					// one switch, and IsOtherRecord catches the types left over.
					if (IsJobHeaderRecord(record))
					{
						switch (record)
						{
							case RecordType.RAD_JOB_HEADER:
								AppliedData.Header.Parse(bytes);
								break;
							case RecordType.RAD_GROWER:
								AppliedData.Grower.Parse(bytes);
								break;
							case RecordType.RAD_FARM:
								AppliedData.Farm.Parse(bytes);
								break;
							case RecordType.RAD_FIELD:
								AppliedData.Field.Parse(bytes);
								break;
							case RecordType.RAD_JOB_DATA_HEADER:
								AppliedData.JobDataHeader.Parse(bytes);
								break;
							case RecordType.RAD_VEHICLE_REFERENCE:
								AppliedData.Reference.Parse(bytes);
								break;
							default:
								Console.WriteLine("Unparsed HEADER record   : {0}", record);
								break;
						}
					}

					if (IsSessionRecord(record))
					{
						switch (record)
						{
							case RecordType.RAD_SESSION_HEADER:
								AppliedData.ParseSessionHeader(bytes);
								break;
							case RecordType.RAD_SESSION_SUMMARY:
								AppliedData.ParseSessionSummary(bytes);
								break;
							case RecordType.RAD_EXTERNAL_FILE:
								AppliedData.ParseSessionExternalFile(bytes);
								break;
							default:
								Console.WriteLine("Unparsed SESSION record  : {0}", record);
								break;
						}
					}

					if (IsCoverageRecord(record))
					{
						switch (record)
						{
							case RecordType.RAD_COVERAGE_HEADER:
								// Coverage, product and equipment records go to whichever session
								// AppliedData.ActiveSession returns when the record is read.
								AppliedData.ActiveSession.ParseCoverageHeader(bytes);
								break;
							case RecordType.RAD_COVERAGE_SUMMARY:
								AppliedData.ActiveSession.ParseCoverageSummary(bytes);
								break;
							case RecordType.RAD_PRODUCT_DATA:
								AppliedData.ActiveSession.ParseProductData(bytes);
								break;
							case RecordType.RAD_PRODUCT_MIX:
								AppliedData.ActiveSession.ParseProductMix(bytes);
								// These events fire only after the parse, so handlers see the
								// updated session data.
								ProductMixChanged?.Invoke(this, EventArgs.Empty);
								break;
							case RecordType.RAD_PRODUCT_NOTES:
								AppliedData.ActiveSession.ParseProductNotes(bytes);
								ProductNotesChanged?.Invoke(this, EventArgs.Empty);
								break;
							case RecordType.RAD_GENERIC_PRODUCT:
								AppliedData.ActiveSession.ParseGenericProduct(bytes);
								GenericProductChanged?.Invoke(this, EventArgs.Empty);
								break;
							case RecordType.RAD_PLANTER_VARIETY:
								AppliedData.ActiveSession.ParsePlanterVariety(bytes);
								PlanterVarietyChanged?.Invoke(this, EventArgs.Empty);
								break;
							case RecordType.RAD_PRODUCT_DYNAMIC_DATA:
								AppliedData.ActiveSession.ParseProductDynamicData(bytes);
								break;
							case RecordType.RAD_PRODUCT_STATIC_DATA:
								AppliedData.ActiveSession.ParseProductStaticData(bytes);
								break;
							case RecordType.RAD_PRODUCT_ACCUBOOM_SETTINGS:
								AppliedData.ActiveSession.ParseAccuboomSettings(bytes);
								break;
							default:
								Console.WriteLine("Unparsed COVERAGE record : {0}", record);
								break;
						}
					}

					if (IsEquipmentRecord(record))
					{
						switch (record)
						{
							case RecordType.RAD_EQUIPMENT_SETUP:
								AppliedData.ActiveSession.ParseEquipmentSetup(bytes);
								break;
							case RecordType.RAD_EQUIPMENT_STATUS:
								AppliedData.ActiveSession.ParseEquipmentStatus(bytes);
								break;
							case RecordType.RAD_EQUIPMENT_SETTINGS:
								AppliedData.ActiveSession.ParseEquipmentSettings(bytes);
								break;
							case RecordType.RAD_EQUIPMENT_MAP:
								RadEquipmentMap map = new RadEquipmentMap();
								map.Parse(bytes);
								break;
							default:
								Console.WriteLine("Unparsed EQUIPMENT record: {0}", record);
								break;
						}
					}

					if (IsJobDataRecord(record))
					{
						switch (record)
						{
							case RecordType.RAD_EQUIPMENT_POINT_DATA:
								// The parser returns the equipment id, which is passed to
								// subscribers so they can look up that equipment's new point.
								ushort equipmentId = AppliedData.ActiveSession.ParseEquipmentPointData(bytes);
								EquipmentPointDataParsed?.Invoke(equipmentId);
								break;
							case RecordType.RAD_WEATHERSNAPSHOT:
								AppliedData.ParseWeatherData(bytes);
								break;
							case RecordType.RAD_DATA_SWATH_DATA:
								AppliedData.LastSwathData.Parse(bytes);
								break;
							case RecordType.RAD_VEHICLE_POINT_DATA:
								AppliedData.LastVehiclePointData.Parse(bytes);
								break;
							case RecordType.RAD_LASTPASS_POINT_DATA_ECEF:
								RadLastPassPointDataECEF lastPass = new RadLastPassPointDataECEF();
								lastPass.Parse(bytes);
								break;
							case RecordType.RAD_DATA_SECTION_DATA:
								RadDataSectionData dataSection = new RadDataSectionData();
								dataSection.Parse(bytes);
								break;
							case RecordType.RAD_DATA_SECTION_MAPPING:
								RadDataSectionMapping dataMapping = new RadDataSectionMapping();
								dataMapping.Parse(bytes);
								break;
							default:
								Console.WriteLine("Unparsed DATA record     : {0}", record);
								break;
						}
					}

					if (IsOtherRecord(record))
					{
						Console.WriteLine("Record not parsed: {0}", record);
					}
				}
				else
				{
					Console.WriteLine("Unknown record type: {0}", type);
				}

				// Counts every record, including those with unknown or unparsed types.
				recordCount++;
			}

			Console.WriteLine("File contains {0} records", recordCount);
		}

		/// <summary>
		/// Remove sessions that are undefined because part of the rad file
		/// can not be parsed correctly yet.
		/// </summary>
		public void CleanupSessions()
		{
			// Walks backwards so RemoveAt doesn't shift the indices of sessions that haven't been
			// checked yet.
			for (int i = AppliedData.Sessions.Count - 1; i >= 0; i--)
			{
				if (AppliedData.Sessions[i].ActiveEquipment.Setup.ImplementUuid == null)
				{
					AppliedData.Sessions.RemoveAt(i);
					Console.WriteLine("An empty session was removed because no implement was associated.");
				}
			}
		}

		/// <summary>
		/// Uses ScoutObjects, so Deserialize must run first. As a side effect, the chosen flag
		/// list's Features are replaced with the closed zone polygon.
		/// </summary>
		public void GetBaselines(string folder)
		{
			RadGeodetic[] operationalZone = GetOperationZone(folder);
			Baselines = GetBaselines(operationalZone);
		}

		/// <summary>
		/// Extract files from the job file that is a zip archive.
		/// </summary>
		/// <param name="archivePath">This is the gardevel file</param>
		/// <param name="outFolder">Specifies the extracted folder for the job file contents</param>
		private void ExtractZipFile(string archivePath, string outFolder)
		{
			// An empty outFolder resolves to the current directory.
			string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(outFolder) ? "." : outFolder);
			// The trailing separator stops a sibling such as "out2" from passing the prefix check
			// for "out".
			if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
				baseFolder += Path.DirectorySeparatorChar;

			using (Stream fsInput = File.OpenRead(archivePath))
			{
				using (ZipFile zf = new ZipFile(fsInput))
				{
					foreach (ZipEntry zipEntry in zf)
					{
						if (!zipEntry.IsFile)
						{
							// Ignore directories
							continue;
						}
						String entryFileName = zipEntry.Name;
						string fullZipToPath = Path.GetFullPath(Path.Combine(outFolder, entryFileName));
						// Entry names containing ".." or absolute paths can resolve outside
						// baseFolder; comparing the fully resolved path keeps every write inside
						// the output folder.
						if (!fullZipToPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
						{
							// Ignore entries that resolve outside the output folder
							continue;
						}
						// Entries in subfolders need their directories created before File.Create.
						string directoryName = Path.GetDirectoryName(fullZipToPath);
						if (directoryName.Length > 0)
						{
							Directory.CreateDirectory(directoryName);
						}

						// The entry is streamed to disk in 4096-byte chunks rather than loaded
						// whole.
						byte[] buffer = new byte[4096];
						using (Stream zipStream = zf.GetInputStream(zipEntry))
						{
							using (Stream fsOutput = File.Create(fullZipToPath))
							{
								ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, fsOutput, buffer);
							}
						}
					}
				}
			}
		}

		private bool IsJobHeaderRecord(RecordType type)
		{
			return type == RecordType.RAD_JOB_HEADER ||
				type == RecordType.RAD_GROWER ||
				type == RecordType.RAD_FARM ||
				type == RecordType.RAD_FIELD ||
				type == RecordType.RAD_JOB_DATA_HEADER ||
				type == RecordType.RAD_VEHICLE_REFERENCE;
		}

		private bool IsSessionRecord(RecordType type)
		{
			return type == RecordType.RAD_SESSION_HEADER ||
				type == RecordType.RAD_SESSION_SUMMARY ||
				type == RecordType.RAD_EXTERNAL_FILE;
		}

		private bool IsCoverageRecord(RecordType type)
		{
			return type == RecordType.RAD_COVERAGE_HEADER ||
				type == RecordType.RAD_COVERAGE_SUMMARY ||
				type == RecordType.RAD_GENERIC_PRODUCT ||
				type == RecordType.RAD_PLANTER_VARIETY ||
				type == RecordType.RAD_PRODUCT_DATA ||
				type == RecordType.RAD_PRODUCT_MIX ||
				type == RecordType.RAD_PRODUCT_NOTES ||
				type == RecordType.RAD_PRODUCT_DYNAMIC_DATA ||
				type == RecordType.RAD_PRODUCT_STATIC_DATA ||
				type == RecordType.RAD_PRODUCT_ACCUBOOM_SETTINGS;
		}

		private bool IsEquipmentRecord(RecordType type)
		{
			return type == RecordType.RAD_EQUIPMENT_SETUP ||
				type == RecordType.RAD_EQUIPMENT_SETTINGS ||
				type == RecordType.RAD_EQUIPMENT_STATUS ||
				type == RecordType.RAD_EQUIPMENT_MAP;
		}

		private bool IsJobDataRecord(RecordType type)
		{
			return type == RecordType.RAD_EQUIPMENT_POINT_DATA ||
				type == RecordType.RAD_WEATHERSNAPSHOT ||
				type == RecordType.RAD_VEHICLE_POINT_DATA ||
				type == RecordType.RAD_LASTPASS_POINT_DATA_ECEF ||
				type == RecordType.RAD_DATA_SECTION_DATA ||
				type == RecordType.RAD_DATA_SECTION_MAPPING ||
				type == RecordType.RAD_DATA_SWATH_DATA;
		}

		/// <summary>
		/// The complement of the five category checks: types defined in RecordType that no switch
		/// handles.
		/// </summary>
		private bool IsOtherRecord(RecordType type)
		{
			return !IsJobHeaderRecord(type) &&
				!IsSessionRecord(type) &&
				!IsCoverageRecord(type) &&
				!IsEquipmentRecord(type) &&
				!IsJobDataRecord(type);
		}

		/// <summary>
		/// Reads the operation zone from the geojson file of the flag list scout object, preferring the active one.
		/// The zone is closed and stored back on the scout object as a polygon feature.
		/// </summary>
		/// <param name="folder">The folder containing the extracted files from the job file.</param>
		/// <returns>The points of the zone, or an empty array if no zone was found.</returns>
		private RadGeodetic[] GetOperationZone(string folder)
		{
			// An active flag list is used only if it has an id. Otherwise the first inactive flag
			// list is tried, and if that has an empty Id too, no zone is returned.
			int found = ScoutObjects.FindIndex(x => x.Type == ScoutObjectType.FlagList && x.Active);
			if (found == -1 || ScoutObjects[found].Id == Guid.Empty)
			{
				found = ScoutObjects.FindIndex(x => x.Type == ScoutObjectType.FlagList && !x.Active);
			}

			if (found != -1 && ScoutObjects[found].Id != Guid.Empty)
			{
				ScoutObject scoutObject = ScoutObjects[found];
				string blobPath = Path.Combine(folder, string.Format("{{{0}}}.geojson", scoutObject.BlobId));
				// The blob file must exist; File.ReadAllText throws if it is missing.
				OperationZone opZone = JsonConvert.DeserializeObject<OperationZone>(File.ReadAllText(blobPath));


				if (opZone.features.Count > 0)
				{
					List<RadGeodetic> radLLA = new List<RadGeodetic>();

					// Only the exterior ring of the first feature is read. GeoJSON positions are
					// [lon, lat, alt], and each position here must have an altitude.
					for (int k = 0; k < opZone.features[0].geometry.coordinates[0].Count; k++)
					{
						RadGeodetic lla = new RadGeodetic();
						lla.Latitude = opZone.features[0].geometry.coordinates[0][k][1];
						lla.Longitude = opZone.features[0].geometry.coordinates[0][k][0];
						lla.Altitude = (float)opZone.features[0].geometry.coordinates[0][k][2];
						radLLA.Add(lla);
					}

					RadGeodetic start = radLLA[0];
					RadGeodetic end = radLLA[radLLA.Count - 1];
					// Rounding to 8 decimal places treats nearly equal endpoints as the same, so
					// tiny floating-point noise doesn't add a duplicate closing point.
					double deltaLat = Math.Round(start.Latitude, 8) - Math.Round(end.Latitude, 8);
					double deltaLon = Math.Round(start.Longitude, 8) - Math.Round(end.Longitude, 8);
					double d = Math.Sqrt((deltaLat * deltaLat) + (deltaLon * deltaLon));

					// GeoJSON polygon rings must start and end on the same position. An open ring
					// is closed by appending its start; an already closed ring gets the end copied
					// over the start, so both endpoints are exactly equal.
					if (d != 0)
					{
						radLLA.Add(start);
					}
					else
					{
						radLLA[0] = end;
					}

					List<Position> positions = new List<Position>();
					for (int k = 0; k < radLLA.Count; k++)
					{
						positions.Add(new Position(radLLA[k].Latitude, radLLA[k].Longitude, radLLA[k].Altitude));
					}

					LineString line = new LineString(positions);
					Polygon poly = new Polygon(new List<LineString> { line });
					GeoJSON.Net.Feature.Feature feature = new GeoJSON.Net.Feature.Feature(poly);
					
					scoutObject.Features = new GeoJSON.Net.Feature.FeatureCollection(new List<GeoJSON.Net.Feature.Feature> { feature });
					// Stores the updated object back at its index so that later lookups through
					// ScoutObjects see the new polygon.
					ScoutObjects[found] = scoutObject;

					return radLLA.ToArray();
				}
			}
			// Returned when no flag list qualifies or the geojson has no features; GetBaselines
			// turns it into an empty list.
			return new RadGeodetic[0];
		}

		private List<RadGeodetic[]> GetBaselines(RadGeodetic[] zone)
		{
			int count = zone.Length;

			if (count == 0) return new List<RadGeodetic[]>();

			// The conversion to ECEF is used only to find coincident points.
			RadECEFPointF[] ecefPoints = new RadECEFPointF[count];
			for (int i = 0; i < count; i++)
			{
				ecefPoints[i] = GardevelHelper.ConvertLLAtoECEF(zone[i]);
			}

			// distances[i] holds the X/Y distance from point i to point i+1.
			float[] distances = new float[count - 1];
			bool[] endsBaseline = new bool[count];
			endsBaseline[0] = true;
			endsBaseline[count - 1] = true;
			for (int j = 1; j < count; j++)
			{
				distances[j - 1] = GardevelHelper.Distance2D(ecefPoints[j], ecefPoints[j - 1]);
				// A point ends a baseline when the next point lies at the same X/Y position, i.e.
				// a repeated vertex. The last point always ends one, because the loop never
				// reaches endsBaseline[count-1].
				endsBaseline[j - 1] = distances[j - 1] == 0f;
			}
			
			int k = 0;
			List<RadGeodetic> baseline = new List<RadGeodetic>();
			List<RadGeodetic[]> baselines = new List<RadGeodetic[]>();
			// For zone A,B,B',C,A with B' equal to B, endsBaseline is [F,T,F,F,T], which gives
			// baselines [A,B] and [B',C,A]. A single-point zone yields no baseline, because a
			// baseline needs at least two points.
			do
			{
				baseline.Add(zone[k]);
				if (baseline.Count > 1 && endsBaseline[k])
				{
					baselines.Add(baseline.ToArray());
					baseline.Clear();
				}
				k++;
			}
			while (k < count);
			return baselines;
		}
	}
}
