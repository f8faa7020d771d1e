/*
 * Decodes product notes: ushort product id and coverage id, then two length-prefixed UTF-8 strings
 * for the product GUID and the note text.
 */
using System;
using System.Text;

namespace Raven.Rad
{
    public class RadProductNotes
    {
        public ushort ProductId;
        public ushort CoverageId;
        /// <summary>
        /// Both strings start empty rather than null, so readers get text even before Parse runs.
        /// </summary>
        public string ProductGuid = string.Empty;
        public string Notes = string.Empty;

        public void Parse(byte[] data)
        {
            int pos = 0;
            ProductId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            CoverageId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            ushort len = BitConverter.ToUInt16(data, pos);
            pos += 2;
            ProductGuid = Encoding.UTF8.GetString(data, pos, len);
            pos += len;
            len = BitConverter.ToUInt16(data, pos);
            pos += 2;
            Notes = Encoding.UTF8.GetString(data, pos, len);
        }
    }
}
