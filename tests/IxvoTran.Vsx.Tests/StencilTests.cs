using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using IxvoTran.Vsx;
using Xunit;

public class StencilTests
{
	/// <summary>Colors are ARGB integers, images their bytes.</summary>
	class Platform : IPlatformHelper<int, byte[]>
	{
		public int CreateColor(string value) { return int.Parse(value.TrimStart('#'), NumberStyles.HexNumber); }
		public int CreateColor(int red, int green, int blue) { return (255 << 24) | (red << 16) | (green << 8) | blue; }
		public int GetR(int color) { return (color >> 16) & 255; }
		public int GetG(int color) { return (color >> 8) & 255; }
		public int GetB(int color) { return color & 255; }
		public string ToString(int color) { return "#" + color.ToString("X8"); }
		public byte[] CreateImage(Stream stream) { var m = new MemoryStream(); stream.CopyTo(m); return m.ToArray(); }
		public void SaveImage(Stream stream, byte[] image) { stream.Write(image, 0, image.Length); }
	}

	/// <summary>Records the path a geometry draws.</summary>
	class Recorder : GeometryVisitor
	{
		public List<string> Steps = new List<string>();
		static string F(double v) { return v.ToString("0.###", CultureInfo.InvariantCulture); }
		public override void MoveTo(double x, double y) { Steps.Add("M" + F(x) + "," + F(y)); }
		public override void LineTo(double x, double y) { Steps.Add("L" + F(x) + "," + F(y)); }
		public override void ArcTo(double x, double y, double a) { Steps.Add("A" + F(x) + "," + F(y) + "," + F(a)); }
		public override void EllipticalArcTo(double cpx, double cpy, double x, double y, double angle, double ratio) { Steps.Add("E" + F(x) + "," + F(y)); }
		public override void Ellipse(double cpx, double cpy, double ax, double ay, double bx, double by) { Steps.Add("O" + F(cpx) + "," + F(cpy)); }
		public override void PolylineTo(double x, double y, double[] polyline) { Steps.Add("P" + F(x) + "," + F(y)); }
	}

	// Values as the stencil's binary format holds them: kind byte, then the value.
	static void Number(BinaryWriter w, double v) { w.Write((byte)4); w.Write(v); }
	static void Nothing(BinaryWriter w) { w.Write((byte)0); }
	static void Formula(BinaryWriter w, string expression, string result)
	{
		w.Write((byte)1);
		w.Write((byte)1); w.Write(expression);
		w.Write((byte)1); w.Write(result);
	}
	static void Row(BinaryWriter w, byte kind, Action<BinaryWriter> x, Action<BinaryWriter> y)
	{
		w.Write(kind); x(w); y(w); Nothing(w); Nothing(w); Nothing(w); Nothing(w);
	}

	/// <summary>
	/// A stencil of one master "Box" whose shape is 2 x Width*0.5 inches, with a red fill and a
	/// rectangle geometry whose corners are formulas of Width and Height. The formulas carry the
	/// results the stencil stores for them.
	/// </summary>
	static byte[] BoxStencil()
	{
		var m = new MemoryStream();
		var w = new BinaryWriter(m);
		w.Write(2);                                      // format version
		w.Write(1); w.Write((byte)1); w.Write("#FFFF0000"); // color table
		w.Write(0);                                      // style sheets
		w.Write(1);                                      // masters
		w.Write("1"); w.Write("Box"); w.Write((byte)0);  // id, name, no icon
		w.Write(1);                                      // shapes
		w.Write((byte)1); w.Write(5);                    // shape id
		w.Write((byte)1); w.Write("Sheet.5");            // name
		Nothing(w); Nothing(w);                          // text, fill style
		Number(w, 2);                                    // Width
		Formula(w, "Width*0.5", "1");                    // Height
		Formula(w, "Width*0.5", "1"); Number(w, 0.5);    // PinX, PinY
		Formula(w, "Width*0.5", "1"); Formula(w, "Height*0.5", "0.5"); // LocPinX, LocPinY
		w.Write((byte)6); w.Write((byte)1); w.Write("#FFFF0000"); // FillForegnd
		Nothing(w);                                      // FillBkgnd
		w.Write(1);                                      // geometries
		w.Write(5);                                      // operators
		Row(w, 5, v => Number(v, 0), v => Number(v, 0));
		Row(w, 4, v => Formula(v, "Width*1", "2"), v => Number(v, 0));
		Row(w, 4, v => Formula(v, "Width*1", "2"), v => Formula(v, "Height*1", "1"));
		Row(w, 4, v => Number(v, 0), v => Formula(v, "Height*1", "1"));
		Row(w, 4, v => Formula(v, "Geometry1.X1", "0"), v => Formula(v, "Geometry1.Y1", "0"));
		Nothing(w); Nothing(w); Nothing(w);              // NoShow, NoFill, NoLine
		for (int i = 0; i < 6; i++) w.Write(0);          // shape data, user, action, control, scratch rows, group shapes
		w.Flush();
		return m.ToArray();
	}

	static List<string> Draw(Shape<int, byte[]> shape)
	{
		var recorder = new Recorder();
		recorder.Visit(shape.Geometries[0]);
		return recorder.Steps;
	}

	[Fact]
	public void StencilIsLoadedAndItsShapeFormulasGiveTheGeometry()
	{
		var stencil = new Stencil<int, byte[]>(new Platform());
		stencil.LoadFrom(new BinaryReader(new MemoryStream(BoxStencil())));

		Master<int, byte[]> master = stencil.MastersByName["Box"];
		Shape<int, byte[]> shape = master.Shapes.Single();
		Assert.Equal(2.0, shape.Width);
		Assert.Equal(1.0, shape.Height);
		Assert.Equal(1.0, shape.LocPinX);
		Assert.Equal(0.5, shape.LocPinY);
		Assert.Equal(unchecked((int)0xFFFF0000), shape.ForegroundColor);
		Assert.Equal(new[] { "M0,0", "L2,0", "L2,1", "L0,1", "L0,0" }, Draw(shape));
	}

	[Fact]
	public void SavedStencilAndClonedMasterReadBackTheSameShapes()
	{
		var stencil = new Stencil<int, byte[]>(new Platform());
		stencil.LoadFrom(new BinaryReader(new MemoryStream(BoxStencil())));
		var saved = new MemoryStream();
		stencil.SaveTo(new BinaryWriter(saved));

		var again = new Stencil<int, byte[]>(new Platform());
		again.LoadFrom(new BinaryReader(new MemoryStream(saved.ToArray())));
		Shape<int, byte[]> shape = again.Masters.Single().Clone().Shapes.Single();

		Assert.Equal("Box", again.Masters[0].UniversalName);
		Assert.Equal(5, shape.Id);
		Assert.Equal(1.0, shape.Height);
		Assert.Equal(unchecked((int)0xFFFF0000), shape.ForegroundColor);
		Assert.Equal(new[] { "M0,0", "L2,0", "L2,1", "L0,1", "L0,0" }, Draw(shape));
	}
}
