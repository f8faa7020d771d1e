using GeoJSON.Net.Feature;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Raven.Gardevel
{
	/// <summary>
	/// Will have only one entry, type = "Feature".
	/// "geometry" element will have "Polygon".
	/// "properties" element will have the following items:
	///		"area": total area in acres (as a decimal floating point number)
	///		"centroid": center point of the polygon as [lat, lon, alt(msl)](as an array of decimal floating point numbers)
	///		"simplification": reduced number of points used for the polygon;
	/// comes in the same format as the "geometry" element
	/// </summary>
	public struct FieldExtent
	{
		public FeatureCollection Collection;

		/// <summary>
		/// Reads only the first feature of the collection; the other properties below do the same.
		/// </summary>
		public double[] Centroid
		{
			get
			{
				// Stays all zeros when there is no collection or no "centroid" key.
				double[] center = new double[3];
				if (Collection != null)
				{
					if (Collection.Features[0].Properties.ContainsKey("centroid"))
					{
						JArray arr = Collection.Features[0].Properties["centroid"] as JArray;
						// GeoJSON positions are [lon, lat, alt], so the first two are swapped to
						// give [lat, lon, alt].
						center[0] = (double)arr[1];
						center[1] = (double)arr[0];
						// A two-element position gets altitude 0.
						center[2] = arr.Count > 2 ? (double)arr[2] : 0;
					}
				}
				return center;
			}
		}

		public double Area
		{
			get
			{
				var area = 0.0;
				if (Collection != null)
				{
					if (Collection.Features[0].Properties.ContainsKey("area"))
					{
						area = (double)Collection.Features[0].Properties["area"];
					}
				}

				return area;
			}
		}

		public List<double[]> Simplified
		{
			get
			{
				List<double[]> result = new List<double[]>();
				if (Collection != null)
				{
					if (Collection.Features[0].Properties.ContainsKey("simplification"))
					{
						JArray arr = Collection.Features[0].Properties["simplification"] as JArray;
						// Only the first ring of the polygon is read. Each position is reordered
						// to [lat, lon, alt] as in Centroid.
						foreach (var d in arr[0])
						{
							JArray pos = (JArray)d;
							double lat = (double)pos[1];
							double lon = (double)pos[0];
							double alt = pos.Count > 2 ? (double)pos[2] : 0;
							result.Add(new double[] { lat, lon, alt });
						}
					}
				}
				return result;
			}
		}
	}
} 
