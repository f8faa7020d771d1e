/*
 * Types for scouted map objects and the timed events recorded for them. Json.NET writes both Type
 * properties as enum member names under the key "type", so renaming a member changes the JSON
 * text, while reordering changes only the numeric values.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Raven.Gardevel
{
    public enum EventType
    {
        Start,
        Stop,
        OnChange
    }

    public enum ScoutObjectType
    {
        OperationZone,
        BoundaryZone,
        SprayZone,
        NoSprayZone,
        InfoZone,
        Flag,
        Line,
        ManualSectionTransition,
        PointOfInterest,
        FlagList
    }

    public struct Event
    {
        [JsonProperty("type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public EventType Type { get; set; }

        public Location Position;

        public int RadRecord;

        public DateTime Time;
    }

    public struct ScoutObject
    {
        public bool Active;

        public float Area;

        public Guid BlobId;

        public Guid FieldId;

        public Guid Id;

        public Guid OtherManualSectionTransitionId;

        public string Name;

        public string Path;

        public Location Centroid;

        [JsonProperty("type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ScoutObjectType Type { get; set; }

        /// <summary>
        /// Holds geometry as a GeoJSON.Net FeatureCollection rather than the Feature and
        /// OperationZone structs defined in this namespace.
        /// </summary>
        public GeoJSON.Net.Feature.FeatureCollection Features;
    }
}
