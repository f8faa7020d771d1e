/*
 * Holds per-equipment product mapping and data sections. There is no constructor here, so every
 * field starts null.
 */
using System.Collections.Generic;

namespace Raven.Rad
{
    public class RadEquipmentProductData
    {
        public RadEquipmentMap EquipmentMap;
        public List<bool> AdjacentSections;
        public Dictionary<ushort, RadDataSection> DataSections;
        public List<ushort> SectionToDataSectionMapping;
    }
}
