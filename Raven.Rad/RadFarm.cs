/*
 * Decodes a farm record made of 18 consecutive strings. Each string is a 16-bit byte count
 * followed by that many UTF-8 bytes. The strings are spread over the farm's own fields, the Owner
 * person and the Location address, in the fixed order Parse reads them.
 */
using System;
using System.Text;

namespace Raven.Rad
{
    public class RadFarm
    {
        public string Name;
        public string Id;
        public string Comment;
        public string Company;
        public RadPerson Owner;
        public RadAddress Location;

        /// <summary>
        /// Owner is a class and must exist before Parse writes its fields. Location is a struct, so
        /// this only resets it to default values.
        /// </summary>
        public RadFarm()
        {
            this.Owner = new RadPerson();
            this.Location = new RadAddress();
        }

        public void Parse(byte[] data)
        {
            // If every string is empty the record is 36 bytes: 18 length prefixes of 2 bytes each.
            // Any bytes after Email are ignored.
            int offset = 0;
            UInt16 length = BitConverter.ToUInt16(data, offset); offset += 2;
            Name = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Id = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Comment = Encoding.UTF8.GetString(data, offset, length); offset += length;
            // The three owner name parts sit between Comment and Company. The owner's phone
            // numbers and email come only after the whole address.
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Owner.FirstName = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Owner.MiddleName = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Owner.LastName = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Company = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            // Location is a field, not a property, so these assignments change the stored struct
            // in place. Township is never read here and stays null.
            Location.Address1 = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Location.Address2 = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Location.City = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Location.County = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Location.State = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Location.Country = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Location.PostalCode = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Owner.Telephone1 = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Owner.Telephone2 = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            Owner.Telephone3 = Encoding.UTF8.GetString(data, offset, length); offset += length;
            length = BitConverter.ToUInt16(data, offset); offset += 2;
            // The last string does not advance the offset because nothing follows it.
            Owner.Email = Encoding.UTF8.GetString(data, offset, length);

        }
    }
}
