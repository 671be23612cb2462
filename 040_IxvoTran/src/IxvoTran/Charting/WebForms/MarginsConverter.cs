using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Globalization;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Allows serialization and deserialization of margins.
	/// </summary>
	public class MarginsConverter : JavaScriptConverter
	{
		/// <summary>
		/// Gets a list of the supported object types.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] {typeof(Margins)});
			}
		}

		/// <summary>
		/// Deserialize margins.
		/// </summary>
		/// <param name="dictionary">A dictionary that contains the serialized data.</param>
		/// <param name="type">The type of the object to deserialize.</param>
		/// <param name="serializer">The JavaScript serializer.</param>
		/// <returns>Margins.</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// All four keys are required; a missing key throws KeyNotFoundException instead of
			// falling back to zero.
			return new Margins(0.0)
			{
				Left = Convert.ToSingle(dictionary["left"], CultureInfo.InvariantCulture),
				Top = Convert.ToSingle(dictionary["top"], CultureInfo.InvariantCulture),
				Right = Convert.ToSingle(dictionary["right"], CultureInfo.InvariantCulture),
				Bottom = Convert.ToSingle(dictionary["bottom"], CultureInfo.InvariantCulture)
			};
		}

		/// <summary>
		/// Serialize margins.
		/// </summary>
		/// <param name="obj">The margins to serialize.</param>
		/// <param name="serializer">The JavaScript serializer.</param>
		/// <returns>A dictionary containing the serialized data.</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			Margins margins = (Margins)obj;
			// The key names must stay the same as those Deserialize reads, since both sides of the
			// exchange depend on them.
			result.Add("left", margins.Left);
			result.Add("top", margins.Top);
			result.Add("right", margins.Right);
			result.Add("bottom", margins.Bottom);

			return result;
		}
	}
}
