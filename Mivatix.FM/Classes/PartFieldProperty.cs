using Mivatix.Common;
using System.Xml;

namespace Mivatix.FM.Classes
{
	/// <summary>
	/// Beschrijft een eigenschap
	/// </summary>
	public struct PartFieldProperty
	{
		/// <summary>
		/// Naam van de eigenschap
		/// </summary>
		public string Name;
		/// <summary>
		/// Waarde van de eigenschap
		/// </summary>
		public string Value;
        /// <summary>
        /// Wel of geen weergeven in Eigenschappenvenster
        /// </summary>
        public bool Hidden;
       
        /// <summary>
		/// Maakt een XML-element aan met de waarde van de eigenschap
		/// </summary>
		/// <param name="doc">XML-document waarin het XML-element moet worden aangemaakt</param>
		/// <returns></returns>
		public XmlElement ValueToXml(XmlDocument doc)
		{
            // Only Name and Value are written; Hidden does not appear in the element.
            XmlElement propElem = doc.CreateElement("Property");
			propElem.SetAttribute("name", Name);
			// InnerText escapes XML special characters, so any text in Value is stored as plain
			// element content.
			propElem.InnerText = this.Value;
			return propElem;
		}
	}
}
