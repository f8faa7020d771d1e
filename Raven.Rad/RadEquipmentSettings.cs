/*
 * Decodes equipment settings: a 16-bit equipment id, four length-prefixed UTF-8 strings in a fixed
 * order, then a trailing 32-bit float height.
 */
using System;
using System.Text;

namespace Raven.Rad
{
    public class RadEquipmentSettings
    {
        public UInt16 EquipmentId;
        public string TipType;
        public string TipSpacing;
        public string TipPressure;
        public string TipSize;
        public float Height;

        public void Parse(byte[] data)
        {
            int offset = 0;
            EquipmentId = BitConverter.ToUInt16(data, offset); offset += 2;
            UInt16 length = BitConverter.ToUInt16(data, offset); offset += 2;
            TipType = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            TipSpacing = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            TipPressure = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            TipSize = Encoding.UTF8.GetString(data, offset, length); offset += length;
            // The height's position depends on the four string lengths: 10 plus their sum. For
            // example, strings of 3, 2, 0 and 4 bytes put it at offset 19.
            Height = BitConverter.ToSingle(data, offset);
        }
    }
}
