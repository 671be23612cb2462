using System.Drawing;

using IxvoTran.Drawing;

#if !MAUI && !XAMARIN
using Brush = IxvoTran.Drawing.Brush;
using DashStyle = System.Drawing.Drawing2D.DashStyle;
#endif

namespace IxvoTran.Charting
{
	/// <summary>
	/// Represents visual style that results in a chart series with uniform appearance.
	/// </summary>
	public class UniformSeriesStyle : SeriesStyle
	{
		/// <summary>
		/// Initializes a new instance of the <b>UniformSeriesStyle</b> class.
		/// </summary>
		public UniformSeriesStyle()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <b>UniformSeriesStyle</b> class.
		/// </summary>
		/// <param name="fill">Series paint.</param>
		/// <param name="stroke">Series outline.</param>
		/// <param name="strokeThickness">Width of border outline.</param>
		/// <param name="strokeDashStyle">Border outline dash style.</param>
		public UniformSeriesStyle(
			Brush fill, Brush stroke,
			double strokeThickness,
			DashStyle strokeDashStyle)
		{
			// Each value is stored as given. Null is kept and handed back by the matching getter
			// unchanged.
			UniformFill = fill;
			UniformStroke = stroke;
			UniformStrokeThickness = strokeThickness;
			UniformStrokeDashStyle = strokeDashStyle;
		}

		/// <summary>
		/// Gets the fill brush of a specific data level marker, series or a data series.
		/// </summary>
		/// <param name="seriesIndex">An integer value, specifying the series index.</param>
		/// <param name="dataIndex">An integer value, specifying the data level index.</param>
		/// <returns>The requested fill brush.</returns>
		public new Brush Fill(int seriesIndex, int dataIndex)
		{
			// Both indices are ignored, so every series and data level gets the same brush.
			return UniformFill;
		}

		/// <summary>
		/// Gets the stroke brush of a specific data level marker, series or a data series.
		/// </summary>
		/// <param name="seriesIndex">An integer value, specifying the series index.</param>
		/// <param name="dataIndex">An integer value, specifying the data level index.</param>
		/// <returns>The requested stroke brush.</returns>
		public new Brush Stroke(int seriesIndex, int dataIndex)
		{
			return UniformStroke;
		}

		/// <summary>
		/// Gets the stroke thickness of a specific data level marker, series or a data series.
		/// </summary>
		/// <param name="seriesIndex">An integer value, specifying the series index.</param>
		/// <param name="dataIndex">An integer value, specifying the data level index.</param>
		/// <returns>The requested stroke thickness.</returns>
		public new double? StrokeThickness(int seriesIndex, int dataIndex)
		{
			// Returns null when no thickness was set, leaving the choice of width to whoever reads
			// it.
			return UniformStrokeThickness;
		}

		/// <summary>
		/// Gets the stroke dash style of a specific data level marker, series or a data series.
		/// </summary>
		/// <param name="seriesIndex">An integer value, specifying the series index.</param>
		/// <param name="dataIndex">An integer value, specifying the data level index.</param>
		/// <returns>The requested stroke dash style.</returns>
		public new DashStyle? StrokeDashStyle(int seriesIndex, int dataIndex)
		{
			// Returns null when no dash style was set.
			return UniformStrokeDashStyle;
		}

		Brush uniformFill;
		/// <summary>
		/// Gets or sets the value used to paint the data series.
		/// </summary>
		public Brush UniformFill
		{
			get { return uniformFill; }
			set
			{
				uniformFill = value;
			}
		}

		Brush uniformStroke;
		/// <summary>
		/// Gets or sets the value used to paint the data series' outline.
		/// </summary>
		public Brush UniformStroke
		{
			get { return uniformStroke; }
			set
			{
				uniformStroke = value;
			}
		}

		double? uniformStrokeThickness;
		/// <summary>
		/// Gets or sets the width of the data series' outline.
		/// </summary>
		public double? UniformStrokeThickness
		{
			get { return uniformStrokeThickness; }
			set
			{
				uniformStrokeThickness = value;
			}
		}

		DashStyle? uniformStrokeDashStyle;
		/// <summary>
		/// Gets or sets the dash pattern used to draw the data series' outline.
		/// </summary>
		public DashStyle? UniformStrokeDashStyle
		{
			get { return uniformStrokeDashStyle; }
			set
			{
				uniformStrokeDashStyle = value;
			}
		}
	}
}
