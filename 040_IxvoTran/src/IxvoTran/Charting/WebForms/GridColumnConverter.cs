namespace IxvoTran.Charting.WebForms
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Web;
	using IxvoTran.Charting.Components;
	using System.Web.Script.Serialization;

	/// <summary>
	/// Handles Json serialization of GridColumn objects.
	/// </summary>
	public class GridColumnConverter : JavaScriptConverter
	{
		/// <summary>
		/// Initializes a new instance of the GridColumnConverter class.
		/// </summary>
		public GridColumnConverter()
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
						typeof(GridColumn) });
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
			// Keys missing from the dictionary or holding null leave the GridColumn defaults in
			// place, so a partial payload from the browser still yields a column.
			GridColumn column = new GridColumn();
			if (dictionary.ContainsKey("lengthType"))
			{
				if (dictionary["lengthType"] != null)
				{
					// The value may arrive as any IConvertible numeric type; ToInt32 with the
					// invariant culture turns it into the enum's underlying value.
					column.LengthType = (LengthType)((IConvertible)dictionary["lengthType"]).ToInt32(CultureInfo.InvariantCulture);
				}
			}
			if (dictionary.ContainsKey("width"))
			{
				if (dictionary["width"] != null)
				{
					column.Width = new double?(((IConvertible)dictionary["width"]).ToDouble(CultureInfo.InvariantCulture));
				}
			}
			return column;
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
			GridColumn o = (GridColumn)obj;
			// The key names must match what Deserialize reads, or the column will not survive a
			// round trip.
			dic.Add("lengthType", o.LengthType);
			dic.Add("width", o.Width);
			return dic;
		}
	}
}
