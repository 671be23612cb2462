using System.Web.UI;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Web.Script.Serialization;
using IxvoTran.Charting;
using System.Collections.Generic;


namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Represents a scatter chart on a web page.
	/// </summary>
	[DesignerAttribute(typeof(IxvoTran.Charting.WebForms.Design.ChartDesigner))]
	[ToolboxData("<{0}:ScatterChart runat=server Width=\"300px\" Height=\"300px\"></{0}:ScatterChart>")]
	public class ScatterChart : BiaxialChart
	{
		private ScatterRenderer renderer;

		/// <summary>
		/// Initializes a new instance of the ScatterChart class.
		/// </summary>
		public ScatterChart()
			: this(new ScatterRenderer(new ObservableCollection<Series>()))
		{
			// Registered only in the public constructor; the private one is also used by it, so
			// the converter is added once per instance.
			Converters.Add(new BiaxialChartConverter());
		}

		private ScatterChart(ScatterRenderer renderer)
			: base(renderer)
		{
			this.renderer = renderer;
		}

		/// <summary>
		/// Gets or sets the list of series whose data is drawn in this chart.
		/// </summary>
		[Category("Data")]
		[Description("The list of series whose data is drawn in this chart.")]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public override ObservableCollection<Series> Series
		{
			// Series are stored on the renderer, so replacing the renderer in FromJson also
			// changes what this property returns.
			get { return renderer.Series; }
			set { renderer.Series = value; }
		}

		/// <summary>
		/// Gets renderer that draws geometric context of series produced by this control.
		/// </summary>
		[Browsable(false)]
		protected override SeriesRenderer SeriesRenderer
		{
			get { return renderer; }
		}

		/// <summary>
		/// Gets or sets a value that determines the type of scatter shapes.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(ScatterType.Circle)]
		[Description("Specifies the type of scatter shapes.")]
		public ScatterType Shape
		{
			get { return renderer.Shape; }
			set { renderer.Shape = value; }
		}

		/// <summary>
		/// Gets or sets a value that determines the size of scatter shapes.
		/// </summary>
		[Description("Specifies the size of scatter shapes.")]
		[Category("Appearance")]
		[DefaultValue(10.0)]
		public double ShapeSize
		{
			get { return renderer.ShapeSize; }
			set { renderer.ShapeSize = value; }
		}

		#region Json
		/// <summary>
		/// Sets instance properties from Json dictionary.
		/// </summary>
		/// <param name="json"></param>
		/// <returns></returns>
		public override Dictionary<string, object> FromJson(string json)
		{
			// Converters must be registered before the base parse, or nested renderers come back
			// as plain dictionaries.
			serializer.RegisterConverters(ConvertersInOrder());

			Dictionary<string, object> result = base.FromJson(json);
			// The base parse replaces the plot contents, so the cached renderer is refreshed from
			// the first series renderer; the cast throws if that slot holds another renderer type,
			// and indexing throws if the list is empty.
			renderer = (ScatterRenderer)Plot.SeriesRenderers[0];
			return result;
		}

		#endregion
	}
}
