/*
 * Holds one job's headers, grower, farm and field plus a list of sessions and weather snapshots.
 * Session records pass through ParseSessionHeader, which may append and select a new session.
 * Later summary and file records then land in whichever session is active. Each weather record
 * replaces LastWeatherSnapshot and is also appended to a private history.
 */
using System.Collections.Generic;

namespace Raven.Rad
{
    public class RadJob
    {
        public RadFileHeader Header;
        
        public RadJobDataHeader JobDataHeader;
        public RadVehicleReference Reference;
        public RadGrower Grower;
        public RadFarm Farm;
        public RadField Field;

        public RadWeatherData LastWeatherSnapshot;
        private List<RadWeatherData> WeatherSnapshots;

        private int sessionIndex = 0;
        /// <summary>
        /// Starts with one placeholder session so ActiveSession is valid before any header is
        /// parsed.
        /// </summary>
        public List<RadSession> Sessions = new List<RadSession> { new RadSession() };
        public RadSession ActiveSession => Sessions[sessionIndex];
        public ushort ActiveSessionId
        {
            // The id is used directly as the list index, so session ids must match positions in
            // Sessions; an id past the end makes ActiveSession throw.
            set => sessionIndex = value;
        }
        public RadSwathData LastSwathData;
        public RadVehiclePointData LastVehiclePointData;

        public RadJob()
        {
            Header = new RadFileHeader();
            JobDataHeader = new RadJobDataHeader();
            Reference = new RadVehicleReference();
            Grower = new RadGrower();
            Farm = new RadFarm();
            Field = new RadField();
            LastVehiclePointData = new RadVehiclePointData();
            LastSwathData = new RadSwathData();
            LastWeatherSnapshot = new RadWeatherData();
            WeatherSnapshots = new List<RadWeatherData>();
        }
        public void ParseSessionHeader(byte[] recordData)
        {
            RadSessionHeader header = new RadSessionHeader();
            header.Parse(recordData);
            // A header whose id is not yet in any session appends a new session and moves the
            // index forward by one. A known id leaves the index alone, so the record is parsed
            // into the session that is currently active.
            if(!Sessions.Exists(x => x.Header.Id == header.Id))
            {
                ++sessionIndex;
                Sessions.Add(new RadSession());
            }
            ActiveSession.Header.Parse(recordData);
        }
        public void ParseSessionSummary(byte[] recordData)
        {
            ActiveSession.Summary.Parse(recordData);
        }

        public void ParseSessionExternalFile(byte[] recordData)
        {
            RadExternalFile file = new RadExternalFile();
            file.Parse(recordData);
            ActiveSession.Files.Add(file);
        }

        public void ParseWeatherData(byte[] recordData)
        {
            RadWeatherData snapshot = new RadWeatherData();
            snapshot.Parse(recordData);
            LastWeatherSnapshot = snapshot;
            WeatherSnapshots.Add(LastWeatherSnapshot);
        }
    }
}
