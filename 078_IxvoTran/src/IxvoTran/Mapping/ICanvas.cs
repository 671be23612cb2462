using System.Collections.Generic;

namespace IxvoTran.Mapping
{
	/// <summary>
	/// Drawing surface that map elements draw themselves on, in map coordinates.
	/// </summary>
	public interface ICanvas
	{
		void DrawString(string s, Point point, Rect bounds, string fontName, double fontSize);

		void DrawLabel(Label label);

		void DrawPoint(Point point);

		void DrawPolyline(IList<Point> points);

		void FillPolygon(IList<Point> points);

		/// <summary>
		/// Excludes the given rings from the clip region until ResetClip.
		/// </summary>
		void ClipExclude(List<IList<Point>> points);

		void ResetClip();

		/// <summary>
		/// Selects a palette fill color by index.
		/// </summary>
		void SetFillColor(int color);

		void SetLineColor();

		void SetHighlightColor();

		void SetTextAlignment(TextAlignment horzAlignment, TextAlignment vertAlignment);

		/// <summary>
		/// Size of one device pixel in map units.
		/// </summary>
		double GetPixelSize();

		void SetPen(MapFeature penKey, bool isBorderPen);

		void SetBrush(MapFeature brushKey);

		/// <summary>
		/// Measures a shape's label and stores its device bounds in Label.BoundingBox.
		/// </summary>
		Rect UpdateLabel(Shape shape);

		/// <summary>
		/// Moves a shape's label along the shape to the place least covered by the obstacles; true
		/// when that place is free.
		/// </summary>
		bool ArrangeLabel(Shape shape, List<Rect> obstacles);

		Rect GetRotatedBounds(Rect rect, float angle);
	}
}
