/*
 * Chooses a candle's colors from its data. Fill looks up the point's open and close values through
 * the stored renderer, using that renderer's current dimension settings, and returns the rising or
 * falling brush. The stroke members return fixed values that apply to every candle. The renderer
 * must hold the indexed series when Fill is called.
 */
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Defines the stroking and filling attributes of a series depending on the value.
	/// </summary>
	public class CandlestickSeriesStyle : SeriesStyle
	{
		public CandlestickSeriesStyle(Brush risingBrush, Brush fallingBrush, 
			Brush stroke, double strokeThickness, DashStyle strokeDashStyle,
			CandlestickRenderer renderer)
		{
			RisingBrush = risingBrush;
			FallingBrush = fallingBrush;
			Stroke = stroke;
			StrokeThickness = strokeThickness;
			StrokeDashStyle = strokeDashStyle;

			// The renderer is kept so that Fill reads open and close from the same series and
			// dimensions the renderer draws with.
			this.renderer = renderer;
		}

		public Brush Fill(int seriesIndex, int dataIndex)
		{
			double open = renderer.Series[seriesIndex].GetValue(dataIndex, 
				renderer.OpenDimension);
			double close = renderer.Series[seriesIndex].GetValue(dataIndex, 
				renderer.CloseDimension);

			// An unchanged price counts as rising. For example, open 10 and close 10 gives
			// RisingBrush.
			return open <= close ? RisingBrush : FallingBrush;
		}

        /// <summary>
        /// These explicit interface members ignore both indices, so every candle in every series
        /// shares one stroke.
        /// </summary>
        Brush SeriesStyle.Stroke(int s, int i)
        {
            return Stroke;
        }

        double? SeriesStyle.StrokeThickness(int s, int i)
        {
            return StrokeThickness;
        }

        DashStyle? SeriesStyle.StrokeDashStyle(int s, int i)
        {
            return StrokeDashStyle;
        }

		private Brush risingBrush;

		public Brush RisingBrush
		{
			get { return risingBrush; }
			set { risingBrush = value; }
		}

		private Brush fallingBrush;

		public Brush FallingBrush
		{
			get { return fallingBrush; }
			set { fallingBrush = value; }
		}

		private Brush stroke;

		public Brush Stroke
		{
			get { return stroke; }
			set { stroke = value; }
		}

		private double? strokeThickness;

		public double? StrokeThickness
		{
			get { return strokeThickness; }
			set { strokeThickness = value; }
		}

		private DashStyle? strokeDashStyle;

		public DashStyle? StrokeDashStyle
		{
			get { return strokeDashStyle; }
			set { strokeDashStyle = value; }
		}

		private CandlestickRenderer renderer;
	}
}
