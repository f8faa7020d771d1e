/*
 * Decodes an equipment setup record into two arrays of geometry structs plus ISO device
 * identifiers. The buffer holds a section count and the sections, then a row-unit count and the
 * row units, then the device fields and a length-prefixed UTF-8 string. The width and count
 * properties read the section array that Parse fills.
 */
using System;
using System.Text;

namespace Raven.Rad
{
    /// <summary>
    /// One boom section as stored on the wire: three floats, 12 bytes per entry.
    /// </summary>
    public struct RadEquipmentSection
    {
        public float RightOffset;
        public float AftOffset;
        public float Width;
    }
    /// <summary>
    /// One row unit as stored on the wire, 16 bytes per entry, tied to its section by
    /// BoomSectionId.
    /// </summary>
    public struct RadRowUnit
    {
        public UInt16 BoomSectionId;
        public float RightOffset;
        public float AftOffset;
        public float Width;
        public UInt16 IsoDeviceElementId;
    }
    public class RadEquipmentSetup
    {
        public ushort Id;
        public RadEquipmentSection[] EquipmentSetup;
        public RadRowUnit[] RowUnits;
        public UInt64 IsoDeviceName;
        public UInt16 IsoDeviceId;
        public string ImplementUuid;
        public UInt16 IsoElementNum;

        /// <summary>
        /// Sums the Width of every section. The result is 0 before Parse or when the record has
        /// zero sections.
        /// </summary>
        public float TotalWidth
        {
            get
            {
                float total = 0;
                if (EquipmentSetup != null)
                {
                    foreach (RadEquipmentSection section in EquipmentSetup)
                    {
                        total += section.Width;
                    }
                }
                return total;    
            }
        }

        /// <summary>
        /// Unlike TotalWidth, this has no null check, so it needs Parse to have set EquipmentSetup
        /// first.
        /// </summary>
        public int SectionCount
        {
            get
            {
                return EquipmentSetup.Length;
            }
        }


        public void Parse(byte[] data)
        {
            int offset = 0;
            Id = BitConverter.ToUInt16(data, offset); offset += 2;
            UInt16 numBoomSections = BitConverter.ToUInt16(data, offset); offset += 2;
            // With zero sections this is an empty array and the loop reads nothing.
            EquipmentSetup = new RadEquipmentSection[numBoomSections];

            for (int i = 0; i < numBoomSections; i++)
            {
                EquipmentSetup[i].RightOffset = BitConverter.ToSingle(data, offset); offset += 4;
                EquipmentSetup[i].AftOffset = BitConverter.ToSingle(data, offset); offset += 4;
                EquipmentSetup[i].Width = BitConverter.ToSingle(data, offset); offset += 4;
            }

            // The row-unit count sits at 4 plus 12 per section. With 2 sections it is at offset
            // 28, and the row units start at 30.
            UInt16 numRowUnits = BitConverter.ToUInt16(data, offset); offset += 2;
            RowUnits = new RadRowUnit[numRowUnits];
            for (int i = 0; i < numRowUnits; i++)
            {
                RowUnits[i].BoomSectionId = BitConverter.ToUInt16(data, offset); offset += 2;
                RowUnits[i].RightOffset = BitConverter.ToSingle(data, offset); offset += 4;
                RowUnits[i].AftOffset = BitConverter.ToSingle(data, offset); offset += 4;
                RowUnits[i].Width = BitConverter.ToSingle(data, offset); offset += 4;
                RowUnits[i].IsoDeviceElementId = BitConverter.ToUInt16(data, offset); offset += 2;
            }

            // Continuing that example, with one row unit (16 bytes, 30 to 45) the 64-bit device
            // name is read at 46.
            IsoDeviceName = BitConverter.ToUInt64(data, offset); offset += 8;

            IsoDeviceId = BitConverter.ToUInt16(data, offset); offset += 2;
            UInt16 length = BitConverter.ToUInt16(data, offset); offset += 2;
            ImplementUuid = Encoding.UTF8.GetString(data, offset, length); offset += length;

            // IsoElementNum is read only when bytes remain after the UUID. Otherwise the field
            // keeps its previous value, which is 0 on a new instance.
            if (data.Length > offset)
                IsoElementNum = BitConverter.ToUInt16(data, offset);
        }
    }
}
