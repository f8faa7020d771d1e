using System;

namespace Raven.Rad
{
    /// <summary>
    /// Values after RAD_JOB_HEADER are implicit and each follows its predecessor, so
    /// RAD_EXTERNAL_FILE is 101, RAD_OWNER 102 and the last entry 159. Inserting or reordering
    /// members renumbers every later record type.
    /// </summary>
    public enum RecordType : UInt16
    {
        UNDEFINED = 0,
        RAD_JOB_HEADER = 100,
        RAD_EXTERNAL_FILE,
        RAD_OWNER,
        RAD_OPERATOR,
        RAD_GROWER,
        RAD_FARM,
        RAD_FIELD,
        RAD_FIELDCONDITIONS,
        RAD_SESSION_HEADER,
        RAD_SESSION_SUMMARY,
        RAD_COVERAGE_HEADER,
        RAD_COVERAGE_SUMMARY,
        RAD_VEHICLE_REFERENCE,
        RAD_VEHICLE_POINT_DATA,
        RAD_VEHICLE_GPS_STATUS,
        RAD_LASTPASS_POINT_DATA,
        RAD_LASTPASS_POINT_END,
        RAD_EQUIPMENT_SETUP,
        RAD_EQUIPMENT_STATUS,
        RAD_EQUIPMENT_MAP,
        RAD_EQUIPMENT_POINT_DATA,
        RAD_EQUIPMENT_SETTINGS,
        RAD_PRODUCT_DATA,
        RAD_PRODUCT_MIX,
        RAD_PRODUCT_INGREDIENT,
        RAD_PRODUCT_BIN_CHAIN_LINK,
        RAD_PRODUCT_STATIC_DATA,
        RAD_PRODUCT_DYNAMIC_DATA,
        RAD_PLANTER_RATE,
        RAD_PLANTER_VARIETY,
        RAD_PLANTER_STATIC_DATA,
        RAD_PLANTER_DYNAMIC_DATA,
        RAD_WEATHERDATA,
        RAD_WEATHERSNAPSHOT,
        RAD_NDVI_DATA,
        RAD_ISO_ELEMENT_DDI_DATA,
        RAD_ISO_ELEMENT_AVAILABLE_DDIS,
        RAD_BINCHAIN_HEADER,
        RAD_AGX_HEADER,
        RAD_AGX_RECOMMENDATIONDATA,
        RAD_AGX_COMMERCIAL_FERTILIZER,
        RAD_AGX_CUSTOM_FERTILIZER,
        RAD_AGX_PLANTING,
        RAD_AGX_PESTICIDE_BY_PERCENT,
        RAD_AGX_PESTICIDE_BY_AMOUNT,
        RAD_AGX_RECOMMENDATION_TO_AAM_MAPPING,
        RAD_PRODUCT_ACCUBOOM_SETTINGS,
        RAD_DATA_SECTION_MAPPING,
        RAD_DATA_SECTION_DATA,
        RAD_LASTPASS_POINT_DATA_ECEF,
        RAD_EQUIPMENT_POINT_DATA_ECEF,
        RAD_JOB_DATA_HEADER,
        RAD_PRODUCT_NOTES,
        RAD_GENERIC_PRODUCT,
        RAD_ERROR_MESSAGE,
        RAD_GUIDANCE_METRICS,
        RAD_STEERING_METRICS,
        RAD_STEERING_INFO,
        RAD_COMPLETION_REQUIREMENT,
        /// <summary>
        /// New record types go after this entry so existing numbers stay unchanged.
        /// </summary>
        RAD_DATA_SWATH_DATA,
    }

    /// <summary>
    /// Members are numbered from 0 in declaration order, so COMPLETED_JOB is 1 and GEOJSON is 17.
    /// Reordering changes the stored values.
    /// </summary>
    public enum FileType : UInt16
    {
        FILETYPE_UNKNOWN = 0,   /**< \brief Unknown file type */
        COMPLETED_JOB,			/**< \brief CompletedJob */
        COVERAGE_MAP,			/**< \brief Coverage Map */
        GUIDANCE_LINE,			/**< \brief Guidance Line */
        RX_MAP,					/**< \brief Rx Map */
        SPRAY_ZONE,				/**< \brief Spray Zone */
        BOUNDARIES,				/**< \brief Boundaries File */
        WORK_ORDER,				/**< \brief Work Order File */
        SCOUT,					/**< \brief Scout File */
        JOB_PROFILE,			/**< \brief Job Profile File */
        PRODUCT_CONFIG,			/**< \brief Product Configuration File */
        MACHINE_CONFIG,			/**< \brief Machine Configuration File */
        USER_PROFILE,			/**< \brief User Profile */
        FIELD_CMP_REPROGRAMMING,/**< \brief Field SC/CMP file for firmware update */
        GFF_FOLDER_STRUCT,		/**< \brief Folder structures that follow GFF requirements */
        SLINGSHOT_ARCHIVE,		/**< \brief Zip archive file type */
        SCOUTGROUP,				/**< \brief ScoutGroup file type */
        GEOJSON,				/**< \brief GEOJSON file type */
    }

    /// <summary>
    /// Every member has an explicit value, and declaration order does not match numeric order:
    /// GRAN_5 is 9 while SPINNER is 5. Iterating by declaration does not follow the numbers.
    /// </summary>
    public enum ProductType : UInt16
    {
        LIQUID = 0,			/**< Liquid product type */
        GRAN_1 = 1,			/**< Granule product type 1 */
        GRAN_2 = 2,			/**< Granule product type 2 */
        GRAN_3 = 3,			/**< Granule product type 3 */
        GRAN_4 = 4,			/**< Granule product type 4 */
        GRAN_5 = 9,			/**< Granule product type 5 */
        SPINNER = 5,		/**< Spinner product type */
        NH3 = 6,			/**< Anhydrous Amonia product type */
        NH3_BOOST = 7,		/**< Anhydrous Amonia booster product type */
        LIQUID_3WAY_BOOM = 8,	/**<Liquid 3 way boom product type  */ //So far only used in turf industry
        LIQUID_INJECTION = 10,	/**<Liquid injection product type  */
        PROD_SETTING_UNKNOWN = 11,/**<Unknown product type used because bin_range max is 15. */
        HPPLUS = 12,		/**< HPPlus prodcut type */
    }

    /// <summary>
    /// Latitude and longitude are double precision, but altitude is only single.
    /// </summary>
    public struct RadGeodetic
    {
       public double Latitude;
        public double Longitude;
        public float Altitude;
    }

    public struct RadECEFPoint
    {
        public double X;
        public double Y;
        public double Z;
    }

    /// <summary>
    /// Single-precision counterpart of RadECEFPoint.
    /// </summary>
    public struct RadECEFPointF
    {
        public float X;
        public float Y;
        public float Z;
    }

    /// <summary>
    /// Pairs a 16-bit DDI code with a 32-bit value.
    /// </summary>
    public struct RadDDIMappedValue
    {
        public UInt16 DDI;
        public UInt32 Value;
    }
    /// <summary>
    /// The parsers fill this only in part. RadField sets only Township, County and State, and
    /// RadFarm and RadGrower set every member except Township. Members that are not set stay null.
    /// </summary>
    public struct RadAddress
    {
        public string Address1;
        public string Address2;
        public string City;
        public string County;
        public string State;
        public string Country;
        public string PostalCode;
        public string Township;
    }
}
