/*
 * Decodes a session summary record: id, stop time, two file ids, two flags, a guidance type and an
 * optional completion flag.
 */
using System;

namespace Raven.Rad
{
    public class RadSessionSummary
    {
        public ushort SessionId;
        public uint StopTime;
        public ushort LastScoutFileId;
        public ushort LastGuidanceFileId;
        public ushort LastGuidanceType;
        public bool HasWeatherData;
        public bool HasNdviData;
        public bool IsCompleted;

        public void Parse(byte[] data)
        {
            int pos = 0;
            SessionId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            StopTime = BitConverter.ToUInt32(data, pos);
            pos += 4;
            LastScoutFileId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            LastGuidanceFileId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            HasWeatherData = BitConverter.ToBoolean(data, pos);
            pos += 1;
            HasNdviData = BitConverter.ToBoolean(data, pos);
            pos += 1;
            // LastGuidanceType is read at offset 12, after the two flags, which is not its
            // declaration order.
            LastGuidanceType = BitConverter.ToUInt16(data, pos);
            pos += 2;
            // The fixed part is 14 bytes. IsCompleted is read only from longer records and
            // otherwise keeps its prior value.
            if(data.Length > pos)
            {
                IsCompleted = BitConverter.ToBoolean(data, pos);
            }
        }
    }
}
