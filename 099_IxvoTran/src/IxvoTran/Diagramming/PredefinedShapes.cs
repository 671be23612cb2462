using System.Drawing.Drawing2D;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Fills the shape catalog (Shape.FromId) with the predefined node shapes and the link
	/// arrowheads. A node shape is registered under the id its Shapes property looks up; an
	/// arrowhead under the id ArrowHeads looks up. Coordinates are percents of the node rectangle;
	/// arrowheads point up, their tip at (50, 0) and their base on the bottom edge. Written from
	/// the callers of Shape.FromId; the shapes not listed here are absent from the catalog, so
	/// their Shapes property returns null.
	/// </summary>
	internal static class PredefinedShapes
	{
		internal static void Register()
		{
			// Node shapes, under the ids of the Shapes properties of the same name.
			Add(StringDecoder.Lookup(62422), "Rectangle",
				Line(0, 0, 100, 0), Line(100, 0, 100, 100), Line(100, 100, 0, 100), Line(0, 100, 0, 0));
			Add(StringDecoder.Lookup(62259), "RoundRect",
				Arc(0, 0, 20, 20, 180, 90), Line(10, 0, 90, 0), Arc(80, 0, 20, 20, 270, 90),
				Line(100, 10, 100, 90), Arc(80, 80, 20, 20, 0, 90), Line(90, 100, 10, 100),
				Arc(0, 80, 20, 20, 90, 90), Line(0, 90, 0, 10));
			Add(StringDecoder.Lookup(60441), "Ellipse",
				Arc(0, 0, 100, 100, 0, 360));
			Add(StringDecoder.Lookup(59861), "Decision",
				Line(50, 0, 100, 50), Line(100, 50, 50, 100), Line(50, 100, 0, 50), Line(0, 50, 50, 0));
			Add(StringDecoder.Lookup(62210), "Start",
				Arc(0, 0, 40, 100, 90, 180), Line(20, 0, 80, 0), Arc(60, 0, 40, 100, 270, 180),
				Line(80, 100, 20, 100));
			Add(StringDecoder.Lookup(61689), "Terminator",
				Arc(0, 0, 30, 100, 90, 180), Line(15, 0, 85, 0), Arc(70, 0, 30, 100, 270, 180),
				Line(85, 100, 15, 100));
			Add(StringDecoder.Lookup(60458), "Document",
				Line(0, 0, 100, 0), Line(100, 0, 100, 85),
				new BezierTemplate(100, 85, 75, 70, 25, 100, 0, 85), Line(0, 85, 0, 0));
			Add(new Shape(
				new ElementTemplate[] {
					Arc(0, 0, 100, 20, 180, 180), Line(100, 10, 100, 90),
					Arc(0, 80, 100, 20, 0, 180), Line(0, 90, 0, 10) },
				new ElementTemplate[] { Arc(0, 0, 100, 20, 0, 180) },
				null, FillMode.Winding, StringDecoder.Lookup(59406)), "Cylinder");
			Add(StringDecoder.Lookup(62217), "Star",
				Line(50, 0, 61, 35), Line(61, 35, 98, 35), Line(98, 35, 68, 57), Line(68, 57, 79, 91),
				Line(79, 91, 50, 70), Line(50, 70, 21, 91), Line(21, 91, 32, 57), Line(32, 57, 2, 35),
				Line(2, 35, 39, 35), Line(39, 35, 50, 0));

			// Arrowheads, under the ids ArrowHeads looks up.
			Arrowhead("Arrow", Line(0, 100, 50, 0), Line(50, 0, 100, 100), Line(100, 100, 50, 70), Line(50, 70, 0, 100));
			Arrowhead("Triangle", Line(0, 100, 50, 0), Line(50, 0, 100, 100), Line(100, 100, 0, 100));
			Arrowhead("Circle", Arc(0, 0, 100, 100, 0, 360));
			Arrowhead("CenteredCircle", Arc(0, 0, 100, 100, 0, 360));
			Arrowhead("Tetragon", Line(0, 0, 100, 0), Line(100, 0, 100, 100), Line(100, 100, 0, 100), Line(0, 100, 0, 0));
			Arrowhead("Rhombus", Line(50, 0, 100, 50), Line(100, 50, 50, 100), Line(50, 100, 0, 50), Line(0, 50, 50, 0));
			Arrowhead("BowArrow", Line(0, 100, 50, 0), Line(50, 0, 100, 100),
				new BezierTemplate(100, 100, 60, 70, 40, 70, 0, 100));
			Arrowhead("PointerArrow", Line(0, 100, 50, 0), Line(50, 0, 100, 100), Line(100, 100, 50, 50), Line(50, 50, 0, 100));
			Arrowhead("PentagonArrow", Line(50, 0, 100, 40), Line(100, 40, 100, 100), Line(100, 100, 0, 100),
				Line(0, 100, 0, 40), Line(0, 40, 50, 0));
			Arrowhead("DoubleArrow", Line(0, 50, 50, 0), Line(50, 0, 100, 50), Line(100, 50, 0, 50),
				Line(0, 100, 50, 50), Line(50, 50, 100, 100), Line(100, 100, 0, 100));
			Arrowhead("Reversed", Line(0, 0, 100, 0), Line(100, 0, 50, 100), Line(50, 100, 0, 0));
			Arrowhead("RevTriangle", Line(0, 0, 100, 0), Line(100, 0, 50, 100), Line(50, 100, 0, 0));
			Arrowhead("Quill", Line(50, 0, 100, 30), Line(100, 30, 100, 100), Line(100, 100, 50, 70),
				Line(50, 70, 0, 100), Line(0, 100, 0, 30), Line(0, 30, 50, 0));
			Arrowhead("RevWithLine", Line(0, 0, 100, 0), Line(100, 0, 50, 100), Line(50, 100, 0, 0),
				Line(0, 100, 100, 100));
			Arrowhead("RevWithCirc", Line(0, 0, 100, 0), Line(100, 0, 50, 60), Line(50, 60, 0, 0),
				Arc(30, 60, 40, 40, 0, 360));
			Arrowhead("BackSlash", Line(0, 0, 100, 100));
			Arrowhead("Slash", Line(100, 0, 0, 100));
			Arrowhead("DefaultFlow", Line(0, 30, 100, 70));
		}

		private static LineTemplate Line(float x1, float y1, float x2, float y2)
		{
			return new LineTemplate(x1, y1, x2, y2);
		}

		private static ArcTemplate Arc(float x, float y, float w, float h, float start, float sweep)
		{
			return new ArcTemplate(x, y, w, h, start, sweep);
		}

		private static void Add(string id, string displayName, params ElementTemplate[] outline)
		{
			Add(new Shape(outline, FillMode.Winding, id), displayName);
		}

		private static void Add(Shape shape, string displayName)
		{
			shape.DisplayName = displayName;
		}

		private static void Arrowhead(string id, params ElementTemplate[] outline)
		{
			Shape shape = new Shape(outline, FillMode.Winding, id);
			shape.IsArrowhead = true;
		}
	}
}
