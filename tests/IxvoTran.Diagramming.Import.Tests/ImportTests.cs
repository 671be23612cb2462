using System;
using System.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Import;
using Xunit;
using SolidBrush = IxvoTran.Drawing.SolidBrush;

// The .odg and .svg import jobs stop at hidden string tables before they read a file
// (DrawImporter's static shapeNS, SvgContent's constructor): no job test stands here. These test
// the rules the importers rest on.
public class ImportTests
{
	// Draw values carry their unit as a suffix; each suffix must give the core unit of that name.
	[Theory]
	[InlineData("2.5cm", 25.0)]
	[InlineData("12 mm", 12.0)]
	[InlineData("1in", 25.4)]
	[InlineData("72pt", 25.4)]
	public void MeasureReadsUnitSuffixes(string text, double millimeters)
	{
		Measure m = new Measure(text);
		Assert.Equal(millimeters, m.ConvertTo(MeasureUnit.Millimeter, null).Amount, 6);
		Assert.Equal(MeasureUnit.Pixel, new Measure("7").Unit);
		Assert.Throws<ArithmeticException>(() => new Measure("7furlongs"));
	}

	[Fact]
	public void FillStyleInheritsAndClearsOnlyNodes()
	{
		var parent = new DrawImporter.FillStyle { FillColor = Color.Red, StrokeColor = Color.Blue };
		var child = new DrawImporter.FillStyle { ParentStyle = parent, Fill = "none" };
		Diagram diagram = new Diagram();

		ShapeNode node = new ShapeNode(diagram);
		child.ApplyFill(node);
		Assert.Equal(Color.Transparent.ToArgb(), ((SolidBrush)node.Brush).Color.ToArgb());
		Assert.Equal(Color.Transparent.ToArgb(), ((SolidBrush)node.ShadowBrush).Color.ToArgb());
		Assert.Equal(Color.Blue.ToArgb(), node.Pen.Color.ToArgb());

		DiagramLink link = new DiagramLink(diagram);
		child.ApplyFill(link);
		Assert.Equal(Color.Red.ToArgb(), ((SolidBrush)link.Brush).Color.ToArgb());
	}

	// SvgImporter places items in import units and converts back with Diagram.ChangeUnit.
	[Fact]
	public void ChangeUnitConvertsNodesAndLinks()
	{
		Diagram diagram = new Diagram();
		diagram.MeasureUnit = MeasureUnit.Millimeter;
		ShapeNode node = diagram.Factory.CreateShapeNode(25.4f, 50.8f, 25.4f, 12.7f);
		DiagramLink link = diagram.Factory.CreateDiagramLink(new PointF(0, 0), new PointF(254, 25.4f));

		diagram.ChangeUnit(MeasureUnit.Inch);

		Assert.Same(MeasureUnit.Inch, diagram.MeasureUnit);
		RectangleF b = node.Bounds;
		Assert.Equal(new[] { 1f, 2f, 1f, 0.5f }, new[] { b.X, b.Y, b.Width, b.Height }, new Near());
		PointF end = link.ControlPoints[link.ControlPoints.Count - 1];
		Assert.Equal(new[] { 10f, 1f }, new[] { end.X, end.Y }, new Near());
	}

	class Near : System.Collections.Generic.IEqualityComparer<float>
	{
		public bool Equals(float a, float b) { return Math.Abs(a - b) < 1e-4; }
		public int GetHashCode(float f) { return 0; }
	}
}
