using System;
using System.Collections.Generic;
using System.Xml;
using Mivatix.Crs;

namespace Mivatix.FM.Classes
{
	/// <summary>
	/// Beschrijft de gegevens van een deelveld
	/// </summary>
	public struct PartFieldInfo
	{
		/// <summary>
		/// Identificatie van het deelveld
		/// </summary>
		public int ID;

		/// <summary>
		/// Totale oppervlakte van het deelveld
		/// </summary>
		public float Area { get; set; }

        /// <summary>
        /// Eigenschappen van het deelveld
        /// </summary>
        public List<PartFieldProperty> Properties;

        public string Comment { get; set; }

		/// <summary>
		/// Tijdsduur van het deelveld
		/// </summary>
		public TimeSpan TotalTime 
		{ 
			// Time between the first and last sample, which assumes the path is in time order. A
			// null path or fewer than two samples gives zero.
			get 
			{
				if (this.TravelledPath == null) return new TimeSpan(0);
				if (this.TravelledPath.Count < 2) return new TimeSpan(0);
				
				DateTime T1 = this.TravelledPath[0].TimeStamp;
				DateTime T2 = this.TravelledPath[this.TravelledPath.Count-1].TimeStamp;
				return T2.Subtract(T1);
				}
		
		}


		/// <summary>
		/// Het afgelegde pad
		/// </summary>
		public List<PartFieldSample> TravelledPath;

		/// <summary>
		/// Conditional Line die in het deelveld gereden zijn
		/// </summary>
		public List<Cartesian[]> ConditionalLines;

		/// <summary>
		/// De totale lengte van alle Conditional Lines in het deelveld
		/// </summary>
		public float ConditionalLength { get; set; }

	    public string RowNumbers {get; set;}
		/// <summary>
		/// Maakt een XML-element aan dat het deelveld beschrijft
		/// </summary>
		/// <param name="doc">XML-document waarin het element moet worden aangemaakt</param>
		/// <returns>XML-element</returns>
		public XmlElement ToXmlElement(XmlDocument doc)
		{
			

			XmlElement item;
			XmlElement propElem = doc.CreateElement("PartField");
			propElem.SetAttribute("ID", this.ID.ToString());
			// Count is the number of samples; the samples themselves go to the shapefile written
			// by TaskInfo.SaveBin. Needs non-null TravelledPath and Properties.
			propElem.SetAttribute("Count", this.TravelledPath.Count.ToString());
			for (int i = 0; i < this.Properties.Count; ++i)
			{
				// ProductId and unnamed properties are never written, so they do not survive a
				// save and reload.
				if (this.Properties[i].Name == "ProductId") continue;
				if(string.IsNullOrEmpty(this.Properties[i].Name))continue;
				propElem.AppendChild(this.Properties[i].ValueToXml(doc));               
			}
            if (!string.IsNullOrEmpty(this.Comment))
            {
                item = doc.CreateElement("Comment");
                item.InnerText = this.Comment;
                propElem.AppendChild(item);
            }

            // Start and Stop are only written when there are at least two samples.
            // ParsePartFieldNode ignores both on reading.
            if (this.TravelledPath.Count > 1) 
            { 
                item = doc.CreateElement("Start");
			    item.InnerText = this.TravelledPath[0].ToShortString();
			    propElem.AppendChild(item);

			    item = doc.CreateElement("Stop");
			    item.InnerText = this.TravelledPath[this.TravelledPath.Count-1].ToShortString();
			    propElem.AppendChild(item);
            }
			return propElem;
		}



	}
}
