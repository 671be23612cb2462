using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Globalization;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Allows serialization and deserialization of 3d points.
	/// </summary>
	public class Point3DConverter : JavaScriptConverter
	{
		/// <summary>
		/// Gets a list of the supported object types.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] {typeof(Point3D)});
			}
		}

		/// <summary>
		/// Deserialize a 3D point.
		/// </summary>
		/// <param name="dictionary">A dictionary that contains the serialized data.</param>
		/// <param name="type">The type of the object to deserialize.</param>
		/// <param name="serializer">The JavaScript serializer.</param>
		/// <returns>A 3D point.</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Unlike the candlestick style, every coordinate is required here; a missing or null
			// one fails the whole point.
			return new Point3D(
				Convert.ToSingle(dictionary["x"], CultureInfo.InvariantCulture),
				Convert.ToSingle(dictionary["y"], CultureInfo.InvariantCulture),
				Convert.ToSingle(dictionary["z"], CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Serialize a 3D point.
		/// </summary>
		/// <param name="obj">The point to serialize.</param>
		/// <param name="serializer">The JavaScript serializer.</param>
		/// <returns>A dictionary containing the serialized data.</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			Point3D point = (Point3D)obj;
			// Lower-case "x", "y" and "z" are the exact keys Deserialize expects back.
			result.Add("x", point.X);
			result.Add("y", point.Y);
			result.Add("z", point.Z);

			return result;
		}
	}
}
