using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Mapping.Tests
{
	/// <summary>
	/// A canvas that writes down what is drawn on it, one line per call, points as "x,y".
	/// </summary>
	class RecordingCanvas : ICanvasWithPalette<int>
	{
		public List<string> Calls = new List<string>();

		public IPalette<int> Palette { get; set; }

		static string Text(IList<Point> points)
		{
			return string.Join(" ", points.Select(p => p.X + "," + p.Y));
		}

		public void DrawPolyline(IList<Point> points) { Calls.Add("line " + Text(points)); }
		public void FillPolygon(IList<Point> points) { Calls.Add("fill " + Text(points)); }
		public void ClipExclude(List<IList<Point>> points) { Calls.Add("clip " + string.Join(" | ", points.Select(Text))); }
		public void DrawPoint(Point point) { Calls.Add("point " + point.X + "," + point.Y); }
		public void SetPen(MapFeature penKey, bool isBorderPen) { Calls.Add((isBorderPen ? "border " : "pen ") + penKey); }
		public void SetBrush(MapFeature brushKey) { Calls.Add("brush " + brushKey); }
		public void SetFillColor(int color) { Calls.Add("color " + color); }
		public double GetPixelSize() { return 1e-9; }
		public void DrawString(string s, Point point, Rect bounds, string fontName, double fontSize) { }
		public void DrawLabel(Label label) { }
		public void ResetClip() { }
		public void SetLineColor() { }
		public void SetHighlightColor() { }
		public void SetTextAlignment(TextAlignment horzAlignment, TextAlignment vertAlignment) { }
		public Rect UpdateLabel(Shape shape) { return null; }
		public bool ArrangeLabel(Shape shape, List<Rect> obstacles) { return false; }
		public Rect GetRotatedBounds(Rect rect, float angle) { return rect; }
	}

	class TestPalette : IPalette<int>
	{
		public int[] FillColors { get; set; }
		public int LineColor { get; set; }
		public int HighlightColor { get; set; }
	}
}
