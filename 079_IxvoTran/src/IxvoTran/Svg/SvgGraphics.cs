using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Text;
using IxvoTran.Drawing;

namespace IxvoTran.Svg
{
	/// <summary>
	/// Implements <see cref="IGraphics"/> by writing SVG: every drawing call becomes an SVG element
	/// (path, text or image) in the coordinates of the call, with the current transformation as
	/// its transform attribute and the current clip as a clip path. A GDI+ Graphics over a small
	/// bitmap keeps the state (transformation, clip, saved states) and measures text. Like
	/// PdfGraphics, it writes its document to the file given to the constructor when disposed.
	/// </summary>
	public class SvgGraphics : IGraphics, IDisposable
	{
		private readonly RectangleF bounds;
		private readonly string filePath;
		private readonly GraphicsUnit unit;
		private Bitmap measureBitmap;
		private Graphics measure;
		private readonly StringBuilder defs = new StringBuilder();
		private readonly StringBuilder body = new StringBuilder();
		private readonly Dictionary<string, string> clipIds = new Dictionary<string, string>();
		private readonly Stack<float> opacities = new Stack<float>();
		private float opacity = 1;
		private int lastId;

		/// <summary>
		/// Creates a graphics whose drawing is saved as an SVG document.
		/// </summary>
		/// <param name="bounds">The drawing area; it becomes the document's view box.</param>
		/// <param name="filePath">The file that <see cref="Dispose"/> writes.</param>
		/// <param name="unit">The unit of the coordinates and of the document's size.</param>
		public SvgGraphics(RectangleF bounds, string filePath, GraphicsUnit unit)
		{
			this.bounds = bounds;
			this.filePath = filePath;
			this.unit = unit;
			measureBitmap = new Bitmap(1, 1);
			measure = Graphics.FromImage(measureBitmap);
			measure.PageUnit = unit;
		}

		/// <summary>
		/// The SVG document drawn so far.
		/// </summary>
		private string ToSvg()
		{
			string suffix = UnitSuffix(unit);
			StringBuilder svg = new StringBuilder();
			svg.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
			svg.Append("<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" version=\"1.1\"");
			svg.Append(" width=\"").Append(N(bounds.Width)).Append(suffix).Append('"');
			svg.Append(" height=\"").Append(N(bounds.Height)).Append(suffix).Append('"');
			svg.Append(" viewBox=\"").Append(N(bounds.X)).Append(' ').Append(N(bounds.Y)).Append(' ')
				.Append(N(bounds.Width)).Append(' ').Append(N(bounds.Height)).Append("\">\n");
			if (defs.Length > 0)
				svg.Append("<defs>\n").Append(defs).Append("</defs>\n");
			svg.Append(body);
			svg.Append("</svg>\n");
			return svg.ToString();
		}

		/// <summary>
		/// Writes the SVG document to the file given to the constructor and releases the measuring
		/// surface.
		/// </summary>
		public void Dispose()
		{
			if (measure != null)
			{
				using (StreamWriter writer = new StreamWriter(filePath, false, new UTF8Encoding(false)))
					writer.Write(ToSvg());
				measure.Dispose();
				measureBitmap.Dispose();
				measure = null;
				measureBitmap = null;
			}
		}

		#region Writing elements

		private static string N(double value)
		{
			return value.ToString("0.###", CultureInfo.InvariantCulture);
		}

		private static string UnitSuffix(GraphicsUnit unit)
		{
			switch (unit)
			{
				case GraphicsUnit.Point: return "pt";
				case GraphicsUnit.Inch: return "in";
				case GraphicsUnit.Millimeter: return "mm";
				default: return "";
			}
		}

		private static string Escape(string text)
		{
			StringBuilder result = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				switch (c)
				{
					case '<': result.Append("&lt;"); break;
					case '>': result.Append("&gt;"); break;
					case '&': result.Append("&amp;"); break;
					case '"': result.Append("&quot;"); break;
					default:
						if (c >= ' ' || c == '\t')
							result.Append(c);
						break;
				}
			}
			return result.ToString();
		}

