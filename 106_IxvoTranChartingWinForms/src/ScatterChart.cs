/*
 * Draws a scatter chart on two axes through a ScatterRenderer that starts with an empty series
 * collection and is passed to BiaxialChart and kept in renderer. Series, Shape and ShapeSize write
 * straight through to that renderer with no change check and no Invalidate call.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace IxvoTran.Charting.WinForms
{
	// Scatter chart type.
	public class ScatterChart : BiaxialChart
	{
		private ScatterRenderer renderer;

		public ScatterChart() : this(new ScatterRenderer(new ObservableCollection<Series>()))
		{
		}

		private ScatterChart(
			ScatterRenderer renderer)
			: base(renderer)
		{
			this.renderer = renderer;
		}

		//
		// Data
		//

		[
		Category("Data"),
		Description("The list of series whose data is drawn in this chart."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override ObservableCollection<Series> Series
		{
			// Assigning replaces the renderer's collection reference, so the empty collection from
			// the constructor is no longer drawn.
			get { return renderer.Series; }
			set { renderer.Series = value; }
		}

		[Browsable(false)]
		protected override SeriesRenderer SeriesRenderer
		{
			get { return renderer; }
		}

		//
		// Appearance
		//

		[
		Category("Appearance"),
		DefaultValue(typeof(ScatterType), "Circle"),
		Description("Specifies the type of scatter shapes.")
		]
		public ScatterType Shape
		{
			get { return renderer.Shape; }
			set { renderer.Shape = value; }
		}

		[
		Category("Appearance"),
		DefaultValue(10.0),
		Description("Specifies the size of scatter shapes.")
		]
		public double ShapeSize
		{
			get { return renderer.ShapeSize; }
			set { renderer.ShapeSize = value; }
		}
	}
}
