using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using IxvoTran.Barcodes;
using IxvoTran.Drawing;
using IxvoTran.Json;
#if !MAUI
using Brush = System.Drawing.Brush;
using SolidBrush = System.Drawing.SolidBrush;
#endif
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
using GdiPen = IxvoTran.Drawing.Pen;
#else
using GdiBrush = System.Drawing.Brush;
using GdiPen = System.Drawing.Pen;
#endif

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A node that shows a barcode of its Content in one of the formats of IxvoTran.Barcodes
	/// (UPC-A, EAN-13, UPC-E, EAN-8, Code 128, QR). Content the format cannot encode draws no
	/// bars (NoOpBarcode). Written from its callers (Fluent/BarcodeNodeExtensions, Diagram's class
	/// registry, BarcodeNodeStyle), drawing through IxvoTran.Barcodes' BarcodeCanvas.
	/// </summary>
	public class BarcodeNode : DiagramNode
	{
		private string content = "";
		private BarcodeFormat format = BarcodeFormat.QR;
		private CorrectionLevel qrCorrectionLevel = CorrectionLevel.M;
		private Color barColor = Color.Black;
		private Barcode barcode;

		/// <summary>
		/// Initializes a new barcode node that is not yet part of a diagram.
		/// </summary>
		public BarcodeNode()
			: this((Diagram)null)
		{
		}

		/// <summary>
		/// Initializes a new barcode node for the specified diagram.
		/// </summary>
		public BarcodeNode(Diagram parent)
			: base(parent)
		{
		}

		internal override DiagramItemStyle GetDefaultStyle()
		{
			return BarcodeNodeStyle.DefaultStyle;
		}

		/// <summary>
		/// Gets or sets the text the barcode encodes.
		/// </summary>
		public string Content
		{
			get { return content; }
			set { content = value ?? ""; barcode = null; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the barcode format.
		/// </summary>
		public BarcodeFormat Format
		{
			get { return format; }
			set { format = value; barcode = null; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the error correction level of QR codes.
		/// </summary>
		public CorrectionLevel QRCorrectionLevel
		{
			get { return qrCorrectionLevel; }
			set { qrCorrectionLevel = value; barcode = null; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the color of the bars.
		/// </summary>
		public Color BarColor
		{
			get { return barColor; }
			set { barColor = value; Repaint(); }
		}

		/// <summary>
		/// Returns the encoder of the content, made once per content and format; content the
		/// format cannot encode gets a barcode that draws nothing.
		/// </summary>
		internal Barcode GetBarcode()
		{
			if (barcode == null)
			{
				try
				{
					if (content.Length == 0)
						barcode = new NoOpBarcode();
					else if (format == BarcodeFormat.QR)
						barcode = new BarcodeQR(content, qrCorrectionLevel);
					else
						barcode = new Barcode1D(content, format);
				}
				catch (Exception)
				{
					barcode = new NoOpBarcode();
				}
			}
			return barcode;
		}

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			RectangleF bounds = Bounds;
			var state = graphics.Save();
			if (RotationAngle != 0)
			{
				PointF c = GetCenter();
				graphics.TranslateTransform(c.X, c.Y);
				graphics.RotateTransform(RotationAngle);
				graphics.TranslateTransform(-c.X, -c.Y);
			}

			if (options.EnableInterior)
			{
				IxvoTran.Drawing.Brush fill = EffectiveBrush;
				if (fill != null)
					using (GdiBrush brush = fill.CreateGdiBrush(bounds))
						graphics.FillRectangle(brush, bounds);
			}

			float millimeter = Constants.GetMillimeter(MeasureUnit);
			if (millimeter > 0 && bounds.Width > 0 && bounds.Height > 0)
			{
				var clip = graphics.Save();
				graphics.IntersectClip(bounds);
				GraphicsBarcodeCanvas canvas = new GraphicsBarcodeCanvas(graphics, bounds.Location,
					millimeter, barColor, EffectiveFont, EffectiveTextBrush);
				GetBarcode().Draw(canvas, bounds.Width / millimeter, bounds.Height / millimeter);
				canvas.Dispose();
				graphics.Restore(clip);
			}

			using (GdiPen pen = EffectivePen.CreateGdiPen(graphics))
				graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
			graphics.Restore(state);
		}

		public override void DrawShadow(IGraphics graphics, RenderOptions options)
		{
			DrawBoundsShadow(graphics, options);
		}

		/// <summary>
		/// Draws bars and digits on an IGraphics: the encoders place them in millimeters from the
		/// node's top left corner.
		/// </summary>
		private sealed class GraphicsBarcodeCanvas : BarcodeCanvas, IDisposable
		{
			private IGraphics graphics;
			private PointF origin;
			private float millimeter;
			private SolidBrush barBrush;
			private Brush textBrush;
			private Font font;

			public GraphicsBarcodeCanvas(IGraphics graphics, PointF origin, float millimeter,
				Color barColor, Font font, IxvoTran.Drawing.Brush textBrush)
			{
				this.graphics = graphics;
				this.origin = origin;
				this.millimeter = millimeter;
				this.font = font;
				barBrush = new SolidBrush(barColor);
				this.textBrush = textBrush != null ?
					textBrush.CreateGdiBrush(new RectangleF(origin, new SizeF(1, 1))) :
					new SolidBrush(Color.Black);
			}

			public void DrawRect(double x, double y, double w, double h)
			{
				graphics.FillRectangle(barBrush, origin.X + (float)x, origin.Y + (float)y, (float)w, (float)h);
			}

			public void DrawChar(double x, double y, char c)
			{
				DrawString(x, y, c.ToString());
			}

			public void DrawString(double x, double y, string s)
			{
				graphics.DrawString(s, font, textBrush, new PointF(origin.X + (float)x, origin.Y + (float)y));
			}

			public double MillimeterToUnitPos(double millimeters)
			{
				return millimeters * millimeter;
			}

			public double MillimeterToUnitSize(double millimeters)
			{
				return millimeters * millimeter;
			}

			public void Dispose()
			{
				barBrush.Dispose();
				textBrush.Dispose();
			}
		}

		public override DiagramItem Clone(bool clipboard)
		{
			BarcodeNode copy = (BarcodeNode)base.Clone(clipboard);
			copy.barcode = null;
			return copy;
		}

		internal override int GetClassId()
		{
			return 17;
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			writer.Write(content);
			writer.Write((int)format);
			writer.Write((int)qrCorrectionLevel);
			context.SaveColor(barColor);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			content = reader.ReadString();
			format = (BarcodeFormat)reader.ReadInt32();
			qrCorrectionLevel = (CorrectionLevel)reader.ReadInt32();
			barColor = context.LoadColor();
			barcode = null;
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteString(content, "Content", xmlElement);
			context.WriteEnum(format, "Format", xmlElement);
			context.WriteEnum(qrCorrectionLevel, "QRCorrectionLevel", xmlElement);
			context.WriteColor(barColor, "BarColor", xmlElement);
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			content = context.ReadString("Content", xmlElement) ?? "";
			format = (BarcodeFormat)context.ReadEnum("Format", xmlElement, BarcodeFormat.QR);
			qrCorrectionLevel = (CorrectionLevel)context.ReadEnum("QRCorrectionLevel", xmlElement, CorrectionLevel.M);
			barColor = context.ReadColor("BarColor", xmlElement);
			barcode = null;
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj.Add("content", content);
			obj.Add("format", (int)format);
			obj.Add("qrCorrectionLevel", (int)qrCorrectionLevel);
			obj.Add("barColor", barColor.ToArgb());
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("content") != null)
				content = (string)obj["content"];
			if (obj.GetValue("format") != null)
				format = (BarcodeFormat)(int)obj["format"];
			if (obj.GetValue("qrCorrectionLevel") != null)
				qrCorrectionLevel = (CorrectionLevel)(int)obj["qrCorrectionLevel"];
			if (obj.GetValue("barColor") != null)
				barColor = Color.FromArgb((int)obj["barColor"]);
			barcode = null;
		}
	}
}
