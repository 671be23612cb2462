using System.Collections.Generic;
using System.Drawing.Drawing2D;

using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Defines a per series style.
    /// </summary>
	public class PerSeriesStyle : SeriesStyle
	{
        /// <summary>
        /// Initializes a new instance of the PerSeriesStyle class.
        /// </summary>
		public PerSeriesStyle()
		{
		}

        /// <summary>
        /// Initializes a new instance of the PerSeriesStyle class.
        /// </summary>
        /// <param name="fills">Collection of fill brushes.</param>
        /// <param name="strokes">Collection of stroke brushes.</param>
        /// <param name="strokeThicknesses">Collection of stroke thicknesses.</param>
        /// <param name="strokeDashStyles">Collection of stroke dash styles.</param>
		public PerSeriesStyle(
			List<Brush> fills,
			List<Brush> strokes,
			List<double> strokeThicknesses,
			List<DashStyle> strokeDashStyles)
		{
			// The lists are kept by reference, not copied.
			Fills = fills;
			Strokes = strokes;
			StrokeThicknesses = strokeThicknesses;
			StrokeDashStyles = strokeDashStyles;
		}

        /// <summary>
        /// Gets the fill brush for the data element at the specified index in the series at the specified index.
        /// </summary>
        /// <param name="seriesIndex">The index of the series.</param>
        /// <param name="dataIndex">The index of the element.</param>
        /// <returns>Fill brush.</returns>
		public Brush Fill(int seriesIndex, int dataIndex)
		{
			if (Fills != null)
				return Fills[seriesIndex % Fills.Count];
			return null;
		}

        /// <summary>
        /// Gets the stroke brush for the data element at the specified index in the series at the specified index.
        /// </summary>
        /// <param name="seriesIndex">The index of the series.</param>
        /// <param name="dataIndex">The index of the element.</param>
        /// <returns>Stroke brush.</returns>
		public Brush Stroke(int seriesIndex, int dataIndex)
		{
			if (Strokes != null)
				return Strokes[seriesIndex % Strokes.Count];
			return null;
		}

        /// <summary>
        /// Gets the stroke thickness for the data element at the specified index in the series at the specified index.
        /// </summary>
        /// <param name="seriesIndex">The index of the series.</param>
        /// <param name="dataIndex">The index of the element.</param>
        /// <returns>Stroke thickness.</returns>
		public double? StrokeThickness(int seriesIndex, int dataIndex)
		{
			if (StrokeThicknesses != null)
				return StrokeThicknesses[seriesIndex % StrokeThicknesses.Count];
			return null;
		}

        /// <summary>
        /// Gets the stroke dash style for the data element at the specified index in the series at the specified index.
        /// </summary>
        /// <param name="seriesIndex">The index of the series.</param>
        /// <param name="dataIndex">The index of the element.</param>
        /// <returns>Stroke dash style.</returns>
		public DashStyle? StrokeDashStyle(int seriesIndex, int dataIndex)
		{
			if (StrokeDashStyles != null)
				return StrokeDashStyles[seriesIndex % StrokeDashStyles.Count];
			return null;
		}

        /// <summary>
        /// Gets or sets a collection of fill brushes for the data elements.
        /// </summary>
		public List<Brush> Fills
		{
			get;
			set;
		}
		
        /// <summary>
        /// Gets or sets a collection of stroke brushes for the data elements.
        /// </summary>
		public List<Brush> Strokes
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets a collection of stroke thicknesses for the data elements.
        /// </summary>
		public List<double> StrokeThicknesses
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets a collection of stroke dash styles for the data elements.
        /// </summary>
		public List<DashStyle> StrokeDashStyles
		{
			get;
			set;
		}
	} 
}
