/*
 * Decodes a product rate record for one coverage. A fixed block of rates, thresholds, colours,
 * flags and ids comes first. It is followed by a length-prefixed provider name, a product type,
 * three counted arrays and a tail of optional fields. The read order differs from the field
 * declarations: RatioRate and Injection follow WeightBased, PressureBased comes after the provider
 * name, and CountBased is read last.
 */
using System;
using System.Text;

namespace Raven.Rad
{
    public class RadProductData
    {
        public ushort CoverageId;
        public float DefaultRate;
        public float RateLowThreshold;
        public float RateHighThreshold;
        public uint LowColor;
        public uint OkayColor;
        public uint HighColor;
        public bool VolumeBased;
        public bool WeightBased;
        public bool PressureBased;
        public bool CountBased;
        public bool RatioRate;
        public bool Injection;
        public ushort RxMapId;
        public ushort RateColumnIndex;
        public float ConversionFactor;
        public byte RateProviderId;
        public string RateProviderName;
        public ProductType Type;
        public uint[] ProductColors;
        public float[] PressureThresholds;
        public uint[] PressureColors;
        public byte RateTranslationId;
        public ushort IsoActualDDI;
        public bool IsGeneralProduct;
        public string ProductGuid;

        public void Parse(byte[] data)
        {
            int pos = 0;
            CoverageId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            DefaultRate = BitConverter.ToSingle(data, pos);
            pos += 4;
            RateLowThreshold = BitConverter.ToSingle(data, pos);
            pos += 4;
            RateHighThreshold = BitConverter.ToSingle(data, pos);
            pos += 4;
            LowColor = BitConverter.ToUInt32(data, pos);
            pos += 4;
            OkayColor = BitConverter.ToUInt32(data, pos);
            pos += 4;
            HighColor = BitConverter.ToUInt32(data, pos);
            pos += 4;
            // VolumeBased through Injection take one byte each, and nonzero means true.
            VolumeBased = BitConverter.ToBoolean(data, pos);
            pos += 1;
            WeightBased = BitConverter.ToBoolean(data, pos);
            pos += 1;
            RatioRate = BitConverter.ToBoolean(data, pos);
            pos += 1;
            Injection = BitConverter.ToBoolean(data, pos);
            pos += 1;
            RxMapId = BitConverter.ToUInt16(data, pos);
            pos += 2;
            RateColumnIndex = BitConverter.ToUInt16(data, pos);
            pos += 2;
            ConversionFactor = BitConverter.ToSingle(data, pos);
            pos += 4;
            RateProviderId = data[pos];
            pos += 1;
            // The provider name's byte count sits at offset 39 and the name starts at 41. A 5-byte
            // name puts PressureBased at 46, Type at 47 and the ProductColors count at 49.
            ushort len = BitConverter.ToUInt16(data, pos);
            pos += 2;
            RateProviderName = Encoding.UTF8.GetString(data, pos, len);
            pos += len;
            PressureBased = BitConverter.ToBoolean(data, pos);
            pos += 1;
            // The cast does not check that the number is a defined ProductType member.
            Type = (ProductType) BitConverter.ToUInt16(data, pos);
            pos += 2;
            // Each of the three arrays is a ushort count followed by that many 4-byte values. For
            // example, 2 colours, 3 thresholds and 3 pressure colours add 6 + 8 + 12 + 12 = 38
            // bytes.
            ushort length = BitConverter.ToUInt16(data, pos);
            pos += 2;

            ProductColors = new uint[length];
            for (int i = 0; i < length; i++)
            {
                ProductColors[i] = BitConverter.ToUInt32(data, pos);
                pos += 4;
            }
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            PressureThresholds = new float[length];
            for (int i = 0; i < length; i++)
            {
                PressureThresholds[i] = BitConverter.ToSingle(data, pos);
                pos += 4;
            }
            length = BitConverter.ToUInt16(data, pos);
            pos += 2;
            PressureColors = new uint[length];
            for (int i = 0; i < length; i++)
            {
                PressureColors[i] = BitConverter.ToUInt32(data, pos);
                pos += 4;
            }
            RateTranslationId = data[pos];
            pos += 1;

            // A record may end after RateTranslationId, and each optional field after it is read
            // only while bytes remain. On an early return, the fields not reached keep whatever
            // the instance already held. That is the default on a fresh object, but it can be an
            // earlier record's value when the same instance is parsed again.
            if (data.Length <= pos)
            {
                return;
            }
            IsoActualDDI = BitConverter.ToUInt16(data, pos);
            pos += 2;
            if (data.Length <= pos)
            {
                return;
            }
            IsGeneralProduct = BitConverter.ToBoolean(data, pos);
            pos += 1;
            if (data.Length <= pos)
            {
                return;
            }
            // ProductGuid uses the same layout as the provider name: a ushort byte count followed
            // by UTF-8 bytes.
            len = BitConverter.ToUInt16(data, pos);
            pos += 2;
            ProductGuid = Encoding.UTF8.GetString(data, pos, len);
            pos += len;
            if (data.Length <= pos)
            {
                return;
            }
            CountBased = BitConverter.ToBoolean(data, pos);
        }
    }
}
