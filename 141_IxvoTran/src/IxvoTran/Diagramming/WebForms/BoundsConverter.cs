/*
 * Converts RectangleF to and from a dictionary keyed x, y, width and height. Serialize writes
 * exactly the keys that Deserialize reads, so a rectangle survives a round trip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;

namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Converts RectangleF instances to and from JSON.
	/// </summary>
	public class BoundsConverter : JavaScriptConverter
	{
		/// <inheritdoc />
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>{typeof(RectangleF),
					typeof(IDictionary<string, object>)};
			}
		}

		/// <inheritdoc />
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Each of the four keys must be present. Values may be numbers or strings, and strings
			// are parsed with the invariant culture. Width and height are used as given, so
			// negative sizes pass through unchanged.
			return new RectangleF
			{
				X = Convert.ToSingle(dictionary["x"], CultureInfo.InvariantCulture),
				Y = Convert.ToSingle(dictionary["y"], CultureInfo.InvariantCulture),
				Width = Convert.ToSingle(dictionary["width"], CultureInfo.InvariantCulture),
				Height = Convert.ToSingle(dictionary["height"], CultureInfo.InvariantCulture)
			};
		}

		/// <inheritdoc />
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			var result = new Dictionary<string, object>();
			RectangleF bounds = (RectangleF)obj;
			result.Add("x", bounds.X);
			result.Add("y", bounds.Y);
			result.Add("width", bounds.Width);
			result.Add("height", bounds.Height);
			return result;
		}
	}
}
