using System.Collections.Generic;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

using graph = IxvoTran.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Provides style properties for a series in a BarPlot and in a LinePlot.
	/// </summary>
	public class MixedSeriesStyle : SeriesStyle
	{
		/// <summary>
		/// Initializes a new instance of the MixedSeriesStyle class.
		/// </summary>
		public MixedSeriesStyle()
		{
		}

		/// <summary>
		/// Initializes a new instance of the MixedSeriesStyle class using 
		/// the specified fill, stroke, stroke thickness and stroke dash style.
		/// </summary>
		public MixedSeriesStyle(
			graph.Brush fill, graph.Brush stroke, 
			double strokeThickness, DashStyle strokeDashStyle)
		{
			// Only the uniform values are set, so the per-series and common lists stay null and
			// every element gets these values until the lists are assigned.
			this.UniformFill = fill;
			this.UniformStroke = stroke;
			this.UniformStrokeThickness = strokeThickness;
			this.UniformStrokeDashStyle = strokeDashStyle;
		}

		/// <summary>
		/// Gets the fill for the specified series.
		/// </summary>
		public Brush Fill(int seriesIndex, int dataIndex)
		{
			// The lookup order is the per-series list of lists, then the common list, then the
			// uniform value. The same order applies to strokes, thicknesses and dash styles.
			if (this.Fills != null)
			{
				if (Fills.Count > 0)
				{
					// Both indices wrap, and they must not be negative. With 3 inner lists, series
					// 4 uses list 1. With 2 brushes in that list, data index 5 picks brush 1.
					var list = Fills[seriesIndex % Fills.Count];
					// An empty inner list falls through to CommonFills instead of failing on a
					// modulo by zero.
					if (list.Count > 0)
						return list[dataIndex % list.Count];
				}
			}

			if (this.CommonFills != null && CommonFills.Count > 0)
			{
				// The common lists vary only by series, and dataIndex is ignored. With 4 common
				// fills, series 6 gets fill 2.
				return CommonFills[seriesIndex % CommonFills.Count];
			}

			// This returns null when no list applies and no uniform fill is set.
			return this.UniformFill;
		}

		/// <summary>
		/// Gets the stroke for the specified series.
		/// </summary>
		public Brush Stroke(int seriesIndex, int dataIndex)
		{
			if (this.Strokes != null)
			{
				if(Strokes.Count > 0)
				{
					var list = Strokes[seriesIndex % Strokes.Count];
					if (list.Count > 0)
						return list[dataIndex % list.Count];
				}
			}

			if (this.CommonStrokes != null && CommonStrokes.Count > 0)
			{
				return CommonStrokes[seriesIndex % CommonStrokes.Count];
			}

			return this.UniformStroke;
		}

		/// <summary>
		/// Gets the effective stroke thickness for the specified series.
		/// </summary>
		public double? StrokeThickness(int seriesIndex, int dataIndex)
		{
			// The null result comes only from an unset UniformStrokeThickness, when neither list
			// supplies a value.
			if (this.StrokeThicknesses != null)
			{
				if (StrokeThicknesses.Count > 0)
				{
					var list = StrokeThicknesses[seriesIndex % StrokeThicknesses.Count];
					if(list.Count > 0)
						return list[dataIndex % list.Count];
				}
			}

			if (this.CommonStrokeThicknesses != null && CommonStrokeThicknesses.Count > 0)
			{
				return CommonStrokeThicknesses[seriesIndex % CommonStrokeThicknesses.Count];
			}

			return this.UniformStrokeThickness;
		}

		/// <summary>
		/// Gets the effective stroke dash style for the specified series.
		/// </summary>
		public DashStyle? StrokeDashStyle(int seriesIndex, int dataIndex)
		{
			if (this.StrokeDashStyles != null)
			{
				if (StrokeDashStyles.Count > 0)
				{
					var list = StrokeDashStyles[seriesIndex % StrokeDashStyles.Count];
					if (list.Count > 0)
						return list[dataIndex % list.Count];
				}
			}

			if (this.CommonStrokeDashStyles != null && CommonStrokeDashStyles.Count > 0)
			{
				return CommonStrokeDashStyles[seriesIndex % CommonStrokeDashStyles.Count];
			}

			// A null result means no dash style is defined at any level.
			return this.UniformStrokeDashStyle;
		}
		/// <summary>
		/// Gets or sets the uniform for all element of all series fill.
		/// </summary>
		public Brush UniformFill
		{
			get { return this.uniformFill; }
			set { this.uniformFill = value; }
		}

		/// <summary>
		/// Gets or sets the uniform for all element of all series stroke.
		/// </summary>
		public Brush UniformStroke
		{
			get { return this.uniformStroke; }
			set { this.uniformStroke = value; }
		}

		/// <summary>
		/// Gets or sets the uniform for all element of all series stroke thickness.
		/// </summary>
		public double? UniformStrokeThickness
		{
			get { return this.uniformStrokeThickness; }
			set { this.uniformStrokeThickness = value; }
		}

		/// <summary>
		/// Gets or sets the uniform for all element of all series stroke dash style.
		/// </summary>
		public DashStyle? UniformStrokeDashStyle
		{
			get { return this.uniformStrokeDashStyle; }
			set { this.uniformStrokeDashStyle = value; }
		}
		
		/// <summary>
		/// Gets or sets the fills which will be applied to all elements of the series by cyclically enumerating the list.
		/// </summary>
		public List<Brush> CommonFills
		{
			get { return this.commonFills; }
			set { this.commonFills = value; }
		}

		/// <summary>
		/// Gets or sets the strokes which will be applied to all elements of the series by cyclically enumerating the list.
		/// </summary>
		public List<Brush> CommonStrokes
		{
			get { return this.commonStrokes; }
			set { this.commonStrokes = value; }
		}

		/// <summary>
		/// Gets or sets the stroke thicknesses which will be applied to all elements of the series by cyclically enumerating the list.
		/// </summary>
		public List<double> CommonStrokeThicknesses
		{
			get { return this.commonStrokeThicknesses; }
			set { this.commonStrokeThicknesses = value; }
		}

		/// <summary>
		/// Gets or sets the stroke thickness which will be applied to all elements of the series by cyclically enumerating the list.
		/// </summary>
		public List<DashStyle> CommonStrokeDashStyles
		{
			get { return this.commonStrokeDashStyles; }
			set { this.commonStrokeDashStyles = value; }
		}



		/// <summary>
		/// Gets or sets the fills which will be applied to the elements of the corresponding series by cyclically enumerating both list of lists.
		/// </summary>
		public List<List<Brush>> Fills
		{
			get { return this.fills; }
			set { this.fills = value; }
		}

		/// <summary>
		/// Gets or sets the strokes which will be applied to the elements of the corresponding series by cyclically enumerating both list of lists.
		/// </summary>
		public List<List<Brush>> Strokes
		{
			get { return this.strokes; }
			set { this.strokes = value; }
		}

		/// <summary>
		/// Gets or sets the stroke thicknesses which will be applied to the elements of the corresponding series by cyclically enumerating both list of lists.
		/// </summary>
		public List<List<double>> StrokeThicknesses
		{
			get { return this.strokeThicknesses; }
			set { this.strokeThicknesses = value; }
		}

		/// <summary>
		/// Gets or sets the stroke dash stiles which will be applied to the elements of the corresponding series by cyclically enumerating both list of lists.
		/// </summary>
		public List<List<DashStyle>> StrokeDashStyles
		{
			get { return this.strokeDashStyles; }
			set { this.strokeDashStyles = value; }
		}

		private Brush uniformFill;
		private Brush uniformStroke;
		private double? uniformStrokeThickness;
		private DashStyle? uniformStrokeDashStyle;

		private List<Brush> commonFills;
		private List<Brush> commonStrokes;
		private List<double> commonStrokeThicknesses;
		private List<DashStyle> commonStrokeDashStyles;

		private List<List<Brush>> fills;
		private List<List<Brush>> strokes;
		private List<List<double>> strokeThicknesses;
		private List<List<DashStyle>> strokeDashStyles;
	}
}
