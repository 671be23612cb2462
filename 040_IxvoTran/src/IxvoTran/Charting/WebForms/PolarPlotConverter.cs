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
	public class PolarPlotConverter : PlotConverter
	{
		/// <summary>
		/// Initializes a new instance of the PolarPlotConverter class.
		/// </summary>
		/// <param name="chart">The chart object.</param>
		public PolarPlotConverter(Dashboard chart) : base(chart) { }

		/// <summary>
		/// Gets the supported types.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { 
						typeof(PolarPlot) });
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
			PolarPlot plot = new PolarPlot();
			// The shared loader fills the polar plot from the dictionary; the polar-only keys
			// written by Serialize are restored there as well.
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
			// Base plot entries come first; the keys allowRotate, padding and startAngle must not
			// already exist, or Add throws.
			IDictionary<string, object> dic =
				base.Serialize(obj, serializer);

			PolarPlot plot = (PolarPlot)obj;
			dic.Add("allowRotate", plot.AllowRotate);
			dic.Add("padding", plot.Padding);
			dic.Add("startAngle", plot.StartAngle);
			return dic;
		}
	}
}
