using System.Collections.Generic;
using System.Drawing.Drawing2D;

using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Defines a per element style.
	/// </summary>
	public class PerElementSeriesStyle : SeriesStyle
	{
      /// <summary>
      /// Initializes a new instance of the PerElementSeriesStyle class.
      /// </summary>
		public PerElementSeriesStyle()
		{
		}

      /// <summary>
      /// Initializes a new instance of the PerElementSeriesStyle class.
      /// </summary>
      /// <param name="fills">Collection of fill brushes.</param>
      /// <param name="strokes">Collection of stroke brushes.</param>
      /// <param name="strokeThicknesses">Collection of stroke thicknesses.</param>
      /// <param name="strokeDashStyles">Collection of stroke dash styles.</param>
		public PerElementSeriesStyle(
			List<List<Brush>> fills,
			List<List<Brush>> strokes,
			List<List<double>> strokeThicknesses,
			List<List<DashStyle>> strokeDashStyles)
		{
			// The lists are stored by reference, so later changes to them show in the returned
			// styles.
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
			// A null collection returns null, which lets the caller use another style source.
			if (Fills != null)
			{
				// Both indices wrap with modulo, so short lists repeat cyclically; with 2 series
				// lists, series 3 uses list 1. An empty outer or inner list throws a
				// divide-by-zero exception.
				List<Brush> styles = Fills[seriesIndex % Fills.Count];
				return styles[dataIndex % styles.Count];
			}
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
			{
				List<Brush> styles = Strokes[seriesIndex % Strokes.Count];
				return styles[dataIndex % styles.Count];
			}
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
			{
				// The same cyclic rule holds for thicknesses; the result is nullable only to
				// signal a missing collection.
				List<double> styles = StrokeThicknesses[seriesIndex % StrokeThicknesses.Count];
				return styles[dataIndex % styles.Count];
			}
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
			{
				// Dash styles follow the same wrap-around lookup, with null meaning no per-element
				// dash styles.
				List<DashStyle> styles = StrokeDashStyles[seriesIndex % StrokeDashStyles.Count];
				return styles[dataIndex % styles.Count];
			}
			return null;
		}

        /// <summary>
        /// Gets or sets a collection of fill brushes for the data elements.
        /// </summary>
		public List<List<Brush>> Fills
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets a collection of stroke brushes for the data elements.
        /// </summary>
		public List<List<Brush>> Strokes
		{
			get;
			set;
		}
		
        /// <summary>
        /// Gets or sets a collection of stroke thicknesses for the data elements.
        /// </summary>
		public List<List<double>> StrokeThicknesses
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets a collection of stroke dash styles for the data elements.
        /// </summary>
		public List<List<DashStyle>> StrokeDashStyles
		{
			get;
			set;
		}
	}
}
