/*
 * Decodes one ingredient of a product mix: three ushort ids, a series of length-prefixed UTF-8
 * strings with a ushort type id among them, a float rate, a liquid flag and a trailing GUID
 * string.
 */
using System;
using System.Text;

namespace Raven.Rad
{
    public class RadProductIngredient
    {
        public ushort Id;
        public ushort MixId;
        public ushort CoverageId;
        public string Name;
        public string Company;
        public string Type;
        public ushort TypeId;
        public string CreationId;
        public string RevisionId;
        public string OriginationId;
        public string Registration;
        public float Rate;
        public bool IsLiquid;
        public string IngredientGuid;

        public void Parse(byte[] data)
        {
            int pos = 0;
            Id = BitConverter.ToUInt16(data, pos);
            pos += 2;
            MixId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            CoverageId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            // Each string is a ushort byte count followed by that many UTF-8 bytes, and pos moves
            // by 2 plus the count; a count of 0 gives an empty string.
            ushort length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            Name = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            Company = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            Type = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            // TypeId is a fixed 2-byte field between the Type string and CreationId, so its offset
            // depends on the three strings before it. With Name 4, Company 0 and Type 6 bytes, it
            // is read at 6 + 6 + 2 + 8 = 22.
            TypeId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            CreationId = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            RevisionId = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            OriginationId = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            Registration = Encoding.UTF8.GetString(data, pos, length);
            pos += length;
            Rate = BitConverter.ToSingle(data, pos);
            pos += 4;
            // Any nonzero byte marks the ingredient as liquid.
            IsLiquid = BitConverter.ToBoolean(data, pos);
            pos += 1;
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            IngredientGuid = Encoding.UTF8.GetString(data, pos, length);
        }
    }
}
