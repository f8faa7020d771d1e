/*
 * Holds one session's header, summary, external files and its lists of coverages and equipment.
 * Each list starts with one placeholder and keeps an index to its active entry.
 * ParseCoverageHeader and ParseEquipmentSetup append an entry and advance that index when a new id
 * appears. Every other coverage and equipment Parse method writes into the active entry, so those
 * records must follow the matching header or setup record. Point data instead goes to the
 * equipment found by id.
 */
using System.Collections.Generic;

namespace Raven.Rad
{
    public class RadSession
    {
        public RadSessionHeader Header;
        public RadSessionSummary Summary;

        private int coverageIndex = 0;
        /// <summary>
        /// The placeholder coverage keeps ActiveCoverage valid before any coverage header is
        /// parsed.
        /// </summary>
        public List<RadCoverage> Coverage = new List<RadCoverage> { new RadCoverage() };

        private int equipmentIndex = 0;
        public List<RadEquipment> Equipment = new List<RadEquipment> { new RadEquipment() };
        public List<RadExternalFile> Files;

        public RadCoverage ActiveCoverage => Coverage[coverageIndex];
        public RadEquipment ActiveEquipment => Equipment[equipmentIndex];

        public RadSession()
        {
            Header = new RadSessionHeader();
            Summary = new RadSessionSummary();
            Files = new List<RadExternalFile>();
        }

        public void ParseCoverageHeader(byte[] recordData)
        {
            RadCoverageHeader header = new RadCoverageHeader();
            header.Parse(recordData);
            // The header is first parsed into a temporary only to read its id. An unknown id
            // appends a coverage and moves the index forward by one. A known id leaves the index
            // alone, so the header is reparsed into whichever coverage is active.
            if(!Coverage.Exists(x => x.Header.Id == header.Id))
            {
                ++coverageIndex;
                Coverage.Add(new RadCoverage());
            }
            ActiveCoverage.Header.Parse(recordData);
        }

        public void ParseCoverageSummary(byte[] recordData)
        {
            ActiveCoverage.Summary.Parse(recordData);
        }

        public void ParseProductData(byte[] recordData)
        {
            ActiveCoverage.ProductData.Parse(recordData);
        }

        public void ParseProductDynamicData(byte[] recordData)
        {
            ActiveCoverage.ProductDynamicData.Parse(recordData);
        }

        public void ParseProductStaticData(byte[] recordData)
        {
            ActiveCoverage.ProductStaticData.Parse(recordData);
        }

        public void ParseProductMix(byte[] recordData)
        {
            ActiveCoverage.ProductMix.Parse(recordData);
        }

        public void ParseGenericProduct(byte[] recordData)
        {
            ActiveCoverage.GeneralProduct.Parse(recordData);
        }

        public void ParsePlanterVariety(byte[] recordData)
        {
            ActiveCoverage.PlanterVariety.Parse(recordData);
        }

        public void ParseProductNotes(byte[] recordData)
        {
            ActiveCoverage.ProductNotes.Parse(recordData);
        }

        public void ParseAccuboomSettings(byte[] recordData)
        {
            ActiveCoverage.AccuboomSettings.Parse(recordData);
        }

        public void ParseEquipmentSetup(byte[] recordData)
        {
            RadEquipmentSetup setup = new RadEquipmentSetup();
            setup.Parse(recordData);
            // Follows the same scheme as coverage headers, keyed by Setup.Id: an equipment id seen
            // for the first time becomes the new active entry.
            if (!Equipment.Exists(x => x.Setup.Id == setup.Id))
            {
                ++equipmentIndex;
                Equipment.Add(new RadEquipment());
            }
            ActiveEquipment.Setup.Parse(recordData);
        }

        public void ParseEquipmentStatus(byte[] recordData)
        {
            ActiveEquipment.Status.Parse(recordData);
        }

        public void ParseEquipmentSettings(byte[] recordData)
        {
            ActiveEquipment.Settings.Parse(recordData);
        }

        public ushort ParseEquipmentPointData(byte[] recordData)
        {
            RadEquipmentPointDataECEF data = new RadEquipmentPointDataECEF();
            data.Parse(recordData);

            // Looked up by id rather than by the active index. A matching equipment must already
            // exist; otherwise Find returns null and the assignment throws a
            // NullReferenceException.
            Equipment.Find(equipment => equipment.Id == data.EquipmentId).LastPoint = data;
            return data.EquipmentId;
        }

        public ushort Id => Header.Id;
        /// <summary>
        /// int arithmetic turns the zero-based id into a one-based number without wrapping.
        /// </summary>
        public int DisplayId => Id + 1;
    }
}
