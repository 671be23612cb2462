namespace IxvoTran.Charting.WebForms
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Web;
	using IxvoTran.Charting.Components;
	using System.Web.Script.Serialization;

	/// <summary>
	/// Handles Json serialization of Axis objects.
	/// </summary>
	public class AxisConverter : JavaScriptConverter
	{
		/// <summary>
		/// The owning dashboard holds the id-to-object table that deserialized axes are entered
		/// into.
		/// </summary>
		protected Dashboard chart;

		/// <summary>
		/// Initializes a new instance of the AxisConverter class.
		/// </summary>
		/// <param name="chart">The owner chart object.</param>
		public AxisConverter(Dashboard chart)
		{
			this.chart = chart;
		}

		/// <summary>
		/// Gets the supported types.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { 
						typeof(Axis) });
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
			Axis axis = new Axis();
			if (dictionary.ContainsKey("interval"))
			{
				if (dictionary["interval"] != null)
				{
					// Interval, minimum and maximum are read at full double precision.
					axis.Interval = new double?(((IConvertible)dictionary["interval"]).ToDouble(CultureInfo.InvariantCulture));
				}
			}
			if (dictionary.ContainsKey("minValue"))
			{
				if (dictionary["minValue"] != null)
				{
					axis.MinValue = new double?(((IConvertible)dictionary["minValue"]).ToDouble(CultureInfo.InvariantCulture));
				}
			}
			if (dictionary.ContainsKey("maxValue"))
			{
				if (dictionary["maxValue"] != null)
				{
					axis.MaxValue = new double?(((IConvertible)dictionary["maxValue"]).ToDouble(CultureInfo.InvariantCulture));
				}
			}
			if (dictionary.ContainsKey("numberFormat"))
			{
				if (dictionary["numberFormat"] != null)
				{
					axis.NumberFormat = dictionary["numberFormat"].ToString();
				}
			}
			if (dictionary.ContainsKey("title"))
			{
				if (dictionary["title"] != null)
				{
					axis.Title = dictionary["title"].ToString();
				}
			}

			// hashCode is required: a missing key throws KeyNotFoundException, a non-integer value
			// fails the cast, and an id that is already registered makes Add throw.
			chart.idObjects.Add((int)dictionary["hashCode"], axis);
			return axis;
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
			Axis axis = (Axis)obj;
			// The hash code serves as the identity that Deserialize registers the axis under, so
			// other objects can point at the same axis.
			dic.Add("hashCode", axis.GetHashCode());
			dic.Add("interval", axis.Interval);
			dic.Add("minValue", axis.MinValue);
			dic.Add("maxValue", axis.MaxValue);
			dic.Add("numberFormat", axis.NumberFormat);
			dic.Add("title", axis.Title);

			return dic;
		}
	}
}
