using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Creates the tiled brushes the diagram fills its grid with when the grid lines are too
	/// dense to draw one by one. Written from its caller (Diagram.DrawGrid).
	/// </summary>
	internal static class HatchBrush
	{
		/// <summary>
		/// Returns a brush repeating a pattern of points or lines in the foreground color over
		/// the background color, one pattern cell per grid step of the diagram.
		/// </summary>
		public static Brush CreateInstance(GridStyle style, Color foreground, Color background, Diagram diagram)
		{
			double cellX = diagram != null && diagram.GridSizeX > 0 ? diagram.GridSizeX : 4;
			double cellY = diagram != null && diagram.GridSizeY > 0 ? diagram.GridSizeY : 4;
			double thickness = diagram != null ? Constants.GetPixel(diagram.MeasureUnit) : 1;
			Brush ink = new SolidColorBrush(foreground);
			DrawingGroup group = new DrawingGroup();
			using (DrawingContext dc = group.Open())
			{
				dc.DrawRectangle(new SolidColorBrush(background), null, new Rect(0, 0, cellX, cellY));
				if (style == GridStyle.Points)
					dc.DrawRectangle(ink, null, new Rect(0, 0, thickness, thickness));
				else
				{
					Pen pen = new Pen(ink, thickness);
					dc.DrawLine(pen, new Point(0, 0), new Point(cellX, 0));
					dc.DrawLine(pen, new Point(0, 0), new Point(0, cellY));
				}
			}
			DrawingBrush brush = new DrawingBrush(group);
			brush.TileMode = TileMode.Tile;
			brush.Viewport = new Rect(0, 0, cellX, cellY);
			brush.ViewportUnits = BrushMappingMode.Absolute;
			brush.Viewbox = new Rect(0, 0, cellX, cellY);
			brush.ViewboxUnits = BrushMappingMode.Absolute;
			if (brush.CanFreeze)
				brush.Freeze();
			return brush;
		}
	}
}
