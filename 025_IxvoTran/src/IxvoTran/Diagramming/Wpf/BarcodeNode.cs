using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using IxvoTran.Barcodes;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A shape node showing a barcode (EAN/UPC, Code 128 or QR) of its content, drawn with
	/// IxvoTran.Barcodes into the node's client area. Written from its callers (the diagram's
	/// class registry, the theme, the fluent extensions).
	/// </summary>
	public class BarcodeNode : ShapeNode
	{
		/// <summary>Initializes a new instance of the BarcodeNode class.</summary>
		public BarcodeNode()
			: this((Diagram)null)
		{
		}

		/// <summary>Initializes a new instance of the BarcodeNode class for a diagram.</summary>
		public BarcodeNode(Diagram parent)
			: base(parent)
		{
		}

		/// <summary>Initializes a new instance with the properties of another node.</summary>
		public BarcodeNode(BarcodeNode prototype)
			: base(prototype)
		{
			content = prototype.content;
			format = prototype.format;
			correctionLevel = prototype.correctionLevel;
			barColor = prototype.barColor;
		}

		/// <inheritdoc/>
		public override DiagramItem Clone(bool clipboard)
		{
			return new BarcodeNode(this);
		}

		/// <summary>Gets or sets the text encoded in the barcode.</summary>
		public string Content
		{
			get { return content; }
			set { content = value; Repaint(false); }
		}

		/// <summary>Gets or sets the kind of barcode.</summary>
		public BarcodeFormat Format
		{
			get { return format; }
			set { format = value; Repaint(false); }
		}

		/// <summary>Gets or sets the error correction level of QR codes.</summary>
		public CorrectionLevel QRCorrectionLevel
		{
			get { return correctionLevel; }
			set { correctionLevel = value; Repaint(false); }
		}

		/// <summary>Gets or sets the color of the bars.</summary>
		public Color BarColor
		{
			get { return barColor; }
			set { barColor = value; Repaint(false); }
		}

		/// <summary>Returns the barcode of the content, or null when the content does not encode.</summary>
		private Barcode CreateBarcode()
		{
			if (string.IsNullOrEmpty(content))
				return null;
			try
			{
				return format == BarcodeFormat.QR ?
					(Barcode)new BarcodeQR(content, correctionLevel) :
					new Barcode1D(content, format);
			}
			catch (ArgumentException)
			{
				return null;
			}
		}

		/// <inheritdoc/>
		internal override bool HasCustomContent()
		{
			return true;
		}

		/// <summary>Draws the barcode in the client area.</summary>
		internal override void DrawContent(DrawingContext graphics)
		{
			Barcode barcode = CreateBarcode();
			if (barcode == null)
				return;
			Rect area = ClientRect();
			if (area.Width <= 0 || area.Height <= 0)
				return;
			Canvas canvas = new Canvas(graphics, area, new SolidColorBrush(barColor), this);
			barcode.Draw(canvas, area.Width, area.Height);
		}

		/// <inheritdoc/>
		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteString(content ?? "", "Content", xmlElement);
			context.WriteEnum(format, "Format", xmlElement);
			context.WriteEnum(correctionLevel, "CorrectionLevel", xmlElement);
			context.WriteColor(barColor, "BarColor", xmlElement);
		}

		/// <inheritdoc/>
		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			content = context.ReadString("Content", xmlElement);
			format = (BarcodeFormat)context.ReadEnum("Format", xmlElement, format);
			correctionLevel = (CorrectionLevel)context.ReadEnum("CorrectionLevel", xmlElement, correctionLevel);
			if (context.SelectNode(xmlElement, "BarColor") != null)
				barColor = context.ReadColor("BarColor", xmlElement);
		}

		/// <inheritdoc/>
		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj["content"] = new JsonValue(content ?? "");
			obj["format"] = context.WriteEnum(format);
			obj["correctionLevel"] = context.WriteEnum(correctionLevel);
			obj["barColor"] = context.WriteColor(barColor);
		}

		/// <inheritdoc/>
		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("content") != null)
				content = obj.GetValue("content").ToString();
			if (obj.GetValue("format") != null)
				format = (BarcodeFormat)context.ReadEnum(obj.GetValue("format"));
			if (obj.GetValue("correctionLevel") != null)
				correctionLevel = (CorrectionLevel)context.ReadEnum(obj.GetValue("correctionLevel"));
			if (obj.GetValue("barColor") != null)
				barColor = context.ReadColor(obj.GetValue("barColor"));
		}

		/// <summary>
		/// The surface the barcode library draws bars and digits on: a drawing context, offset
		/// to the node's client area.
		/// </summary>
		private sealed class Canvas : BarcodeCanvas
		{
			public Canvas(DrawingContext graphics, Rect area, Brush brush, BarcodeNode node)
			{
				this.graphics = graphics;
				this.area = area;
				this.brush = brush;
				this.node = node;
			}

			public void DrawRect(double x, double y, double w, double h)
			{
				graphics.DrawRectangle(brush, null, new Rect(area.X + x, area.Y + y, Math.Max(0, w), Math.Max(0, h)));
			}

			public void DrawChar(double x, double y, char c)
			{
				DrawString(x, y, c.ToString());
			}

			public void DrawString(double x, double y, string s)
			{
				FormattedText text = new FormattedText(s, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
					new Typeface(node.FontFamily, node.FontStyle, node.FontWeight, node.FontStretch), node.FontSize, brush);
				graphics.DrawText(text, new Point(area.X + x, area.Y + y));
			}

			public double MillimeterToUnitPos(double millimeters)
			{
				return GraphicsUnit.Millimeter.Convert(millimeters, node.MeasureUnit);
			}

			public double MillimeterToUnitSize(double millimeters)
			{
				return GraphicsUnit.Millimeter.Convert(millimeters, node.MeasureUnit);
			}

			private readonly DrawingContext graphics;
			private readonly Rect area;
			private readonly Brush brush;
			private readonly BarcodeNode node;
		}

		private string content = "";
		private BarcodeFormat format = BarcodeFormat.QR;
		private CorrectionLevel correctionLevel;
		private Color barColor = Colors.Black;
	}
}
