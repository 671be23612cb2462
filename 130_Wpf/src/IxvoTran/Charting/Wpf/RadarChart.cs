using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// A radar chart: its series (<see cref="RadarSeries"/>) stand on spokes from a centre, with
	/// labels round the rim and brushes for the sections between the spokes.
	/// Written for the designer metadata (IxvoTran.Charting.Wpf.Design), which names it and these
	/// properties; no part draws a radar chart, so it lays nothing out.
	/// </summary>
	public class RadarChart : Chart
	{
		/// <summary>
		/// Gets or sets the labels round the rim, one a spoke.
		/// </summary>
		public IList OuterLabels { get; set; } = new List<string>();

		/// <summary>
		/// Gets or sets the fills of the sections between the spokes.
		/// </summary>
		public BrushCollection SectionBrushes { get; set; } = new BrushCollection();

		/// <summary>
		/// Gets or sets the strokes of the sections between the spokes.
		/// </summary>
		public BrushCollection SectionStrokes { get; set; } = new BrushCollection();

		/// <summary>
		/// No part holds the drawing of a radar chart: the chart stays empty.
		/// </summary>
		public override void UpdateChart()
		{
		}
	}
}
