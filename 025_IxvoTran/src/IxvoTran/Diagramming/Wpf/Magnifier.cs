using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// The lens the lane layer shows over a diagram: a circle showing the diagram around a
	/// point enlarged by the diagram's MagnifierFactor. Written from its callers (the lane
	/// layer, the diagram's magnifier properties).
	/// </summary>
	public class Magnifier : Control
	{
		/// <summary>Creates a magnifier of a diagram.</summary>
		public Magnifier(Diagram diagram)
		{
			this.diagram = diagram;
			IsHitTestVisible = false;
		}

		/// <summary>Gets or sets the diagram point at the magnifier's center.</summary>
		public Point Center
		{
			get { return center; }
			set { center = value; InvalidateVisual(); }
		}

		/// <inheritdoc/>
		protected override void OnRender(DrawingContext drawingContext)
		{
			if (diagram == null || ActualWidth <= 0 || ActualHeight <= 0)
				return;
			double factor = diagram.MagnifierFactor / 100;
			Rect lens = new Rect(0, 0, ActualWidth, ActualHeight);
			Rect source = new Rect(center.X - lens.Width / 2 / factor, center.Y - lens.Height / 2 / factor,
				lens.Width / factor, lens.Height / factor);
			VisualBrush brush = new VisualBrush(diagram);
			brush.ViewboxUnits = BrushMappingMode.Absolute;
			brush.Viewbox = source;
			EllipseGeometry circle = new EllipseGeometry(lens);
			drawingContext.DrawGeometry(brush, new Pen(Brushes.Gray, 1), circle);
		}

		private readonly Diagram diagram;
		private Point center;
	}
}
