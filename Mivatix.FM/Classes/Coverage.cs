using System;
using Mivatix.Crs;

namespace Mivatix.FM.Classes
{
	/// <summary>
	/// Beschrijft de invloed van de machine(s) op het veld
	/// </summary>
	public struct CoverageInfo
	{
		/// <summary>
		/// Naam van de machine(s)
		/// </summary>
		public string Name;
		/// <summary>
		/// Oppervlakte van het deel met overlappingen
		/// </summary>
		public double TotalArea { get; set; }
		/// <summary>
		/// Tijdsduur van het deel met overlappingen
		/// </summary>
		public TimeSpan TotalDuration { get; set; }

		/// <summary>
		/// Oppervlakte van het deel zonder overlappingen
		/// </summary>
		public PartCoverageInfo PartCoverage;
	}

    /// <summary>
    /// Beschrijft een punt van interesse (Point Of Interest)
    /// </summary>
    public struct POIInfo
    {
        /// <summary>
        /// Id
        /// </summary>
        public string Id;
        
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// Color
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// Scale
        /// </summary>
        public string Scale { get; set; }

        /// <summary>
        /// Position in geographic coordinates
        /// </summary>
        public Geodetic LLA { get; set; }

        /// <summary>
        /// Position in cartesian coordinates
        /// </summary>
        public Cartesian XYZ { get; set; }
    }
}
