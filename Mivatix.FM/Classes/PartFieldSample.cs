using Mivatix.Common;
using Mivatix.Crs;
using System;
using System.Globalization;

namespace Mivatix.FM.Classes
{
	/// <summary>
	/// Beschrijft een sample van een deelveld
	/// </summary>
	public struct PartFieldSample
	{
		/// <summary>
		/// Tijdstip van de sample
		/// </summary>
		public DateTime TimeStamp;
		/// <summary>
		/// Positie als geodetische coördinaten
		/// </summary>
		public Geodetic LLA;
		/// <summary>
		/// Positie als (geprojecteerde) cartesiaanse coördinaten
		/// </summary>
		public Cartesian XYZ;
		/// <summary>
		/// Status van de taak
		/// </summary>
		public TaskStatus Status;
		/// <summary>
		/// Type correctie bij het gps-signaal
		/// </summary>
		public byte GpsMode;
		/// <summary>
		/// Aantal gebruikte satellieten
		/// </summary>
		public byte NrSV;
		/// <summary>
		/// Autosteer Mode
		/// </summary>
		public byte SteeringMode;
		/// <summary>
		/// Work Mode
		/// </summary>
		public byte OperationMode;
		/// <summary>
		/// (-1:planten-afplanten; 0x7FFF:onbekende rijnr; x:rijnr x)
		/// </summary>
		public int RowNumber;
		/// <summary>
		/// Werkbeoordeling
		/// </summary>
		public float Rating;
		/// <summary>
		/// 1e variabel
		/// </summary>
		public float Var1;
		/// <summary>
		/// 2e variabel
		/// </summary>
		public float Var2;

		public float Heading;

		//true if RecordDate is implement position and false if is antenna 
		public bool IsImplementPosition;
       
        /// <summary>
		/// Maakt een korte tekststring van het bericht
		/// </summary>
		/// <returns>Tekst</returns>
		public string ToShortString()
		{
			double[] deg;
			string str;

			deg = LLA.ToDegrees();
			// The custom pattern has no separators, so the date is always eight digits and the
			// time six in 24-hour form, e.g. "yyyyMMdd;HHmmss;".
			str = string.Format("{0:yyyyMMdd};{0:HHmmss};", TimeStamp);
			// The invariant culture keeps '.' as the decimal separator whatever the machine's
			// culture.
			str += string.Format(CultureInfo.InvariantCulture, "{0:F7};{1:F7};{2:F3};", deg[0], deg[1], deg[2]);
			// The byte is written without padding, as one to three digits, and gets no trailing
			// ';'.
			str += string.Format("{0:D}", GpsMode);
			return str;
		}
	}
}
