namespace IxvoTran.Charting.WebForms
{
	using IxvoTran.Charting.Components;
	using System;
	using System.Collections.Generic;
	using System.Web;
	using System.Web.Script.Serialization;

	/// <summary>
	/// Handles Json serialization of Plot objects.
	/// </summary>
	public class Plot3DConverter : Plot2DConverter
	{
		/// <summary>
		/// Initializes a new instance of the Plot3DConverter class.
		/// </summary>
		/// <param name="chart">The owner chart object.</param>
		public Plot3DConverter(Dashboard chart)
			: base(chart)
		{ }

		/// <summary>
		/// Gets the supported types.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { 
						typeof(Plot3D) });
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
			Plot3D plot = new Plot3D();
			// The shared loader populates the 3D plot, including the entries inherited from the 2D
			// converter.
			BrushSerialization.ComponentLoader.PopulateComponent(chart, plot, dictionary, serializer);
			return plot;
		}

		/// <summary>
		/// Serializes given object in a Key-Value pair.
		/// </summary>
		/// <param name="obj">Object to serialize.</param>
		/// <param name="serializer">The serializer object.</param>
		/// <returns>Serialized object in a Key-Value pair.</returns>
		public override IDictionary<string, object> Serialize(
			object obj, JavaScriptSerializer serializer)
		{
			// All 2D plot entries come first, so a 3D plot also carries grid, pan and axis
			// references.
			IDictionary<string, object> dic = base.Serialize(obj, serializer);

			Plot3D plot = (Plot3D)obj;
			// Like xAxis and yAxis, the z axis goes out as a registered reference.
			dic.Add("zAxis", chart.RegisterObjectReference(plot.ZAxis));
			return dic;
		}
	}
}
