/*
 * Decodes a fixed 8-byte session header: 16-bit id, 16-bit operator id, then a raw 32-bit start
 * time stored as read.
 */
using System;

namespace Raven.Rad
{
    public class RadSessionHeader
    {
        public UInt16 Id;
        public UInt16 OperatorId;
        public UInt32 StartTime;

        public void Parse(byte[] data)
        {
            int offset = 0;
            Id = BitConverter.ToUInt16(data, offset); offset += 2;
            OperatorId = BitConverter.ToUInt16(data, offset); offset += 2;
            StartTime = BitConverter.ToUInt32(data, offset);
        }
    }
}
