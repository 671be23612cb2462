using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace IxvoTran.Diagramming.Wpf.Export
{
	/// <summary>
	/// Exports a diagram as an SVG image. Written from its caller (032's WPFtest): the diagram is
	/// laid out by a presenter, as the image and PDF exports draw it, and the drawings of the
	/// presenter's visuals are written as SVG paths, texts and images.
	/// </summary>
	public class SvgExporter
	{
		/// <summary>Exports the diagram to an SVG file.</summary>
		public void Export(Diagram diagram, string filePath)
		{
			using (FileStream stream = File.Create(filePath))
				Export(diagram, stream);
		}

		/// <summary>Exports the diagram to a stream, which stays open.</summary>
		public void Export(Diagram diagram, Stream stream)
		{
			Rect bounds = diagram.MeasureUnit.Convert(diagram.Bounds, GraphicsUnit.WpfPoint);
			DiagramPresenter presenter = VisualBrushPaginator.CreatePresenter(diagram, bounds);

			XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false), CloseOutput = false };
			using (writer = XmlWriter.Create(stream, settings))
			{
				writer.WriteStartElement("svg", SvgNamespace);
				writer.WriteAttributeString("version", "1.1");
				writer.WriteAttributeString("width", N(bounds.Width));
				writer.WriteAttributeString("height", N(bounds.Height));
				writer.WriteAttributeString("viewBox", "0 0 " + N(bounds.Width) + " " + N(bounds.Height));
				WriteVisual(presenter, presenter);
				writer.WriteEndElement();
			}
			presenter.Dispose();
		}

		private void WriteVisual(Visual visual, Visual root)
		{
			UIElement element = visual as UIElement;
			if (element != null && element.Visibility != Visibility.Visible)
				return;

			DrawingGroup drawing = VisualTreeHelper.GetDrawing(visual);
			if (drawing != null)
			{
				Transform transform = visual == root ? Transform.Identity : visual.TransformToAncestor(root) as Transform;
				writer.WriteStartElement("g", SvgNamespace);
				if (transform != null)
					writer.WriteAttributeString("transform", Matrix(transform.Value));
				WriteDrawing(drawing);
				writer.WriteEndElement();
			}

			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
			{
				Visual child = VisualTreeHelper.GetChild(visual, i) as Visual;
				if (child != null)
					WriteVisual(child, root);
			}
		}

		private void WriteDrawing(Drawing drawing)
		{
			DrawingGroup group = drawing as DrawingGroup;
			if (group != null)
			{
				writer.WriteStartElement("g", SvgNamespace);
				if (group.Transform != null)
					writer.WriteAttributeString("transform", Matrix(group.Transform.Value));
				if (group.Opacity < 1)
					writer.WriteAttributeString("opacity", N(group.Opacity));
				foreach (Drawing child in group.Children)
					WriteDrawing(child);
				writer.WriteEndElement();
				return;
			}

			GeometryDrawing geometryDrawing = drawing as GeometryDrawing;
			if (geometryDrawing != null && geometryDrawing.Geometry != null)
			{
				PathGeometry path = PathGeometry.CreateFromGeometry(geometryDrawing.Geometry);
				string data = path.ToString(CultureInfo.InvariantCulture);
				// WPF path data starts with its fill rule (F0 even-odd, F1 non-zero); SVG gives
				// that in an attribute.
				if (data.StartsWith("F"))
					data = data.Substring(2);
				if (data.Length == 0)
					return;
				writer.WriteStartElement("path", SvgNamespace);
				writer.WriteAttributeString("d", data);
				writer.WriteAttributeString("fill-rule", path.FillRule == FillRule.EvenOdd ? "evenodd" : "nonzero");
				WritePaint("fill", geometryDrawing.Brush);
				if (geometryDrawing.Pen != null)
				{
					WritePaint("stroke", geometryDrawing.Pen.Brush);
					writer.WriteAttributeString("stroke-width", N(geometryDrawing.Pen.Thickness));
				}
				writer.WriteEndElement();
				return;
			}

			GlyphRunDrawing glyphDrawing = drawing as GlyphRunDrawing;
			if (glyphDrawing != null && glyphDrawing.GlyphRun != null && glyphDrawing.GlyphRun.Characters != null)
			{
				GlyphRun run = glyphDrawing.GlyphRun;
				writer.WriteStartElement("text", SvgNamespace);
				writer.WriteAttributeString("x", N(run.BaselineOrigin.X));
				writer.WriteAttributeString("y", N(run.BaselineOrigin.Y));
				writer.WriteAttributeString("font-size", N(run.FontRenderingEmSize));
				if (run.GlyphTypeface != null && run.GlyphTypeface.FamilyNames.Count > 0)
					writer.WriteAttributeString("font-family", run.GlyphTypeface.FamilyNames.Values.First());
				WritePaint("fill", glyphDrawing.ForegroundBrush);
				writer.WriteAttributeString("xml", "space", null, "preserve");
				writer.WriteString(new string(run.Characters.ToArray()));
				writer.WriteEndElement();
				return;
			}

			ImageDrawing imageDrawing = drawing as ImageDrawing;
			BitmapSource bitmap = imageDrawing != null ? imageDrawing.ImageSource as BitmapSource : null;
			if (bitmap != null)
			{
				PngBitmapEncoder encoder = new PngBitmapEncoder();
				encoder.Frames.Add(BitmapFrame.Create(bitmap));
				using (MemoryStream png = new MemoryStream())
				{
					encoder.Save(png);
					writer.WriteStartElement("image", SvgNamespace);
					writer.WriteAttributeString("x", N(imageDrawing.Rect.X));
					writer.WriteAttributeString("y", N(imageDrawing.Rect.Y));
					writer.WriteAttributeString("width", N(imageDrawing.Rect.Width));
					writer.WriteAttributeString("height", N(imageDrawing.Rect.Height));
					writer.WriteAttributeString("xlink", "href", XLinkNamespace, "data:image/png;base64," + Convert.ToBase64String(png.ToArray()));
					writer.WriteEndElement();
				}
			}
		}

		/// <summary>
		/// Writes a paint attribute: the color of a solid brush, the first stop of a gradient,
		/// none for other brushes.
		/// </summary>
		private void WritePaint(string attribute, Brush brush)
		{
			Color? color = null;
			SolidColorBrush solid = brush as SolidColorBrush;
			if (solid != null)
				color = solid.Color;
			GradientBrush gradient = brush as GradientBrush;
			if (gradient != null && gradient.GradientStops.Count > 0)
				color = gradient.GradientStops[0].Color;
			if (color == null || color.Value.A == 0)
			{
				writer.WriteAttributeString(attribute, "none");
				return;
			}
			Color c = color.Value;
			writer.WriteAttributeString(attribute, string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B));
			double opacity = c.A / 255.0 * (brush != null ? brush.Opacity : 1);
			if (opacity < 1)
				writer.WriteAttributeString(attribute + "-opacity", N(opacity));
		}

		private static string Matrix(Matrix m)
		{
			return "matrix(" + N(m.M11) + " " + N(m.M12) + " " + N(m.M21) + " " + N(m.M22) + " " + N(m.OffsetX) + " " + N(m.OffsetY) + ")";
		}

		private static string N(double value)
		{
			return value.ToString("0.###", CultureInfo.InvariantCulture);
		}

		private const string SvgNamespace = "http://www.w3.org/2000/svg";
		private const string XLinkNamespace = "http://www.w3.org/1999/xlink";
		private XmlWriter writer;
	}
}
