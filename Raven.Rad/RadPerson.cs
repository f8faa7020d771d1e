/*
 * Holds a person's name parts and contact details, filled in by the farm and grower parsers.
 */
namespace Raven.Rad
{
    public class RadPerson
    {
        public string FirstName;
        public string MiddleName;
        public string LastName;
        public string Telephone1;
        public string Telephone2;
        public string Telephone3;
        public string Email;
    }
}
