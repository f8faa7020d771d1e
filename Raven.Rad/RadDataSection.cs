/*
 * Pairs a data-section mapping with a table of DDI values; the constructor creates both, so
 * neither starts null.
 */
using System.Collections.Generic;

namespace Raven.Rad
{
    public class RadDataSection
    {
        public RadDataSectionMapping Mapping;
        public Dictionary<ushort, uint> DdiValues;

        public RadDataSection()
        {
            Mapping = new RadDataSectionMapping();
            DdiValues = new Dictionary<ushort, uint>();
        }
    }
}
