/*
 * Declares plain data containers with no behaviour of their own. PartCoverageSample is one
 * recorded sample: time, position in two coordinate forms, heading and speed, satellite fix
 * values, machine modes, work width and weather readings. FieldInfo describes a field and gathers
 * its tasks, points of interest, coverage, reference lines and height map. HeightMapInfo holds
 * height map coordinates together with stored statistics.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Mivatix.FM.Classes
{
    /// <summary>
    /// Callback type with no parameters and no return value; nothing in this file raises it.
    /// </summary>
    public delegate void DelayedEventHandler();

    public struct PartCoverageSample
    {
        public DateTime TimeStamp;

        public Mivatix.Crs.Geodetic LLA;

        public Mivatix.Crs.Cartesian XYZ;

        public float Heading;
        public float Speed;
        public int NrSV;
        public byte GpsMode;
        public float DiffAge;

        public byte Direction;
        public byte AtoB;
        public byte SteerMode;
        public byte WorkMode;

        public float WorkWidth;

        public float Temperature;
        public float Humidity;

        public bool IsImplementPosition;
    }

    public struct FieldInfo
    {
        // File or directory path.
        public string Path;
        // Field name.
        public string Name;
        // Person who created the map
        public string Creator;
        // time of creation
        public DateTime Created;
        public bool HasHeightMap;
        // Field area.
        public float Area;
        // List of tasks
        public List<TaskInfo> Tasks;
        // POI's
        public POIInfo[] PointsOfInterest;
        // Coverage map data.
        public CoverageInfo coverageInfo;
        /// <summary>
        /// Nothing in this struct links this flag to coverageInfo, so code that fills one must set
        /// the other to match.
        /// </summary>
        public bool hasCoverageInfo;
        // Reference lines
        public Crs.Geodetic ReferencePoint;
        public List<Crs.Geodetic[]> ReferenceLinesLLA;
        public List<Crs.Cartesian[]> ReferenceLinesXYZ;
        public HeightMapInfo HeightMap;
    }

    /// <summary>
    /// Min, Max and Mean are stored fields and are not computed from Coordinates here, so whoever
    /// fills Coordinates must keep them in step.
    /// </summary>
    public struct HeightMapInfo
    {
        public Mivatix.Crs.Cartesian[] Coordinates;

        public float Min;

        public float Max;

        public float Mean;

        public float GridSize;
    }
}
