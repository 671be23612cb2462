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
	public class Plot2DConverter : PlotConverter
	{
		/// <summary>
		/// Initializes a new instance of the Plot2DConverter class.
		/// </summary>
		/// <param name="chart">The owner chart object.</param>
		public Plot2DConverter(Dashboard chart)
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
						typeof(Plot2D) });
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
			Plot2D plot = new Plot2D();
			// The shared loader fills the new plot from the dictionary using the owning dashboard,
			// so references such as axes resolve against it.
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
			// Base plot fields come first; the keys added below must not repeat any of them,
			// because Add throws on duplicates.
			IDictionary<string, object> dic = base.Serialize(obj, serializer);

			Plot2D plot = (Plot2D)obj;
			dic.Add("allowPan", plot.AllowPan);
			// Unset grid colours are left out of the payload rather than sent as null, so the
			// browser keeps its own defaults for them.
			if (plot.GridColor1 != null)
			{
				dic.Add("gridColor1", BrushSerialization.ConversionHelper.FormatColorAsRgba(plot.GridColor1.Value));
			}
			if (plot.GridColor2 != null)
			{
				dic.Add("gridColor2", BrushSerialization.ConversionHelper.FormatColorAsRgba(plot.GridColor2.Value));
			}
			if (plot.GridLineColor != null)
			{
				dic.Add("gridLineColor", BrushSerialization.ConversionHelper.FormatColorAsRgba(plot.GridLineColor.Value));
			}
			if (plot.GridLineThickness != null)
			{
				dic.Add("gridLineThickness", plot.GridLineThickness);
			}
			if (plot.GridLineStyle != null)
			{
				dic.Add("gridLineStyle", plot.GridLineStyle);
			}
			dic.Add("gridType", plot.GridType);
			dic.Add("pinGrid", plot.PinGrid);
			dic.Add("verticalScroll", plot.VerticalScroll);
			// Axes are written as registered references so a single axis shared by several plots
			// is sent once and matched by identity.
			dic.Add("xAxis", chart.RegisterObjectReference(plot.XAxis));
			dic.Add("yAxis", chart.RegisterObjectReference(plot.YAxis));
			return dic;
		}
	}
}
