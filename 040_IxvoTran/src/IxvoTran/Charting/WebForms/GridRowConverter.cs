namespace IxvoTran.Charting.WebForms
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Web;
	using IxvoTran.Charting.Components;
	using System.Web.Script.Serialization;

	/// <summary>
	/// Handles Json serialization of GridRow objects.
	/// </summary>
	public class GridRowConverter : JavaScriptConverter
	{
		/// <summary>
		/// Initializes a new instance of the GridRowConverter class.
		/// </summary>
		public GridRowConverter()
		{
		}

		/// <summary>
		/// Gets the supported types.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { 
						typeof(GridRow) });
			}
		}

		/// <summary>
		/// Deserializes given object.
		/// </summary>
		/// <param name="dictionary">Object properties as a Key-Value pair.</param>
		/// <param name="type">Object's type.</param>
		/// <param name="serializer">The serializer object.</param>
		/// <returns>Deserialized object or null.</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type,
			JavaScriptSerializer serializer)
		{
			// Keys missing from the dictionary or holding null leave the GridRow defaults in
			// place, so a partial payload still yields a row.
			GridRow row = new GridRow();
			if (dictionary.ContainsKey("lengthType"))
			{
				if (dictionary["lengthType"] != null)
				{
					// Any IConvertible numeric value is accepted and turned into the enum's
					// underlying integer with the invariant culture.
					row.LengthType = (LengthType)((IConvertible)dictionary["lengthType"]).ToInt32(CultureInfo.InvariantCulture);
				}
			}
			if (dictionary.ContainsKey("height"))
			{
				if (dictionary["height"] != null)
				{
					row.Height = new double?(((IConvertible)dictionary["height"]).ToDouble(CultureInfo.InvariantCulture));
				}
			}
			return row;
		}

		/// <summary>
		/// Serializes given object in a Key-Value pair.
		/// </summary>
		/// <param name="obj">Object to serialize.</param>
		/// <param name="serializer">The serializer object.</param>
		/// <returns>Serialized object in a Key-Value pair.</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			GridRow o = (GridRow)obj;
			// These key names must stay in step with Deserialize, or the row will not round-trip.
			dic.Add("lengthType", o.LengthType);
			dic.Add("height", o.Height);
			return dic;
		}
	}
}
