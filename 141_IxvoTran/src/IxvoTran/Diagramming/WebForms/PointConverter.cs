/*
 * Converts PointF to and from a dictionary with x and y coordinates, writing the same keys it
 * reads.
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
	/// Converts PointF instances to and from JSON.
	/// </summary>
	public class PointConverter : JavaScriptConverter
	{
		/// <inheritdoc />
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>{typeof(PointF),
							typeof(IDictionary<string, object>)};
			}
		}

		/// <inheritdoc />
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Both keys are required. Values may be numbers or invariant-culture strings, so {x:
			// 3, y: "4.5"} becomes the point (3, 4.5).
			return new PointF
			{
				X = Convert.ToSingle(dictionary["x"], CultureInfo.InvariantCulture),
				Y = Convert.ToSingle(dictionary["y"], CultureInfo.InvariantCulture)
			};
		}

		/// <inheritdoc />
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			var result = new Dictionary<string, object>();
			PointF point = (PointF)obj;
			result.Add("x", point.X);
			result.Add("y", point.Y);
			return result;
		}
	}
}
