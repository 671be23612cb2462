namespace IxvoTran.Charting.WebForms
{
	using IxvoTran.Charting.Components;
	using System;
	using System.Collections.Generic;
	using System.Web.Script.Serialization;

	/// <summary>
	/// Handles Json serialization of Plot objects.
	/// </summary>
	public class PlotConverter : ComponentConverter
	{
		/// <summary>
		/// Initializes a new instance of the PlotConverter class.
		/// </summary>
		/// <param name="chart">The owner chart object.</param>
		public PlotConverter(Dashboard chart)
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
						typeof(Plot) });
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
			// The raw dictionary is returned unchanged, so deserializing a plain Plot yields no
			// Plot instance; the derived converters build concrete plots instead.
			return dictionary;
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
			// The base component entries come first, and the plot keys are added to the same
			// dictionary; a duplicate key here would make Add throw.
			IDictionary<string, object> dic = base.Serialize(obj, serializer);

			Plot plot = (Plot)obj;
			dic.Add("background", plot.Background);
			dic.Add("borderStroke", plot.BorderStroke);
			dic.Add("borderStrokeDashStyle", plot.BorderStrokeDashStyle);
			dic.Add("borderStrokeThickness", plot.BorderStrokeThickness);
			dic.Add("highlightStroke", plot.HighlightStroke);
			dic.Add("highlightStrokeDashStyle", plot.HighlightStrokeDashStyle);
			dic.Add("highlightStrokeThickness", plot.HighlightStrokeThickness);

			List<object> rendererReferences = new List<object>();
			// Each renderer is sent as a registered reference rather than inline, so the browser
			// can resolve it by identity through the dashboard.
			for (int i = 0; i < plot.SeriesRenderers.Count; i++)
			{
				rendererReferences.Add(chart.RegisterObjectReference(plot.SeriesRenderers[i]));
			}
			dic.Add("seriesRenderers", rendererReferences);
			dic.Add("seriesStyle", plot.SeriesStyle);

			return dic;
		}
	}
}
