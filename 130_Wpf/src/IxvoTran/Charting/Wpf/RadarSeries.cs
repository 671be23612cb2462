using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// A series of a <see cref="RadarChart"/>: one value a spoke, at the angles given, with labels
	/// and the brushes of its scatter points.
	/// Written for the designer metadata (IxvoTran.Charting.Wpf.Design), which names it and these
	/// properties.
	/// </summary>
	public class RadarSeries : ChartSeries
	{
		public DoubleCollection Data { get; set; } = new DoubleCollection();

		public DoubleCollection Angles { get; set; } = new DoubleCollection();

		public IList Labels { get; set; } = new List<string>();

		public BrushCollection RadarScatterStrokes { get; set; } = new BrushCollection();

		public BrushCollection RadarScatterFills { get; set; } = new BrushCollection();
	}
}
