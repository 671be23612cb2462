using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The fill and the outline of the plot area, drawn under the grid.
	/// </summary>
	public partial class AxesChart
	{
		public static readonly DependencyProperty PlotAreaFillProperty = DependencyProperty.Register(
			"PlotAreaFill", typeof(Brush), typeof(AxesChart), new PropertyMetadata(null, OnDataChanged));
		public static readonly DependencyProperty PlotAreaStrokeProperty = DependencyProperty.Register(
			"PlotAreaStroke", typeof(Brush), typeof(AxesChart), new PropertyMetadata(null, OnDataChanged));
		public static readonly DependencyProperty PlotAreaStrokeThicknessProperty = DependencyProperty.Register(
			"PlotAreaStrokeThickness", typeof(Thickness), typeof(AxesChart), new PropertyMetadata(new Thickness(1), OnDataChanged));

		public Brush PlotAreaFill
		{
			get { return (Brush)GetValue(PlotAreaFillProperty); }
			set { SetValue(PlotAreaFillProperty, value); }
		}

		public Brush PlotAreaStroke
		{
			get { return (Brush)GetValue(PlotAreaStrokeProperty); }
			set { SetValue(PlotAreaStrokeProperty, value); }
		}

		public Thickness PlotAreaStrokeThickness
		{
			get { return (Thickness)GetValue(PlotAreaStrokeThicknessProperty); }
			set { SetValue(PlotAreaStrokeThicknessProperty, value); }
		}

		/// <summary>
		/// Puts the plot area's rectangle first on the grid canvas, so the grid lines lie on it.
		/// </summary>
		void DrawPlotArea()
		{
			if (PlotAreaFill == null && PlotAreaStroke == null)
				return;
			Border area = new Border
			{
				Width = _plotAreaRect.Width,
				Height = _plotAreaRect.Height,
				Background = PlotAreaFill,
				BorderBrush = PlotAreaStroke,
				BorderThickness = PlotAreaStrokeThickness,
				IsHitTestVisible = false
			};
			Canvas.SetLeft(area, _plotAreaRect.Left);
			Canvas.SetTop(area, _plotAreaRect.Top);
			_gridCanvas.Children.Insert(0, area);
		}
	}
}
