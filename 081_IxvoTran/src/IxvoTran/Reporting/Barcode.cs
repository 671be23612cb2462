using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using IxvoTran.Barcodes;
using IxvoTran.DataBinding;
using IxvoTran.Drawing;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Represents a barcode on the report: the text (or the bound data field) is encoded in the
	/// chosen format and drawn to fill the item's bounds.
	/// </summary>
	[Designer("IxvoTran.Reporting.Design.BarcodeDesigner, IxvoTran.Reporting.Design")]
	[ToolboxBitmap(typeof(Barcode), "Barcode")]
	[ToolboxItemFilter("IxvoTran.Reporting.Design", ToolboxItemFilterType.Require)]
	[Description("Represents a barcode on the report.")]
	[ToolboxItem(false)]
	public class Barcode : ReportItem
	{
		internal override void SaveProperties(XmlElement xml, XmlSerializationContext context)
		{
			base.SaveProperties(xml, context);

			if (Utilities2.ShouldSerializeProperty(this, "Background"))
				context.WriteBrush(this.Background, "background", xml);
			if (Utilities2.ShouldSerializeProperty(this, "Border"))
				context.WriteBorder(this.Border, "border", xml);
			if (Utilities2.ShouldSerializeProperty(this, "Color"))
				context.WriteColor(this.Color, "color", xml);
			if (Utilities2.ShouldSerializeProperty(this, "DataField"))
				context.WriteString(this.DataField, "data-field", xml);
			if (Utilities2.ShouldSerializeProperty(this, "Format"))
				context.WriteEnum(this.Format, "barcode-format", xml);
			if (Utilities2.ShouldSerializeProperty(this, "QRCorrectionLevel"))
				context.WriteEnum(this.QRCorrectionLevel, "correction-level", xml);
			if (Utilities2.ShouldSerializeProperty(this, "RotationAngle"))
				context.WriteFloat(this.RotationAngle, "rotation-angle", xml);
			if (Utilities2.ShouldSerializeProperty(this, "Text"))
				context.WriteString(this.Text, "text", xml);
		}

		internal override void LoadProperties(XmlElement xml, XmlSerializationContext context)
		{
			base.LoadProperties(xml, context);

			if (Utilities2.SelectSingleElement(xml, "background") != null)
				this.Background = context.ReadBrush("background", xml);
			if (Utilities2.SelectSingleElement(xml, "border") != null)
				this.Border = context.ReadBorder("border", xml);
			if (Utilities2.SelectSingleElement(xml, "color") != null)
				this.Color = context.ReadColor("color", xml);
			if (Utilities2.SelectSingleElement(xml, "data-field") != null)
				this.DataField = context.ReadString("data-field", xml);
			if (Utilities2.SelectSingleElement(xml, "barcode-format") != null)
				this.Format = (BarcodeFormat)context.ReadEnum("barcode-format", xml);
			if (Utilities2.SelectSingleElement(xml, "correction-level") != null)
				this.QRCorrectionLevel = (CorrectionLevel)context.ReadEnum("correction-level", xml);
			if (Utilities2.SelectSingleElement(xml, "rotation-angle") != null)
				this.RotationAngle = context.ReadFloat("rotation-angle", xml);
			if (Utilities2.SelectSingleElement(xml, "text") != null)
				this.Text = context.ReadString("text", xml);
		}

		private string text;
		private string data;
		private BarcodeFormat format;
		private CorrectionLevel correctionLevel;
		private Color color;
		private IxvoTran.Drawing.Brush brush;
		private Border border;
		private float rotation;

		/// <summary>
		/// Creates a Code 128 barcode with empty text.
		/// </summary>
		public Barcode()
		{
			this.text = "";
			this.data = "";
			this.format = BarcodeFormat.Code128;
			this.correctionLevel = CorrectionLevel.M;
			this.color = Color.Black;
			this.brush = null;
			this.border = new Border();
			this.rotation = 0f;
		}

		internal Barcode(Barcode barcode)
			: base(barcode)
		{
			this.text = barcode.text;
			this.data = barcode.data;
			this.format = barcode.format;
			this.correctionLevel = barcode.correctionLevel;
			this.color = barcode.color;
			if (barcode.Background != null)
				this.brush = barcode.Background.Clone() as IxvoTran.Drawing.Brush;
			if (barcode.Border != null)
				this.border = barcode.Border.Clone() as Border;
			this.rotation = barcode.rotation;
		}

		internal override void DrawCore(IGraphics g, RectangleF layout, DrawContext context)
		{
			GraphicsState state = g.Save();
			g.TranslateTransform(layout.X + layout.Width / 2, layout.Y + layout.Height / 2);
			g.RotateTransform(rotation);
			g.TranslateTransform(-(layout.X + layout.Width / 2), -(layout.Y + layout.Height / 2));

			Painter.FillBackground(brush, g, layout);
			Painter.DrawBorder(border, g, layout);

			Font font = new Font(context.FontName, context.FontSize, context.FontStyle);
			GraphicsUnit unit = context.Report != null ? context.Report.MeasureUnit : g.PageUnit;
			ReportBarcodeCanvas canvas = new ReportBarcodeCanvas(g, unit, layout.Location, color, font);

			IxvoTran.Barcodes.Barcode code = CreateBarcode(canvas);
			if (code != null)
			{
				code.Draw(canvas,
					UnitConverter.ConvertLength(layout.Width, unit, GraphicsUnit.Millimeter),
					UnitConverter.ConvertLength(layout.Height, unit, GraphicsUnit.Millimeter));
			}

			g.Restore(state);
			font.Dispose();
		}

		/// <summary>
		/// Encodes the text; a text that the format cannot encode gives no barcode, and the item
		/// then shows its background and border only.
		/// </summary>
		private IxvoTran.Barcodes.Barcode CreateBarcode(ReportBarcodeCanvas canvas)
		{
			if (string.IsNullOrEmpty(text))
				return null;

			try
			{
				if (format == BarcodeFormat.QR)
					return new BarcodeQR(text, correctionLevel);

				Barcode1D code = new Barcode1D(text, format);
				code.HeightMeasurePadding = canvas.MeasureTextHeight(text);
				return code;
			}
			catch (Exception)
			{
				return null;
			}
		}

		internal override ReportItem Run(Report report)
		{
			return new Barcode(this);
		}

		internal override void BindDataSources(Report report, DataSourceTracker tracker)
		{
			if (!string.IsNullOrEmpty(this.data))
				tracker.AddProperty(this.data, "Text");
		}

		internal override LayoutNode CreateVisibleWrapper(LayoutNode parent)
		{
			if (!this.Visible)
				return null;

			return new BarcodeNode(this, parent);
		}

		/// <summary>
		/// The text encoded in the barcode.
		/// </summary>
		[Category("Appearance"), Description("The text encoded in the barcode.")]
		[DefaultValue("")]
		public string Text
		{
			get { return this.text; }
			set { this.text = value; }
		}

		/// <summary>
		/// The barcode format.
		/// </summary>
		[Category("Appearance"), Description("The format of the barcode.")]
		[DefaultValue(BarcodeFormat.Code128)]
		public BarcodeFormat Format
		{
			get { return this.format; }
			set { this.format = value; }
		}

		/// <summary>
		/// The error correction level of a QR barcode.
		/// </summary>
		[Category("Appearance"), Description("The error correction level of a QR barcode.")]
		[DefaultValue(CorrectionLevel.M)]
		public CorrectionLevel QRCorrectionLevel
		{
			get { return this.correctionLevel; }
			set { this.correctionLevel = value; }
		}

		/// <summary>
		/// The color of the bars and the text.
		/// </summary>
		[Category("Appearance"), Description("The color of the bars and the text.")]
		public Color Color
		{
			get { return this.color; }
			set { this.color = value; }
		}
		private bool ShouldSerializeColor()
		{ return this.color != Color.Black; }
		private void ResetColor()
		{ this.Color = Color.Black; }

		/// <summary>
		/// The barcode background.
		/// </summary>
		[Category("Appearance"), Description("The brush that will be used to fill the barcode background.")]
		[DefaultValue(null)]
		public IxvoTran.Drawing.Brush Background
		{
			get { return this.brush; }
			set { this.brush = value; }
		}

		/// <summary>
		/// The name of the data field to bind to.
		/// </summary>
		[Category("Data"), Description("The name of the data field to bind to.")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
			typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		public string DataField
		{
			get { return data; }
			set { data = value; }
		}

		/// <summary>
		/// The border of the barcode.
		/// </summary>
		[Browsable(true), Category("Appearance"), Description("The border of the barcode.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Border Border
		{
			get { return border; }
			set { border = value; }
		}
		private bool ShouldSerializeBorder()
		{ return !border.IsEmpty; }
		private void ResetBorder()
		{ border.MakeEmpty(); }

		/// <summary>
		/// Gets or sets the rotation angle of the barcode.
		/// </summary>
		[Browsable(true), Category("Appearance"), Description("The rotation angle of the barcode."),
		DefaultValue(0.0f)]
		public float RotationAngle
		{
			get { return rotation; }
			set { rotation = value; }
		}
	}
}
