/*
 * Plain data structs for a device manifest; Manifest carries identity, platform, version and
 * grower, farm and field names, with Json.NET writing Hardware under the key "hw".
 */
using System;
using Newtonsoft.Json;

namespace Raven.Gardevel
{
    public struct DeviceInfo
    {
        public string itu;

        public string rvn_uuid;

        public string rvn_hwid;

        public string rvn_sw_pn;
    }

    public struct Manifest
    {
        public Guid Id;

        public DeviceInfo dev;

        public string Platform;

        public string Version;

        public string Grower;

        public string Farm;

        public string Field;

        [JsonProperty("hw")]
        public string Hardware;
    }
}
