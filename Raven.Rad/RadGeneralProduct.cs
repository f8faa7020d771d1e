/*
 * Decodes a general product record: id and coverage id, three length-prefixed UTF-8 strings, then
 * a fixed run of six name/value string pairs.
 */
using System.Collections.Generic;
using System;
using System.Text;

namespace Raven.Rad
{
    public class RadGeneralProduct
    {
        public ushort Id;
        public ushort CoverageId;
        public string Name;
        public string DisplayName;
        public string ProductGuid;
        public KeyValuePair<string, string>[] GenericFields;

        public void Parse(byte[] data)
        {
            int pos = 0;
            Id = BitConverter.ToUInt16(data, pos);
            pos += 2;
            CoverageId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            // Each string is a ushort byte count followed by the bytes, so a 4-byte name moves pos
            // by 6.
            ushort length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            Name = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            DisplayName = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            ProductGuid = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            // The record always carries exactly six pairs and the array is sized to match. A
            // record holding fewer pairs makes a read pass the buffer end and throw.
            GenericFields = new KeyValuePair<string, string>[6];
            for (int i = 0; i < 6; i++)
            {
                length = BitConverter.ToUInt16(data, pos);
                pos += 2;
                string attributeName = Encoding.UTF8.GetString(data, pos, length);
                pos += length;
                length = BitConverter.ToUInt16(data, pos);
                pos += 2;
                string attributeValue = Encoding.UTF8.GetString(data, pos, length);
                pos += length;

                // Pairs keep their record order, so GenericFields[0] is the first name/value pair
                // read.
                GenericFields[i] = new KeyValuePair<string, string>(attributeName, attributeValue);
            }
        }
    }
}
