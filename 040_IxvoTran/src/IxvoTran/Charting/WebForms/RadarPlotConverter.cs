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
	public class RadarPlotConverter : PolarPlotConverter
	{
		/// <summary>
		/// Initializes a new instance of the RadarPlotConverter class.
		/// </summary>
		/// <param name="chart">The chart object.</param>
		public RadarPlotConverter(Dashboard chart)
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
						typeof(RadarPlot) });
			}
		}

		/// <summary>
		/// Deserializes given object.
		/// </summary>
		/// <param name="dictionary">Object properties as a Key-Value pair.</param>
		/// <param name="type">Object's type.</param>
		/// <param name="serializer">The serializer object.</param>
		/// <returns>Deserialized object or null.</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			RadarPlot plot = new RadarPlot();
			// The shared loader populates the radar plot, covering both the polar entries and the
			// radar entries written below.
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
			// Polar and plot entries come first; the gridColor keys are only safe to add because
			// PolarPlotConverter does not derive from Plot2DConverter.
			IDictionary<string, object> dic = base.Serialize(obj, serializer);

			RadarPlot plot = (RadarPlot)obj;
			// Axes and the default axis are serialized inline by the serializer, not as registered
			// references like the 2D axes.
			dic.Add("axes", plot.Axes);
			dic.Add("defaultAxis", plot.DefaultAxis);
			// Unset grid colours are left out rather than sent as null, matching how the 2D plot
			// writes them.
			if (plot.GridColor1 != null)
			{
				dic.Add("gridColor1", BrushSerialization.ConversionHelper.FormatColorAsRgba(plot.GridColor1.Value));
			}
			if (plot.GridColor2 != null)
			{
				dic.Add("gridColor2", BrushSerialization.ConversionHelper.FormatColorAsRgba(plot.GridColor2.Value));
			}
			dic.Add("gridDivisions", plot.GridDivisions);
			dic.Add("gridType", plot.GridType);
			dic.Add("showCoordinates", plot.ShowCoordinates);
			dic.Add("uniformScale", plot.UniformScale);
			return dic;
		}
	}
}
