/*
 * Groups the product records of one coverage: header, summary, mix, ingredients, rate data,
 * planter variety, general product, notes, Accuboom settings and per-equipment data keyed by a
 * ushort id. The constructor allocates every member, so RadSession's Parse methods can write into
 * ActiveCoverage's sub-objects without null checks.
 */
using System.Collections.Generic;

namespace Raven.Rad
{
    public class RadCoverage
    {
        public RadCoverageHeader Header;
        public RadCoverageSummary Summary;
        public RadProductMix ProductMix;
        public RadProductData ProductData;
        public List<RadProductIngredient> ProductIngredients;
        public RadProductStaticData ProductStaticData;
        public RadProductDynamicData ProductDynamicData;
        public RadPlanterVariety PlanterVariety;
        public RadGeneralProduct GeneralProduct;
        public RadProductNotes ProductNotes;
        public RadProductAccuboomSettings AccuboomSettings;
        public Dictionary<ushort, RadEquipmentProductData> EquipmentData;

        /// <summary>
        /// Each sub-record is created once here and then filled in place by Parse, so a second
        /// record of the same kind overwrites the first. ProductIngredients and EquipmentData start
        /// empty.
        /// </summary>
        public RadCoverage()
        {
            Header = new RadCoverageHeader();
            Summary = new RadCoverageSummary();
            ProductMix = new RadProductMix();
            ProductData = new RadProductData();
            ProductStaticData = new RadProductStaticData();
            ProductDynamicData = new RadProductDynamicData();
            ProductIngredients = new List<RadProductIngredient>();
            PlanterVariety = new RadPlanterVariety();
            ProductNotes = new RadProductNotes();
            GeneralProduct = new RadGeneralProduct();
            AccuboomSettings = new RadProductAccuboomSettings();
            EquipmentData = new Dictionary<ushort, RadEquipmentProductData>();
        }
    }
}