		private string NewId(string prefix)
		{
			return prefix + (++lastId).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The transform and clip-path attributes that place an element drawn now.
		/// </summary>
		private string Placement()
		{
			StringBuilder attributes = new StringBuilder();
			using (Matrix m = measure.Transform)
			{
				if (!m.IsIdentity)
				{
					float[] e = m.Elements;
					attributes.Append(" transform=\"matrix(").Append(N(e[0])).Append(' ').Append(N(e[1])).Append(' ')
						.Append(N(e[2])).Append(' ').Append(N(e[3])).Append(' ').Append(N(e[4])).Append(' ')
						.Append(N(e[5])).Append(")\"");
				}
			}

			using (Region clip = measure.Clip)
			{
				if (!clip.IsInfinite(measure))
				{
					RectangleF r = clip.GetBounds(measure);
					string key = N(r.X) + " " + N(r.Y) + " " + N(r.Width) + " " + N(r.Height);
					string id;
					if (!clipIds.TryGetValue(key, out id))
					{
						id = NewId("clip");
						clipIds.Add(key, id);
						defs.Append("<clipPath id=\"").Append(id).Append("\" clipPathUnits=\"userSpaceOnUse\"><rect x=\"")
							.Append(N(r.X)).Append("\" y=\"").Append(N(r.Y)).Append("\" width=\"").Append(N(r.Width))
							.Append("\" height=\"").Append(N(r.Height)).Append("\"/></clipPath>\n");
					}
					attributes.Append(" clip-path=\"url(#").Append(id).Append(")\"");
				}
			}

			if (opacity < 1)
				attributes.Append(" opacity=\"").Append(N(opacity)).Append('"');

			return attributes.ToString();
		}

		private static string PathData(GraphicsPath path)
		{
			StringBuilder d = new StringBuilder();
			if (path.PointCount == 0)
				return string.Empty;

			PointF[] points = path.PathPoints;
			byte[] types = path.PathTypes;
			for (int i = 0; i < points.Length; i++)
			{
				int type = types[i] & (int)PathPointType.PathTypeMask;
				if (type == (int)PathPointType.Start)
				{
					d.Append('M').Append(N(points[i].X)).Append(' ').Append(N(points[i].Y));
				}
				else if (type == (int)PathPointType.Bezier3 && i + 2 < points.Length)
				{
					d.Append('C').Append(N(points[i].X)).Append(' ').Append(N(points[i].Y)).Append(' ')
						.Append(N(points[i + 1].X)).Append(' ').Append(N(points[i + 1].Y)).Append(' ')
						.Append(N(points[i + 2].X)).Append(' ').Append(N(points[i + 2].Y));
					i += 2;
				}
				else
				{
					d.Append('L').Append(N(points[i].X)).Append(' ').Append(N(points[i].Y));
				}

				if ((types[i] & (int)PathPointType.CloseSubpath) != 0)
					d.Append('Z');
			}
			return d.ToString();
		}

		private static string ColorAttributes(string name, Color color)
		{
			string result = " " + name + "=\"#" + color.R.ToString("x2") + color.G.ToString("x2") + color.B.ToString("x2") + "\"";
			if (color.A < 255)
				result += " " + name + "-opacity=\"" + N(color.A / 255.0) + "\"";
			return result;
		}

		private string Paint(string name, System.Drawing.Brush brush)
		{
			SolidBrush solid = brush as SolidBrush;
			if (solid != null)
				return ColorAttributes(name, solid.Color);

			System.Drawing.Drawing2D.LinearGradientBrush linear = brush as System.Drawing.Drawing2D.LinearGradientBrush;
			if (linear != null)
			{
				RectangleF r = linear.Rectangle;
				PointF[] ends = { new PointF(r.Left, r.Top + r.Height / 2), new PointF(r.Right, r.Top + r.Height / 2) };
				using (Matrix m = linear.Transform)
					m.TransformPoints(ends);
				string id = NewId("gradient");
				defs.Append("<linearGradient id=\"").Append(id).Append("\" gradientUnits=\"userSpaceOnUse\" x1=\"")
					.Append(N(ends[0].X)).Append("\" y1=\"").Append(N(ends[0].Y)).Append("\" x2=\"").Append(N(ends[1].X))
					.Append("\" y2=\"").Append(N(ends[1].Y)).Append('"');
				if (linear.WrapMode != WrapMode.Clamp)
					defs.Append(" spreadMethod=\"").Append(linear.WrapMode == WrapMode.Tile ? "repeat" : "reflect").Append('"');
				defs.Append('>');
				ColorBlend blend = null;
				try
				{
					blend = linear.InterpolationColors;
				}
				catch (ArgumentException)
				{
				}
				if (blend != null && blend.Colors != null && blend.Colors.Length > 1)
				{
					for (int i = 0; i < blend.Colors.Length; i++)
						AppendStop(blend.Positions[i], blend.Colors[i]);
				}
				else
				{
					AppendStop(0, linear.LinearColors[0]);
					AppendStop(1, linear.LinearColors[1]);
				}
				defs.Append("</linearGradient>\n");
				return " " + name + "=\"url(#" + id + ")\"";
			}

			PathGradientBrush radial = brush as PathGradientBrush;
			if (radial != null)
			{
				RectangleF r = radial.Rectangle;
				PointF center = radial.CenterPoint;
				Color[] surround = radial.SurroundColors;
				string id = NewId("gradient");
				defs.Append("<radialGradient id=\"").Append(id).Append("\" gradientUnits=\"userSpaceOnUse\" cx=\"")
					.Append(N(r.X + r.Width / 2)).Append("\" cy=\"").Append(N(r.Y + r.Height / 2)).Append("\" r=\"")
					.Append(N(Math.Max(r.Width, r.Height) / 2)).Append("\" fx=\"").Append(N(center.X)).Append("\" fy=\"")
					.Append(N(center.Y)).Append("\">");
				ColorBlend blend = null;
				try
				{
					blend = radial.InterpolationColors;
				}
				catch (ArgumentException)
				{
				}
				if (blend != null && blend.Colors != null && blend.Colors.Length > 1)
				{
					// GDI+ positions run from the boundary (0) to the center (1); SVG offsets run
					// from the center outwards.
					for (int i = blend.Colors.Length - 1; i >= 0; i--)
						AppendStop(1 - blend.Positions[i], blend.Colors[i]);
				}
				else
				{
					AppendStop(0, radial.CenterColor);
					AppendStop(1, surround != null && surround.Length > 0 ? surround[0] : radial.CenterColor);
				}
				defs.Append("</radialGradient>\n");
				return " " + name + "=\"url(#" + id + ")\"";
			}

			HatchBrush hatch = brush as HatchBrush;
			if (hatch != null)
				return ColorAttributes(name, hatch.ForegroundColor);

			TextureBrush texture = brush as TextureBrush;
			if (texture != null && texture.Image != null)
			{
				string id = NewId("pattern");
				Image image = texture.Image;
				defs.Append("<pattern id=\"").Append(id).Append("\" patternUnits=\"userSpaceOnUse\" width=\"")
					.Append(N(image.Width)).Append("\" height=\"").Append(N(image.Height)).Append("\"><image width=\"")
					.Append(N(image.Width)).Append("\" height=\"").Append(N(image.Height)).Append("\" xlink:href=\"")
					.Append(ImageData(image)).Append("\"/></pattern>\n");
				return " " + name + "=\"url(#" + id + ")\"";
			}

			return ColorAttributes(name, Color.Gray);
		}

		private void AppendStop(float offset, Color color)
		{
			defs.Append("<stop offset=\"").Append(N(offset)).Append("\" stop-color=\"#").Append(color.R.ToString("x2"))
				.Append(color.G.ToString("x2")).Append(color.B.ToString("x2")).Append('"');
			if (color.A < 255)
				defs.Append(" stop-opacity=\"").Append(N(color.A / 255.0)).Append('"');
			defs.Append("/>");
		}

		private string Stroke(System.Drawing.Pen pen)
		{
			StringBuilder result = new StringBuilder();
			if (pen.PenType == PenType.SolidColor)
				result.Append(ColorAttributes("stroke", pen.Color));
			else
				result.Append(Paint("stroke", pen.Brush));

			float width = pen.Width;
			if (width <= 0)
				result.Append(" stroke-width=\"1\" vector-effect=\"non-scaling-stroke\"");
			else
				result.Append(" stroke-width=\"").Append(N(width)).Append('"');

			float[] dashes = null;
			switch (pen.DashStyle)
			{
				case DashStyle.Dash: dashes = new float[] { 3, 1 }; break;
				case DashStyle.Dot: dashes = new float[] { 1, 1 }; break;
				case DashStyle.DashDot: dashes = new float[] { 3, 1, 1, 1 }; break;
				case DashStyle.DashDotDot: dashes = new float[] { 3, 1, 1, 1, 1, 1 }; break;
				case DashStyle.Custom: dashes = pen.DashPattern; break;
			}
			if (dashes != null)
			{
				result.Append(" stroke-dasharray=\"");
				for (int i = 0; i < dashes.Length; i++)
					result.Append(i > 0 ? " " : "").Append(N(dashes[i] * Math.Max(width, 1)));
				result.Append('"');
			}

			switch (pen.LineJoin)
			{
				case LineJoin.Round: result.Append(" stroke-linejoin=\"round\""); break;
				case LineJoin.Bevel: result.Append(" stroke-linejoin=\"bevel\""); break;
			}
			switch (pen.StartCap)
			{
				case LineCap.Round: result.Append(" stroke-linecap=\"round\""); break;
				case LineCap.Square: result.Append(" stroke-linecap=\"square\""); break;
			}
			return result.ToString();
		}

		private void WritePath(GraphicsPath path, System.Drawing.Pen pen, System.Drawing.Brush brush)
		{
			string d = PathData(path);
			if (d.Length == 0)
				return;

			body.Append("<path d=\"").Append(d).Append('"');
			if (brush != null)
			{
				body.Append(Paint("fill", brush));
				if (path.FillMode == FillMode.Alternate)
					body.Append(" fill-rule=\"evenodd\"");
			}
			else
			{
				body.Append(" fill=\"none\"");
			}
			if (pen != null)
				body.Append(Stroke(pen));
			body.Append(Placement()).Append("/>\n");
		}

		private void Draw(System.Drawing.Pen pen, Action<GraphicsPath> build)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				build(path);
				WritePath(path, pen, null);
			}
		}

		private void Fill(System.Drawing.Brush brush, FillMode mode, Action<GraphicsPath> build)
		{
			using (GraphicsPath path = new GraphicsPath(mode))
			{
				build(path);
				WritePath(path, null, brush);
			}
		}

		private static PointF[] ToPointF(Point[] points)
		{
			return Array.ConvertAll(points, p => (PointF)p);
		}

		private static string ImageData(Image image)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				image.Save(stream, ImageFormat.Png);
				return "data:image/png;base64," + System.Convert.ToBase64String(stream.ToArray());
			}
		}

		private void WriteImage(Image image, RectangleF dest)
		{
			body.Append("<image x=\"").Append(N(dest.X)).Append("\" y=\"").Append(N(dest.Y)).Append("\" width=\"")
				.Append(N(dest.Width)).Append("\" height=\"").Append(N(dest.Height))
				.Append("\" preserveAspectRatio=\"none\" xlink:href=\"").Append(ImageData(image)).Append('"')
				.Append(Placement()).Append("/>\n");
		}

		/// <summary>
		/// Draws the part of an image through GDI+ (so that the image attributes apply) into a
		/// bitmap of its own, and writes that bitmap.
		/// </summary>
		private void WriteImagePart(Image image, RectangleF dest, RectangleF src, GraphicsUnit srcUnit, ImageAttributes attributes)
		{
			int width = Math.Max(1, (int)Math.Ceiling(src.Width));
			int height = Math.Max(1, (int)Math.Ceiling(src.Height));
			using (Bitmap part = new Bitmap(width, height))
			{
				using (Graphics g = Graphics.FromImage(part))
				{
					g.DrawImage(image, new Rectangle(0, 0, width, height), src.X, src.Y, src.Width, src.Height, srcUnit, attributes);
				}
				WriteImage(part, dest);
			}
		}

		private void WriteImage(Image image, PointF[] destPoints, RectangleF src, GraphicsUnit srcUnit, ImageAttributes attributes)
		{
			// destPoints give the upper-left, upper-right and lower-left corners: the image is
			// drawn in a unit square mapped on that parallelogram.
			PointF p0 = destPoints[0], p1 = destPoints[1], p2 = destPoints[2];
			GraphicsState state = measure.Save();
			using (Matrix m = new Matrix(p1.X - p0.X, p1.Y - p0.Y, p2.X - p0.X, p2.Y - p0.Y, p0.X, p0.Y))
				measure.MultiplyTransform(m);
			WriteImagePart(image, new RectangleF(0, 0, 1, 1), src, srcUnit, attributes);
			measure.Restore(state);
		}

		/// <summary>
		/// The font size in the units of the coordinates.
		/// </summary>
		private float FontSize(Font font)
		{
			float points = font.SizeInPoints;
			float size;
			switch (measure.PageUnit)
			{
				case GraphicsUnit.Point: size = points; break;
				case GraphicsUnit.Inch: size = points / 72; break;
				case GraphicsUnit.Millimeter: size = points * 25.4f / 72; break;
				case GraphicsUnit.Document: size = points * 300 / 72; break;
				default: size = points * measure.DpiY / 72; break;
			}
			return size / measure.PageScale;
		}

		private List<string> Lines(string text, Font font, float width, StringFormat format)
		{
			List<string> lines = new List<string>();
			bool wrap = width > 0 && (format == null || (format.FormatFlags & StringFormatFlags.NoWrap) == 0);
			foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
			{
				if (!wrap || measure.MeasureString(paragraph, font).Width <= width)
				{
					lines.Add(paragraph);
					continue;
				}

				string line = string.Empty;
				foreach (string word in paragraph.Split(' '))
				{
					string candidate = line.Length == 0 ? word : line + " " + word;
					if (line.Length > 0 && measure.MeasureString(candidate, font).Width > width)
					{
						lines.Add(line);
						line = word;
					}
					else
					{
						line = candidate;
					}
				}
				lines.Add(line);
			}
			return lines;
		}

		private void WriteText(string text, Font font, System.Drawing.Brush brush, RectangleF layout, StringFormat format)
		{
			if (string.IsNullOrEmpty(text))
				return;

			List<string> lines = Lines(text, font, layout.Width, format);
			float lineHeight = font.GetHeight(measure);
			float emSize = FontSize(font);
			FontFamily family = font.FontFamily;
			float ascent = emSize * family.GetCellAscent(font.Style) / family.GetEmHeight(font.Style);

			StringAlignment alignment = format != null ? format.Alignment : StringAlignment.Near;
			StringAlignment lineAlignment = format != null ? format.LineAlignment : StringAlignment.Near;
			if (format != null && (format.FormatFlags & StringFormatFlags.DirectionRightToLeft) != 0)
				alignment = alignment == StringAlignment.Near ? StringAlignment.Far :
					alignment == StringAlignment.Far ? StringAlignment.Near : alignment;

			float top = layout.Y;
			float totalHeight = lines.Count * lineHeight;
			if (layout.Height > 0)
			{
				if (lineAlignment == StringAlignment.Center)
					top = layout.Y + (layout.Height - totalHeight) / 2;
				else if (lineAlignment == StringAlignment.Far)
					top = layout.Bottom - totalHeight;
			}
			else if (lineAlignment == StringAlignment.Center)
			{
				top = layout.Y - totalHeight / 2;
			}
			else if (lineAlignment == StringAlignment.Far)
			{
				top = layout.Y - totalHeight;
			}

			string anchor = "start";
			float x = layout.X;
			if (alignment == StringAlignment.Center)
			{
				anchor = "middle";
				x = layout.Width > 0 ? layout.X + layout.Width / 2 : layout.X;
			}
			else if (alignment == StringAlignment.Far)
			{
				anchor = "end";
				x = layout.Width > 0 ? layout.Right : layout.X;
			}

			body.Append("<text font-family=\"").Append(Escape(font.Name)).Append("\" font-size=\"").Append(N(emSize)).Append('"');
			if (font.Bold)
				body.Append(" font-weight=\"bold\"");
			if (font.Italic)
				body.Append(" font-style=\"italic\"");
			if (font.Underline || font.Strikeout)
				body.Append(" text-decoration=\"").Append(font.Underline ? "underline" : "line-through").Append('"');
			if (anchor != "start")
				body.Append(" text-anchor=\"").Append(anchor).Append('"');
			body.Append(Paint("fill", brush)).Append(" xml:space=\"preserve\"").Append(Placement()).Append('>');
			for (int i = 0; i < lines.Count; i++)
			{
				body.Append("<tspan x=\"").Append(N(x)).Append("\" y=\"").Append(N(top + i * lineHeight + ascent)).Append("\">")
					.Append(Escape(lines[i])).Append("</tspan>");
			}
			body.Append("</text>\n");
		}

		#endregion

		#region State

		public CompositingMode CompositingMode
		{
			get { return measure.CompositingMode; }
			set { measure.CompositingMode = value; }
		}

		public CompositingQuality CompositingQuality
		{
			get { return measure.CompositingQuality; }
			set { measure.CompositingQuality = value; }
		}

		public float DpiX
		{
			get { return measure.DpiX; }
		}

		public float DpiY
		{
			get { return measure.DpiY; }
		}

		public float PageScale
		{
			get { return measure.PageScale; }
			set { measure.PageScale = value; }
		}

		public Point RenderingOrigin
		{
			get { return measure.RenderingOrigin; }
			set { measure.RenderingOrigin = value; }
		}

		public GraphicsUnit PageUnit
		{
			get { return measure.PageUnit; }
			set { measure.PageUnit = value; }
		}

		public PixelOffsetMode PixelOffsetMode
		{
			get { return measure.PixelOffsetMode; }
			set { measure.PixelOffsetMode = value; }
		}

		public InterpolationMode InterpolationMode
		{
			get { return measure.InterpolationMode; }
			set { measure.InterpolationMode = value; }
		}

		public RectangleF VisibleClipBounds
		{
			get
			{
				using (Region clip = measure.Clip)
				{
					if (!clip.IsInfinite(measure))
						return clip.GetBounds(measure);
				}
				PointF[] corners = { bounds.Location, new PointF(bounds.Right, bounds.Bottom) };
				using (Matrix m = measure.Transform)
				{
					m.Invert();
					m.TransformPoints(corners);
				}
				return RectangleF.FromLTRB(
					Math.Min(corners[0].X, corners[1].X), Math.Min(corners[0].Y, corners[1].Y),
					Math.Max(corners[0].X, corners[1].X), Math.Max(corners[0].Y, corners[1].Y));
			}
		}

		public Region Clip
		{
			get { return measure.Clip; }
			set { measure.Clip = value; }
		}

		public RectangleF ClipBounds
		{
			get { return measure.ClipBounds; }
		}

		public bool IsClipEmpty
		{
			get { return measure.IsClipEmpty; }
		}

		public bool IsVisibleClipEmpty
		{
			get { return VisibleClipBounds.IsEmpty; }
		}

		public SmoothingMode SmoothingMode
		{
			get { return measure.SmoothingMode; }
			set { measure.SmoothingMode = value; }
		}

		public int TextContrast
		{
			get { return measure.TextContrast; }
			set { measure.TextContrast = value; }
		}

		public TextRenderingHint TextRenderingHint
		{
			get { return measure.TextRenderingHint; }
			set { measure.TextRenderingHint = value; }
		}

		public Matrix Transform
		{
			get { return measure.Transform; }
			set { measure.Transform = value; }
		}

		public void AddMetafileComment(byte[] data)
		{
		}

		public GraphicsContainer BeginContainer()
		{
			return measure.BeginContainer();
		}

		public GraphicsContainer BeginContainer(Rectangle dstrect, Rectangle srcrect, GraphicsUnit unit)
		{
			return measure.BeginContainer(dstrect, srcrect, unit);
		}

		public GraphicsContainer BeginContainer(RectangleF dstrect, RectangleF srcrect, GraphicsUnit unit)
		{
			return measure.BeginContainer(dstrect, srcrect, unit);
		}

		public void EndContainer(GraphicsContainer container)
		{
			measure.EndContainer(container);
		}

		public void BeginHyperLink(string url, string toolTip)
		{
			body.Append("<a xlink:href=\"").Append(Escape(url ?? string.Empty)).Append('"');
			if (!string.IsNullOrEmpty(toolTip))
				body.Append(" xlink:title=\"").Append(Escape(toolTip)).Append('"');
			body.Append(">\n");
		}

		public void EndHyperLink()
		{
			body.Append("</a>\n");
		}

		public void Clear(Color color)
		{
			body.Append("<rect x=\"").Append(N(bounds.X)).Append("\" y=\"").Append(N(bounds.Y)).Append("\" width=\"")
				.Append(N(bounds.Width)).Append("\" height=\"").Append(N(bounds.Height)).Append('"')
				.Append(ColorAttributes("fill", color)).Append("/>\n");
		}

		public GraphicsState Save()
		{
			return measure.Save();
		}

		public void Restore(GraphicsState state)
		{
			measure.Restore(state);
		}

		public void PushOpacity(float opacity)
		{
			opacities.Push(this.opacity);
			this.opacity *= opacity;
		}

		public void PopOpacity()
		{
			if (opacities.Count > 0)
				opacity = opacities.Pop();
		}

		public bool SupportsPenWidth0()
		{
			return true;
		}

		public bool TransformsPenWidth()
		{
			return true;
		}

		public void Flush(FlushIntention intention)
		{
		}

		public void Flush()
		{
		}

		public IntPtr GetHdc()
		{
			return measure.GetHdc();
		}

		public void ReleaseHdc(IntPtr hdc)
		{
			measure.ReleaseHdc(hdc);
		}

		public void ReleaseHdcInternal(IntPtr hdc)
		{
			measure.ReleaseHdcInternal(hdc);
		}

		#endregion

		#region Lines and outlines

		public void DrawArc(System.Drawing.Pen pen, Rectangle rect, float startAngle, float sweepAngle)
		{
			DrawArc(pen, (RectangleF)rect, startAngle, sweepAngle);
		}

		public void DrawArc(System.Drawing.Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
		{
			DrawArc(pen, new RectangleF(x, y, width, height), startAngle, sweepAngle);
		}

		public void DrawArc(System.Drawing.Pen pen, RectangleF rect, float startAngle, float sweepAngle)
		{
			Draw(pen, path => path.AddArc(rect, startAngle, sweepAngle));
		}

		public void DrawArc(System.Drawing.Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			DrawArc(pen, new RectangleF(x, y, width, height), startAngle, sweepAngle);
		}

		public void DrawBezier(System.Drawing.Pen pen, Point pt1, Point pt2, Point pt3, Point pt4)
		{
			DrawBezier(pen, (PointF)pt1, pt2, pt3, pt4);
		}

		public void DrawBezier(System.Drawing.Pen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4)
		{
			Draw(pen, path => path.AddBezier(pt1, pt2, pt3, pt4));
		}

		public void DrawBezier(System.Drawing.Pen pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
			DrawBezier(pen, new PointF(x1, y1), new PointF(x2, y2), new PointF(x3, y3), new PointF(x4, y4));
		}

		public void DrawBeziers(System.Drawing.Pen pen, Point[] points)
		{
			DrawBeziers(pen, ToPointF(points));
		}

		public void DrawBeziers(System.Drawing.Pen pen, PointF[] points)
		{
			Draw(pen, path => path.AddBeziers(points));
		}

		public void DrawClosedCurve(System.Drawing.Pen pen, Point[] points, float tension, FillMode fillmode)
		{
			DrawClosedCurve(pen, ToPointF(points), tension, fillmode);
		}

		public void DrawClosedCurve(System.Drawing.Pen pen, Point[] points)
		{
			DrawClosedCurve(pen, ToPointF(points));
		}

		public void DrawClosedCurve(System.Drawing.Pen pen, PointF[] points, float tension, FillMode fillmode)
		{
			Draw(pen, path => path.AddClosedCurve(points, tension));
		}

		public void DrawClosedCurve(System.Drawing.Pen pen, PointF[] points)
		{
			Draw(pen, path => path.AddClosedCurve(points));
		}

		public void DrawCurve(System.Drawing.Pen pen, Point[] points, int offset, int numberOfSegments, float tension)
		{
			DrawCurve(pen, ToPointF(points), offset, numberOfSegments, tension);
		}

		public void DrawCurve(System.Drawing.Pen pen, Point[] points, float tension)
		{
			DrawCurve(pen, ToPointF(points), tension);
		}

		public void DrawCurve(System.Drawing.Pen pen, Point[] points)
		{
			DrawCurve(pen, ToPointF(points));
		}

		public void DrawCurve(System.Drawing.Pen pen, PointF[] points, int offset, int numberOfSegments, float tension)
		{
			Draw(pen, path => path.AddCurve(points, offset, numberOfSegments, tension));
		}

		public void DrawCurve(System.Drawing.Pen pen, PointF[] points, int offset, int numberOfSegments)
		{
			DrawCurve(pen, points, offset, numberOfSegments, 0.5f);
		}

		public void DrawCurve(System.Drawing.Pen pen, PointF[] points, float tension)
		{
			Draw(pen, path => path.AddCurve(points, tension));
		}

		public void DrawCurve(System.Drawing.Pen pen, PointF[] points)
		{
			Draw(pen, path => path.AddCurve(points));
		}

		public void DrawEllipse(System.Drawing.Pen pen, int x, int y, int width, int height)
		{
			DrawEllipse(pen, new RectangleF(x, y, width, height));
		}

		public void DrawEllipse(System.Drawing.Pen pen, Rectangle rect)
		{
			DrawEllipse(pen, (RectangleF)rect);
		}

		public void DrawEllipse(System.Drawing.Pen pen, float x, float y, float width, float height)
		{
			DrawEllipse(pen, new RectangleF(x, y, width, height));
		}

		public void DrawEllipse(System.Drawing.Pen pen, RectangleF rect)
		{
			Draw(pen, path => path.AddEllipse(rect));
		}

		public void DrawLine(System.Drawing.Pen pen, Point pt1, Point pt2)
		{
			DrawLine(pen, (PointF)pt1, pt2);
		}

		public void DrawLine(System.Drawing.Pen pen, int x1, int y1, int x2, int y2)
		{
			DrawLine(pen, new PointF(x1, y1), new PointF(x2, y2));
		}

		public void DrawLine(System.Drawing.Pen pen, PointF pt1, PointF pt2)
		{
			Draw(pen, path => path.AddLine(pt1, pt2));
		}

		public void DrawLine(System.Drawing.Pen pen, float x1, float y1, float x2, float y2)
		{
			DrawLine(pen, new PointF(x1, y1), new PointF(x2, y2));
		}

		public void DrawLines(System.Drawing.Pen pen, Point[] points)
		{
			DrawLines(pen, ToPointF(points));
		}

		public void DrawLines(System.Drawing.Pen pen, PointF[] points)
		{
			Draw(pen, path => path.AddLines(points));
		}

		public void DrawPath(System.Drawing.Pen pen, GraphicsPath path)
		{
			WritePath(path, pen, null);
		}

		public void DrawPie(System.Drawing.Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
		{
			DrawPie(pen, new RectangleF(x, y, width, height), startAngle, sweepAngle);
		}

		public void DrawPie(System.Drawing.Pen pen, Rectangle rect, float startAngle, float sweepAngle)
		{
			DrawPie(pen, (RectangleF)rect, startAngle, sweepAngle);
		}

		public void DrawPie(System.Drawing.Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			DrawPie(pen, new RectangleF(x, y, width, height), startAngle, sweepAngle);
		}

		public void DrawPie(System.Drawing.Pen pen, RectangleF rect, float startAngle, float sweepAngle)
		{
			Draw(pen, path => path.AddPie(rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle));
		}

		public void DrawPolygon(System.Drawing.Pen pen, Point[] points)
		{
			DrawPolygon(pen, ToPointF(points));
		}

		public void DrawPolygon(System.Drawing.Pen pen, PointF[] points)
		{
			Draw(pen, path => path.AddPolygon(points));
		}

		public void DrawRectangle(System.Drawing.Pen pen, int x, int y, int width, int height)
		{
			DrawRectangle(pen, new RectangleF(x, y, width, height));
		}

		public void DrawRectangle(System.Drawing.Pen pen, float x, float y, float width, float height)
		{
			DrawRectangle(pen, new RectangleF(x, y, width, height));
		}

		public void DrawRectangle(System.Drawing.Pen pen, Rectangle rect)
		{
			DrawRectangle(pen, (RectangleF)rect);
		}

		public void DrawRectangle(System.Drawing.Pen pen, RectangleF rect)
		{
			Draw(pen, path => path.AddRectangle(rect));
		}

		public void DrawRectangles(System.Drawing.Pen pen, Rectangle[] rects)
		{
			foreach (Rectangle rect in rects)
				DrawRectangle(pen, rect);
		}

		public void DrawRectangles(System.Drawing.Pen pen, RectangleF[] rects)
		{
			foreach (RectangleF rect in rects)
				DrawRectangle(pen, rect);
		}

		#endregion

		#region Images and icons

		public void DrawIcon(Icon icon, Rectangle targetRect)
		{
			using (Bitmap bitmap = icon.ToBitmap())
				WriteImage(bitmap, targetRect);
		}

		public void DrawIcon(Icon icon, int x, int y)
		{
			DrawIcon(icon, new Rectangle(x, y, icon.Width, icon.Height));
		}

		public void DrawIconUnstretched(Icon icon, Rectangle targetRect)
		{
			DrawIcon(icon, new Rectangle(targetRect.X, targetRect.Y, icon.Width, icon.Height));
		}

		public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
		{
			WriteImagePart(image, destRect, new RectangleF(srcX, srcY, srcWidth, srcHeight), srcUnit, imageAttrs);
		}

		public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit)
		{
			WriteImagePart(image, destRect, new RectangleF(srcX, srcY, srcWidth, srcHeight), srcUnit, null);
		}

		public void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
		{
			WriteImagePart(image, destRect, new RectangleF(srcX, srcY, srcWidth, srcHeight), srcUnit, imageAttrs);
		}

		public void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit)
		{
			WriteImagePart(image, destRect, new RectangleF(srcX, srcY, srcWidth, srcHeight), srcUnit, null);
		}

		public void DrawImage(Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
		{
			WriteImage(image, ToPointF(destPoints), srcRect, srcUnit, imageAttrs);
		}

		public void DrawImage(Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit)
		{
			WriteImage(image, ToPointF(destPoints), srcRect, srcUnit, null);
		}

		public void DrawImage(Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
		{
			WriteImage(image, destPoints, srcRect, srcUnit, imageAttrs);
		}

		public void DrawImage(Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit)
		{
			WriteImage(image, destPoints, srcRect, srcUnit, null);
		}

		public void DrawImage(Image image, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit)
		{
			WriteImagePart(image, destRect, srcRect, srcUnit, null);
		}

		public void DrawImage(Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit)
		{
			WriteImagePart(image, destRect, srcRect, srcUnit, null);
		}

		public void DrawImage(Image image, int x, int y, Rectangle srcRect, GraphicsUnit srcUnit)
		{
			WriteImagePart(image, new RectangleF(x, y, srcRect.Width, srcRect.Height), srcRect, srcUnit, null);
		}

		public void DrawImage(Image image, float x, float y, RectangleF srcRect, GraphicsUnit srcUnit)
		{
			WriteImagePart(image, new RectangleF(x, y, srcRect.Width, srcRect.Height), srcRect, srcUnit, null);
		}

		public void DrawImage(Image image, Point[] destPoints)
		{
			DrawImage(image, ToPointF(destPoints));
		}

		public void DrawImage(Image image, PointF[] destPoints)
		{
			WriteImage(image, destPoints, new RectangleF(0, 0, image.Width, image.Height), GraphicsUnit.Pixel, null);
		}

		public void DrawImage(Image image, int x, int y, int width, int height)
		{
			WriteImage(image, new RectangleF(x, y, width, height));
		}

		public void DrawImage(Image image, Rectangle rect)
		{
			WriteImage(image, rect);
		}

		public void DrawImage(Image image, int x, int y)
		{
			WriteImage(image, new RectangleF(x, y, image.Width, image.Height));
		}

		public void DrawImage(Image image, Point p)
		{
			WriteImage(image, new RectangleF(p.X, p.Y, image.Width, image.Height));
		}

		public void DrawImage(Image image, float x, float y, float width, float height)
		{
			WriteImage(image, new RectangleF(x, y, width, height));
		}

		public void DrawImage(Image image, RectangleF rect)
		{
			WriteImage(image, rect);
		}

		public void DrawImage(Image image, float x, float y)
		{
			WriteImage(image, new RectangleF(x, y, image.Width, image.Height));
		}

		public void DrawImage(Image image, PointF p)
		{
			WriteImage(image, new RectangleF(p.X, p.Y, image.Width, image.Height));
		}

		public void DrawImageUnscaled(Image image, int x, int y, int width, int height)
		{
			DrawImage(image, x, y);
		}

		public void DrawImageUnscaled(Image image, Rectangle rect)
		{
			DrawImage(image, rect.X, rect.Y);
		}

		public void DrawImageUnscaled(Image image, int x, int y)
		{
			DrawImage(image, x, y);
		}

		public void DrawImageUnscaled(Image image, Point point)
		{
			DrawImage(image, point.X, point.Y);
		}

		#endregion

		#region Text

		public void DrawString(string value, Font font, System.Drawing.Brush brush, RectangleF layoutRectangle, StringFormat format)
		{
			WriteText(value, font, brush, layoutRectangle, format);
		}

		public void DrawString(string s, Font font, System.Drawing.Brush brush, RectangleF layoutRectangle)
		{
			WriteText(s, font, brush, layoutRectangle, null);
		}

		public void DrawString(string s, Font font, System.Drawing.Brush brush, PointF point, StringFormat format)
		{
			WriteText(s, font, brush, new RectangleF(point, SizeF.Empty), format);
		}

		public void DrawString(string s, Font font, System.Drawing.Brush brush, float x, float y, StringFormat format)
		{
			WriteText(s, font, brush, new RectangleF(x, y, 0, 0), format);
		}

		public void DrawString(string s, Font font, System.Drawing.Brush brush, PointF point)
		{
			WriteText(s, font, brush, new RectangleF(point, SizeF.Empty), null);
		}

		public void DrawString(string s, Font font, System.Drawing.Brush brush, float x, float y)
		{
			WriteText(s, font, brush, new RectangleF(x, y, 0, 0), null);
		}

		public float GetFontHeight(Font font)
		{
			return font.GetHeight(measure);
		}

		public RectangleF[] MeasureCharacterRanges(string text, Font fnt, RectangleF lRect, StringFormat sf)
		{
			Region[] regions = measure.MeasureCharacterRanges(text, fnt, lRect, sf);
			RectangleF[] result = new RectangleF[regions.Length];
			for (int i = 0; i < regions.Length; i++)
			{
				result[i] = regions[i].GetBounds(measure);
				regions[i].Dispose();
			}
			return result;
		}

		public SizeF MeasureString(string text, Font font, int width, StringFormat format)
		{
			return measure.MeasureString(text, font, width, format);
		}

		public SizeF MeasureString(string text, Font font, int width)
		{
			return measure.MeasureString(text, font, width);
		}

		public SizeF MeasureString(string text, Font font)
		{
			return measure.MeasureString(text, font);
		}

		public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat stringFormat)
		{
			return measure.MeasureString(text, font, layoutArea, stringFormat);
		}

		public SizeF MeasureString(string text, Font font, SizeF layoutArea)
		{
			return measure.MeasureString(text, font, layoutArea);
		}

		public SizeF MeasureString(string text, Font font, PointF origin, StringFormat stringFormat)
		{
			return measure.MeasureString(text, font, origin, stringFormat);
		}

		public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat stringFormat, out int charactersFitted, out int linesFilled)
		{
			return measure.MeasureString(text, font, layoutArea, stringFormat, out charactersFitted, out linesFilled);
		}

		#endregion

		#region Fills

		public void FillClosedCurve(System.Drawing.Brush brush, Point[] points, FillMode mode, float tension)
		{
			FillClosedCurve(brush, ToPointF(points), mode, tension);
		}

		public void FillClosedCurve(System.Drawing.Brush brush, Point[] points, FillMode mode)
		{
			FillClosedCurve(brush, ToPointF(points), mode);
		}

		public void FillClosedCurve(System.Drawing.Brush brush, Point[] points)
		{
			FillClosedCurve(brush, ToPointF(points));
		}

		public void FillClosedCurve(System.Drawing.Brush brush, PointF[] points, FillMode mode, float tension)
		{
			Fill(brush, mode, path => path.AddClosedCurve(points, tension));
		}

		public void FillClosedCurve(System.Drawing.Brush brush, PointF[] points, FillMode mode)
		{
			Fill(brush, mode, path => path.AddClosedCurve(points));
		}

		public void FillClosedCurve(System.Drawing.Brush brush, PointF[] points)
		{
			Fill(brush, FillMode.Alternate, path => path.AddClosedCurve(points));
		}

		public void FillEllipse(System.Drawing.Brush brush, int x, int y, int width, int height)
		{
			FillEllipse(brush, new RectangleF(x, y, width, height));
		}

		public void FillEllipse(System.Drawing.Brush brush, Rectangle rect)
		{
			FillEllipse(brush, (RectangleF)rect);
		}

		public void FillEllipse(System.Drawing.Brush brush, float x, float y, float width, float height)
		{
			FillEllipse(brush, new RectangleF(x, y, width, height));
		}

		public void FillEllipse(System.Drawing.Brush brush, RectangleF rect)
		{
			Fill(brush, FillMode.Alternate, path => path.AddEllipse(rect));
		}

		public void FillPath(System.Drawing.Brush brush, GraphicsPath path)
		{
			WritePath(path, null, brush);
		}

		public void FillPie(System.Drawing.Brush brush, int x, int y, int width, int height, int startAngle, int sweepAngle)
		{
			FillPie(brush, (float)x, y, width, height, startAngle, sweepAngle);
		}

		public void FillPie(System.Drawing.Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			Fill(brush, FillMode.Alternate, path => path.AddPie(x, y, width, height, startAngle, sweepAngle));
		}

		public void FillPie(System.Drawing.Brush brush, Rectangle rect, float startAngle, float sweepAngle)
		{
			FillPie(brush, (float)rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
		}

		public void FillPolygon(System.Drawing.Brush brush, Point[] points, FillMode mode)
		{
			FillPolygon(brush, ToPointF(points), mode);
		}

		public void FillPolygon(System.Drawing.Brush brush, Point[] points)
		{
			FillPolygon(brush, ToPointF(points));
		}

		public void FillPolygon(System.Drawing.Brush brush, PointF[] points, FillMode mode)
		{
			Fill(brush, mode, path => path.AddPolygon(points));
		}

		public void FillPolygon(System.Drawing.Brush brush, PointF[] points)
		{
			Fill(brush, FillMode.Alternate, path => path.AddPolygon(points));
		}

		public void FillRectangle(System.Drawing.Brush brush, int x, int y, int width, int height)
		{
			FillRectangle(brush, new RectangleF(x, y, width, height));
		}

		public void FillRectangle(System.Drawing.Brush brush, Rectangle rect)
		{
			FillRectangle(brush, (RectangleF)rect);
		}

		public void FillRectangle(System.Drawing.Brush brush, float x, float y, float width, float height)
		{
			FillRectangle(brush, new RectangleF(x, y, width, height));
		}

		public void FillRectangle(System.Drawing.Brush brush, RectangleF rect)
		{
			Fill(brush, FillMode.Alternate, path => path.AddRectangle(rect));
		}

		public void FillRectangles(System.Drawing.Brush brush, Rectangle[] rects)
		{
			foreach (Rectangle rect in rects)
				FillRectangle(brush, rect);
		}

		public void FillRectangles(System.Drawing.Brush brush, RectangleF[] rects)
		{
			foreach (RectangleF rect in rects)
				FillRectangle(brush, rect);
		}

		public void FillRegion(System.Drawing.Brush brush, Region region)
		{
			using (Matrix identity = new Matrix())
			{
				RectangleF[] scans = region.GetRegionScans(identity);
				Fill(brush, FillMode.Winding, path => path.AddRectangles(scans));
			}
		}

		#endregion

		#region Clipping, visibility and transformations

		public Color GetNearestColor(Color color)
		{
			return color;
		}

		public bool IsVisible(RectangleF rect)
		{
			return measure.IsVisible(rect);
		}

		public bool IsVisible(float x, float y, float width, float height)
		{
			return measure.IsVisible(x, y, width, height);
		}

		public bool IsVisible(Rectangle rect)
		{
			return measure.IsVisible(rect);
		}

		public bool IsVisible(int x, int y, int width, int height)
		{
			return measure.IsVisible(x, y, width, height);
		}

		public bool IsVisible(PointF pt)
		{
			return measure.IsVisible(pt);
		}

		public bool IsVisible(float x, float y)
		{
			return measure.IsVisible(x, y);
		}

		public bool IsVisible(Point pt)
		{
			return measure.IsVisible(pt);
		}

		public bool IsVisible(int x, int y)
		{
			return measure.IsVisible(x, y);
		}

		public void IntersectClip(Region region)
		{
			measure.IntersectClip(region);
		}

		public void IntersectClip(RectangleF rect)
		{
			measure.IntersectClip(rect);
		}

		public void IntersectClip(Rectangle rect)
		{
			measure.IntersectClip(rect);
		}

		public void ExcludeClip(Region region)
		{
			measure.ExcludeClip(region);
		}

		public void ExcludeClip(Rectangle rect)
		{
			measure.ExcludeClip(rect);
		}

		public void SetClip(Region region, CombineMode combineMode)
		{
			measure.SetClip(region, combineMode);
		}

		public void SetClip(GraphicsPath path, CombineMode combineMode)
		{
			measure.SetClip(path, combineMode);
		}

		public void SetClip(GraphicsPath path)
		{
			measure.SetClip(path);
		}

		public void SetClip(RectangleF rect, CombineMode combineMode)
		{
			measure.SetClip(rect, combineMode);
		}

		public void SetClip(RectangleF rect)
		{
			measure.SetClip(rect);
		}

		public void SetClip(Rectangle rect, CombineMode combineMode)
		{
			measure.SetClip(rect, combineMode);
		}

		public void SetClip(Rectangle rect)
		{
			measure.SetClip(rect);
		}

		public void SetClip(IxvoTran.Drawing.IGraphics g, CombineMode combineMode)
		{
			using (Region clip = g.Clip)
				measure.SetClip(clip, combineMode);
		}

		public void SetClip(IxvoTran.Drawing.IGraphics g)
		{
			SetClip(g, CombineMode.Replace);
		}

		public void ResetClip()
		{
			measure.ResetClip();
		}

		public void TranslateClip(int dx, int dy)
		{
			measure.TranslateClip(dx, dy);
		}

		public void TranslateClip(float dx, float dy)
		{
			measure.TranslateClip(dx, dy);
		}

		public void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, Point[] pts)
		{
			measure.TransformPoints(destSpace, srcSpace, pts);
		}

		public void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, PointF[] pts)
		{
			measure.TransformPoints(destSpace, srcSpace, pts);
		}

		public void MultiplyTransform(Matrix matrix, MatrixOrder order)
		{
			measure.MultiplyTransform(matrix, order);
		}

		public void MultiplyTransform(Matrix matrix)
		{
			measure.MultiplyTransform(matrix);
		}

		public void RotateTransform(float angle, MatrixOrder order)
		{
			measure.RotateTransform(angle, order);
		}

		public void RotateTransform(float angle)
		{
			measure.RotateTransform(angle);
		}

		public void ScaleTransform(float sx, float sy, MatrixOrder order)
		{
			measure.ScaleTransform(sx, sy, order);
		}

		public void ScaleTransform(float sx, float sy)
		{
			measure.ScaleTransform(sx, sy);
		}

		public void TranslateTransform(float dx, float dy, MatrixOrder order)
		{
			measure.TranslateTransform(dx, dy, order);
		}

		public void TranslateTransform(float dx, float dy)
		{
			measure.TranslateTransform(dx, dy);
		}

		public void ResetTransform()
		{
			measure.ResetTransform();
		}

		#endregion
	}
}
