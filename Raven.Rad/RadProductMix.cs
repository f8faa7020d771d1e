/*
 * Decodes a product mix record: ushort id and coverage id, three length-prefixed UTF-8 strings, a
 * ushort carrier id, a liquid flag and an optional trailing GUID string.
 */
using System;
using System.Text;

namespace Raven.Rad
{
    public class RadProductMix
    {
        public ushort Id;
        public ushort CoverageId;
        public string Name;
        public string DisplayName;
        public string CarrierName;
        public ushort CarrierId;
        public bool Liquid;
        public string ProductGuid;

        public void Parse(byte[] data)
        {
            int index = 0;
            Id = BitConverter.ToUInt16(data, index);
            index += 2;
            CoverageId = BitConverter.ToUInt16(data, index);
            index += 2;
            // Each string is a ushort byte count followed by the bytes, and index advances by 2
            // plus the count; a 7-byte name moves it from 4 to 13.
            ushort length = BitConverter.ToUInt16(data, index);
            index += 2;
            Name = Encoding.UTF8.GetString(data, index, length);
            index += length;
            length = BitConverter.ToUInt16(data, index);
            index += 2;
            DisplayName = Encoding.UTF8.GetString(data, index, length);
            index += length;
            length = BitConverter.ToUInt16(data, index);
            index += 2;
            CarrierName = Encoding.UTF8.GetString(data, index, length);
            index += length;
            CarrierId = BitConverter.ToUInt16(data, index);
            index += 2;
            Liquid = BitConverter.ToBoolean(data, index);
            index += 1;

            // ProductGuid appears only in longer records. When the record stops after Liquid,
            // ProductGuid keeps its prior value, which is null on a fresh instance.
            if (data.Length <= index)
            {
                return; // otherwise we've reached the end of our file
            }
            length = BitConverter.ToUInt16(data, index);
            index += 2;
            ProductGuid = Encoding.UTF8.GetString(data, index, length);
        }
    }
}
