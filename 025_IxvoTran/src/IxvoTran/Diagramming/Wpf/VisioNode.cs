using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using IxvoTran.Json.Wpf;
using IxvoTran.Vsx;
using Rect = System.Windows.Rect;
using Point = System.Windows.Point;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A stencil of Visio masters (loaded through IxvoTran.Vsx with WPF colors and images) that
	/// VisioNode contents come from. Written from its callers (VisioContent, the JSON
	/// persistence).
	/// </summary>
	public class VisioStencil
	{
		private readonly Stencil<Color, ImageSource> stencil;

		private VisioStencil()
		{
			stencil = new Stencil<Color, ImageSource>(new WpfPlatformHelper());
		}

		/// <summary>Creates an empty stencil.</summary>
		public static VisioStencil Create()
		{
			return new VisioStencil();
		}

		/// <summary>Loads a stencil from a stencil XML file.</summary>
		public static VisioStencil LoadFromXml(string filePath)
		{
			VisioStencil result = new VisioStencil();
			result.stencil.LoadFromXml(filePath);
			return result;
		}

		/// <summary>Gets the masters of the stencil.</summary>
		public List<Master<Color, ImageSource>> Masters
		{
			get { return stencil.Masters; }
		}

		/// <summary>Returns the master with a universal name, or null.</summary>
		public Master<Color, ImageSource> GetMaster(string universalName)
		{
			Master<Color, ImageSource> master;
			if (universalName != null && stencil.MastersByName.TryGetValue(universalName, out master))
				return master;
			foreach (Master<Color, ImageSource> m in stencil.Masters)
				if (m.UniversalName == universalName)
					return m;
			return null;
		}

		/// <summary>Saves the stencil to JSON, as its binary form in base 64.</summary>
		internal void Save(JsonObject obj)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			stencil.SaveTo(writer);
			writer.Flush();
			obj["data"] = new JsonValue(Convert.ToBase64String(stream.ToArray()));
		}

		/// <summary>Loads the stencil from JSON written by Save.</summary>
		internal void Load(JsonObject obj)
		{
			JsonValue data = obj.GetValue("data");
			if (data == null)
				return;
			using (BinaryReader reader = new BinaryReader(new MemoryStream(Convert.FromBase64String(data.ToString()))))
				stencil.LoadFrom(reader);
		}

		/// <summary>Converts the stencil's colors and images to WPF ones.</summary>
		private sealed class WpfPlatformHelper : IPlatformHelper<Color, ImageSource>
		{
			public Color CreateColor(string value)
			{
				if (string.IsNullOrEmpty(value))
					return new Color();
				string hex = value.TrimStart('#');
				uint argb;
				if (uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
				{
					if (hex.Length <= 6)
						argb |= 0xFF000000;
					return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
				}
				try
				{
					return (Color)ColorConverter.ConvertFromString(value);
				}
				catch (FormatException)
				{
					return new Color();
				}
			}

			public Color CreateColor(int red, int green, int blue)
			{
				return Color.FromRgb((byte)red, (byte)green, (byte)blue);
			}

			public int GetR(Color color)
			{
				return color.R;
			}

			public int GetG(Color color)
			{
				return color.G;
			}

			public int GetB(Color color)
			{
				return color.B;
			}

			public string ToString(Color color)
			{
				return "#" + color.A.ToString("X2") + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
			}

			public ImageSource CreateImage(Stream stream)
			{
				MemoryStream copy = new MemoryStream();
				stream.CopyTo(copy);
				copy.Position = 0;
				BitmapImage image = new BitmapImage();
				image.BeginInit();
				image.CacheOption = BitmapCacheOption.OnLoad;
				image.StreamSource = copy;
				image.EndInit();
				return image;
			}

			public void SaveImage(Stream stream, ImageSource image)
			{
				BitmapSource bitmap = image as BitmapSource;
				if (bitmap == null)
					return;
				PngBitmapEncoder encoder = new PngBitmapEncoder();
				encoder.Frames.Add(BitmapFrame.Create(bitmap));
				encoder.Save(stream);
			}
		}
	}

	/// <summary>
	/// A copy of a master of a stencil that a VisioNode draws. Written from its callers
	/// (VisioNode, the JSON persistence).
	/// </summary>
	public class VisioContent
	{
		private readonly VisioStencil stencil;
		private readonly Master<Color, ImageSource> master;

		private VisioContent(VisioStencil stencil, Master<Color, ImageSource> master)
		{
			this.stencil = stencil;
			this.master = master;
		}

		/// <summary>Creates content drawing a copy of a master of the stencil.</summary>
		public static VisioContent Create(VisioStencil stencil, string masterName)
		{
			if (stencil == null)
				throw new ArgumentNullException("stencil");
			Master<Color, ImageSource> found = stencil.GetMaster(masterName);
			if (found == null)
				throw new ArgumentException("masterName");
			return new VisioContent(stencil, found.Clone());
		}

		/// <summary>Gets the stencil of the master.</summary>
		public VisioStencil Stencil
		{
			get { return stencil; }
		}

		/// <summary>Gets the master copy the content draws.</summary>
		public Master<Color, ImageSource> Master
		{
			get { return master; }
		}

		/// <summary>Returns the state of the master copy (its changed cells).</summary>
		internal byte[] Serialize()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			master.SaveLocalState(writer);
			writer.Flush();
			return stream.ToArray();
		}

		/// <summary>Restores the state of the master copy from Serialize's bytes.</summary>
		internal void DeSerialize(byte[] bytes)
		{
			using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes)))
				master.LoadLocalState(reader);
		}

		private Rect GetMasterExtent()
		{
			Rect extent = Rect.Empty;
			foreach (Shape<Color, ImageSource> shape in master.Shapes)
				extent.Union(new Rect(shape.PinX - shape.LocPinX, shape.PinY - shape.LocPinY, shape.Width, shape.Height));
			return extent;
		}

		/// <summary>
		/// Draws the master's shapes scaled into a rectangle, each geometry filled with its
		/// shape's color (or the brush) and outlined with the pen.
		/// </summary>
		public void Draw(DrawingContext graphics, Rect rect, Diagram diagram, Pen pen, Brush defaultBrush)
		{
			if (diagram == null || rect.Width <= 0 || rect.Height <= 0)
				return;
			Rect extent = GetMasterExtent();
			if (extent.IsEmpty || extent.Width <= 0 || extent.Height <= 0)
				return;
			double inch = GraphicsUnit.Inch.Convert(1, diagram.MeasureUnit);
			double sx = rect.Width / (extent.Width * inch);
			double sy = rect.Height / (extent.Height * inch);
			foreach (Shape<Color, ImageSource> shape in master.Shapes)
				DrawShape(graphics, diagram, shape, rect, extent, inch, sx, sy, pen, defaultBrush);
		}

		private static void DrawShape(DrawingContext graphics, Diagram diagram, Shape<Color, ImageSource> shape, Rect rect,
			Rect extent, double inch, double sx, double sy, Pen pen, Brush defaultBrush)
		{
			double left = (shape.PinX - shape.LocPinX - extent.X) * inch;
			double bottom = (shape.PinY - shape.LocPinY - extent.Y) * inch;
			double extentHeight = extent.Height * inch;

			// shape coordinates grow upwards from the shape's bottom left corner: move them to the
			// master's extent, flip them and scale them into the rectangle
			Matrix m = Matrix.Identity;
			m.Translate(left, bottom);
			m.Scale(1, -1);
			m.Translate(0, extentHeight);
			m.Scale(sx, sy);
			m.Translate(rect.X, rect.Y);

			object color = shape.ForegroundColor;
			foreach (IxvoTran.Vsx.Geometry geometry in shape.Geometries)
			{
				if (geometry.NoShow)
					continue;
				GeometryPathBuilder builder = new GeometryPathBuilder(diagram);
				builder.Visit(geometry);
				builder.CloseFigureIfAtStart();
				PathGeometry path = builder.Path;
				path.Transform = new MatrixTransform(m);
				Brush fill = null;
				if (!geometry.NoFill)
					fill = color is Color && (Color)color != new Color() ? new SolidColorBrush((Color)color) : defaultBrush;
				graphics.DrawGeometry(fill, geometry.NoLine ? null : pen, path);
			}
			foreach (Shape<Color, ImageSource> child in shape.Shapes)
				DrawShape(graphics, diagram, child, rect, extent, inch, sx, sy, pen, defaultBrush);
		}
	}

	/// <summary>
	/// A node drawn as a Visio master. Written from its callers (the diagram's class registry,
	/// the JSON persistence, the fluent extensions, the theme).
	/// </summary>
	public class VisioNode : DiagramNode
	{
		/// <summary>Initializes a new instance of the VisioNode class.</summary>
		public VisioNode()
			: this((Diagram)null)
		{
		}

		/// <summary>Initializes a new instance of the VisioNode class for a diagram.</summary>
		public VisioNode(Diagram parent)
			: base(parent)
		{
		}

		/// <summary>Initializes a new instance with the content of another node.</summary>
		public VisioNode(VisioNode prototype)
			: base(prototype)
		{
			content = prototype.content;
		}

		/// <inheritdoc/>
		public override DiagramItem Clone(bool clipboard)
		{
			return new VisioNode(this);
		}

		/// <summary>Gets or sets the master the node draws.</summary>
		public VisioContent Content
		{
			get { return content; }
			set { content = value; Repaint(false); }
		}

		/// <summary>Draws the master, or a frame without one.</summary>
		public override void DrawLocal(DrawingContext graphics, RenderOptions options)
		{
			Rect local = GetLocalBounds();
			if (content != null && Parent != null)
				content.Draw(graphics, local, Parent, CreatePen(), Brush);
			else
				graphics.DrawRectangle(null, CreatePen(), local);
		}

		/// <inheritdoc/>
		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			if (content != null)
				context.WriteString(content.Master.UniversalName, "Master", xmlElement);
		}

		/// <inheritdoc/>
		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			if (content != null)
				obj["content"] = context.WriteVisioContent(content);
		}

		/// <inheritdoc/>
		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("content") != null)
				content = context.ReadVisioContent(obj.GetValue("content"));
		}

		private VisioContent content;
	}
}
