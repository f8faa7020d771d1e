/*
 * Persists a task container to disk as an XML description and a point shapefile with a dBase
 * attribute table. Save picks a per-year folder, stamps Updated, then calls SaveXml and SaveBin,
 * so the XML carries the new update time. SaveXml writes task metadata and one PartField element
 * for each part field that has samples. SaveBin writes one point and one fixed-width attribute
 * record per sample of every part field. Both outputs are named after ID and go in the same
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Mivatix.Crs;
using Mivatix.Shp;
using Mivatix.Common;

namespace Mivatix.FM.Classes
{
	/// <summary>
	/// Beschrijft een taakcontainer
	/// </summary>
	public struct TaskInfo
	{
		#region Private Constants

		/// <summary>
		/// Byte width of one attribute record without its leading flag byte: the field widths
		/// declared in SaveBin, 4+8+8+2+1+1+1+4+8+8+8+1, add up to 54. Changing a field width or
		/// adding a field requires changing this value too.
		/// </summary>
		private const int RecordLength = 54; 
		#endregion 

		/// <summary>
		/// Naam
		/// </summary>
		public string Name;
		/// <summary>
		/// Unieke GUID van de taak
		/// </summary>
		public string ID;

		/// <summary>
		/// Werkbreedte (in meters)
		/// </summary>
		public float WorkWidth;
		/// <summary>
		/// Achterafstand implement (in meters)
		/// </summary>
		public float AftOffset;
		/// <summary>
		/// Zijwaartsafstand implement (in meters)
		/// </summary>
		public float RightOffset;
		/// <summary>
		/// Naam implement
		/// </summary>
		public string ImplementName;

		/// <summary>
		/// Totale oppervlakte van de taak
		/// </summary>
		public double TotalArea { get; set; }

        /// <summary>
        /// Totale tijdsduur van de taak
        /// </summary>
        public TimeSpan TotalDuration { get; set; }

        /// <summary>
        /// Aanmaakdatum/tijd van de taak
        /// </summary>
        public DateTime Created;
		/// <summary>
		/// Datum/tijd waarop de taak gewijzigd is
		/// </summary>
		public DateTime Updated;

		/// <summary>
		/// Eenheid van de oppervlakte
		/// </summary>
		public AreaUnit AreaUoM;

		/// <summary>
		/// Opgedeelde velden
		/// </summary>
		public List<PartFieldInfo> PartFields;
		#region Public methods

		/// <summary>
		/// Opslaan onder XML
		/// </summary>
		/// <param name="path">Pad waar de taakcontainer moet worden opgeslagen</param>
		public void Save(string path)
		{
			// The subfolder uses the year of Created, not of Updated, so later saves of the same
			// task land in the same folder.
			string folder = Path.Combine(path, "TaskData", this.Created.Year.ToString());
			if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
            
            this.Updated = DateTime.Now;            
            SaveXml(folder);
            SaveBin(folder);
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Builds the XML tree in memory and writes it with one Save call to a file named after the
		/// task ID.
		/// </summary>
		private void SaveXml(string folder)
		{
			System.Xml.XmlElement item;

			string xmlpath = System.IO.Path.Combine(folder, ID + ".xml");
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

			doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null)); 

			System.Xml.XmlElement root = doc.CreateElement("Task");
			root.SetAttribute("ID", this.ID);

			item = doc.CreateElement("Name");
			item.InnerText = this.Name;
			root.AppendChild(item);

            item = doc.CreateElement("Created");
            item.InnerText = this.Created.ToString("dd/MM/yyyy HH:mm:ss");
            root.AppendChild(item);

            item = doc.CreateElement("Updated");
            item.InnerText = this.Updated.ToString("dd/MM/yyyy HH:mm:ss");
            root.AppendChild(item);

            item = doc.CreateElement("AreaUnit");
			// AreaUoM is written as its numeric enum value rather than its name.
			item.InnerText =  ((int)this.AreaUoM).ToString("D");
			root.AppendChild(item);

			item = doc.CreateElement("Implement");

			if (!string.IsNullOrEmpty(this.ImplementName))
			{
				System.Xml.XmlElement nameItem = doc.CreateElement("Name");
				nameItem.InnerText = this.ImplementName;
				item.AppendChild(nameItem);
			}

			System.Xml.XmlElement workWidthItem = doc.CreateElement("WorkWidth");
			// Invariant culture keeps a dot as the decimal separator on any locale; 3.5 becomes
			// 3.500.
			workWidthItem.InnerText = this.WorkWidth.ToString("F3", CultureInfo.InvariantCulture);
			item.AppendChild(workWidthItem);
			root.AppendChild(item);

			item = doc.CreateElement("PartFields");
			if (this.PartFields != null)
			{
				foreach (Mivatix.FM.Classes.PartFieldInfo fld in this.PartFields)
				{
					// Part fields without samples are left out; ToXmlElement reads
					// TravelledPath.Count, so a null path is filtered here first.
					if (fld.TravelledPath == null) continue;
					if (fld.TravelledPath.Count == 0) continue;
					item.AppendChild(fld.ToXmlElement(doc));
				}
			}                        
			root.AppendChild(item);


			doc.AppendChild(root);
			doc.Save(xmlpath);
		}

		/// <summary>
		/// Writes every sample of every part field as a point plus an attribute record. Points and
		/// records are added in the same loop, so record i describes point i, and the two lists
		/// must stay in step.
		/// </summary>
		private void SaveBin(string folder)
		{
			ShapeFile shp = new Mivatix.Shp.ShapeFile();
			DbaseFile db = new Mivatix.Shp.DbaseFile();
			ASCIIEncoding ascii = new ASCIIEncoding();

			// The descriptor order defines the record layout: switch case k below formats field k,
			// and the widths must add up to RecordLength.
			db.Fields = new Mivatix.Shp.DbaseFile.FieldDescriptor[12];
			//nr part
			db.Fields[0] = new DbaseFile.FieldDescriptor("PartID", "N", 4, 0);
			//yyyymmdd UTC date
			db.Fields[1] = new DbaseFile.FieldDescriptor("UTCDate", "N", 8, 0);
			//hhmmss.f UTC time
			db.Fields[2] = new DbaseFile.FieldDescriptor("UTCTime", "F", 8, 1);
			//NrSV integer
			db.Fields[3] = new DbaseFile.FieldDescriptor("NrSV", "N", 2, 0);
			//GpsMode byte
			db.Fields[4] = new DbaseFile.FieldDescriptor("GpsMode", "N", 1, 0);
			//SteeringMode byte
			db.Fields[5] = new DbaseFile.FieldDescriptor("SteerMode", "N", 1, 0);
			//OperationMode byte
			db.Fields[6] = new DbaseFile.FieldDescriptor("WorkMode", "N", 1, 0);
			//Rownumber integer nnn
			db.Fields[7] = new DbaseFile.FieldDescriptor("RowNr", "N", 4, 0);
			//Rating float (8,nn)
			db.Fields[8] = new DbaseFile.FieldDescriptor("Rating", "F", 8, 2);
			//Var1 float (8,nn)
			db.Fields[9] = new DbaseFile.FieldDescriptor("Var1", "F", 8, 2);
			//Var2 float (8,nn)
			db.Fields[10] = new DbaseFile.FieldDescriptor("Var2", "F", 8, 2);
			//Status byte
			db.Fields[11] = new DbaseFile.FieldDescriptor("TaskStatus", "N", 1, 0);


			// With no part fields, both files are still saved, holding no points or records.
			if (this.PartFields != null)
			foreach (Mivatix.FM.Classes.PartFieldInfo part in this.PartFields)
			{           
				if (part.TravelledPath == null) continue;
                foreach (PartFieldSample sample in part.TravelledPath)
                {
                    Mivatix.Shp.PointM p;
                    double[] LLA;

                    LLA = sample.LLA.ToDegrees();
                    p = new PointM(LLA[1], LLA[0], LLA[2]);
                    shp.PointMs.Add(p);

                    Mivatix.Shp.DbaseFile.Record record;
                    record.RecordData = new byte[RecordLength + 1]; //extra byte voor "er-bestaat-geen-recordnr-bij-shp-file-flags"
                    // A space in the first byte marks a dBase record as not deleted.
                    record.RecordData[0] = Convert.ToByte(' ');
                    int idx = 1;
                    for (int k = 0; k < db.FieldCount; k++)
                    {
                        int fldLength;
                        string s;

                        fldLength = db.Fields[k].FieldLength;
                        switch (k)
                        {
                            // Each value is padded to at least its field width so that Array.Copy
                            // below always finds enough bytes, and text longer than the width is
                            // cut to the width. Example: part ID 7 formats as 0007.
                            case 0: s=part.ID.ToString("000#"); s = s.PadRight(fldLength, ' '); break;
                            case 1: s = sample.TimeStamp.ToString("yyyyMMdd"); s = s.PadRight(fldLength, ' '); break;
                            // Time is kept to tenths of a second: 14:03:07.25 gives 140307.2,
                            // exactly 8 characters.
                            case 2: s = sample.TimeStamp.ToString("HHmmss.f"); s = s.PadRight(fldLength, ' '); break;
                            case 3: s = sample.NrSV.ToString("0#"); s = s.PadRight(fldLength, ' '); break;
                            case 4: s = sample.GpsMode.ToString("d"); s = s.PadRight(fldLength, ' '); break;
                            case 5: s = sample.SteeringMode.ToString(); s = s.PadRight(fldLength, ' '); break;
                            case 6: s = sample.OperationMode.ToString(); s = s.PadRight(fldLength, ' '); break;
                            // Negative row numbers get one digit fewer so the minus sign fits: -1
                            // becomes -001, and row 5 becomes 0005.
                            case 7: s = ((sample.RowNumber >= 0) ? sample.RowNumber.ToString("000#") : sample.RowNumber.ToString("00#")); s = s.PadRight(fldLength, ' '); break;
                            // Example: rating 3.5 gives 00003.50, filling the 8-character field.
                            case 8: s = sample.Rating.ToString("0000#.00"); s = s.PadRight(fldLength, ' '); break;
                            case 9: s = sample.Var1.ToString("0000#.00"); s = s.PadRight(fldLength, ' '); break;
                            case 10: s = sample.Var2.ToString("0000#.00"); s = s.PadRight(fldLength, ' '); break;
                            case 11: s = ((int)sample.Status).ToString("d"); s = s.PadRight(fldLength, ' '); break;
                            default: s = ""; break;
                        }
                        // Numbers are formatted with the current culture, so a comma decimal
                        // separator is turned into the dot that dBase numeric fields use.
                        s = s.Replace(",", ".");
                        
                        // Copies exactly fldLength bytes into the record at the running offset
                        // idx, which starts at 1, after the flag byte.
                        Array.Copy(ascii.GetBytes(s), 0, record.RecordData, idx, fldLength);
                        idx += fldLength;
                    }
                    db.Records.Add(record);
                }

			}
			// Both writers use ID as the file name base, the same name as the XML file.
			shp.SavePointMFile(folder, this.ID);
			db.Save(folder, this.ID);
		}

		#endregion
	}
}
