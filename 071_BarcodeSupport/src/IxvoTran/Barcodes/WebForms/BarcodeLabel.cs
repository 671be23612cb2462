/*
 * A web control that draws a barcode into a PNG, stores the bytes in session state under its
 * ClientID, and writes markup that passes ImageGenLocation and that ClientID. Setters that affect
 * the symbol clear the cached barcode and call OnChange, which rebuilds it through SetupBarcode
 * and, when AutoSize is on, resizes the control from the barcode's measured size. Rendering draws
 * through GdiBarcodeCanvas, either at the barcode's own size or fitted to the control's size
 * converted to millimeters. A red notice is drawn over the top-left corner unless a license check
 * passes.
 */
using System;
using System.Linq;
using System.Text;
using IxvoTran.Barcodes;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using IxvoTran.Licensing;
using BarcodeSupport;

namespace IxvoTran.Barcodes.WebForms
{
	/// <summary>
	/// Represents a control that displays a barcode image.
	/// </summary>
	[Designer(typeof(IxvoTran.Barcodes.WebForms.Design.BarcodeLabelDesigner))]
	[ToolboxData("<{0}:" + "BarcodeLabel" + " runat=server style=\"width: 100px; height: 100px;\"></{0}:" + "BarcodeLabel" + ">")]
	public class BarcodeLabel : WebControl
	{
		/// <summary>
		/// Caches a passing license check so later draws skip it; a failing check is tried again on
		/// every draw.
		/// </summary>
		private bool licensedOnLabel = false;

		/// <summary>
		/// Reads the assembly's ReleaseDateAttribute by indexing [0], so it throws if the attribute
		/// is absent, then checks with LicenseManager for a valid license.
		/// </summary>
		private static bool LicenseValid
		{
			get
			{
				DateTime releaseDate = ((ReleaseDateAttribute)
					Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(ReleaseDateAttribute), false)[0]).ToDateTime();
				return IxvoTran.Licensing.LicenseManager.CheckLicense(
					releaseDate, new string[] { ResourceStrings.GetString(93) }) == KeyValidity.Valid;
			}
		}

		/// <summary>
		/// The notice sits on a white box that is one pixel larger than the measured text on every
		/// side.
		/// </summary>
		private void DrawLicenseBar(Graphics graphics, int x, int y)
		{
			if (!licensedOnLabel)
				licensedOnLabel = LicenseValid;
			if (!licensedOnLabel)
			{
				// renderTime is set when the control is created, so the notice is drawn only once
				// the clock has moved past that moment.
				double delta = (DateTime.Now - renderTime).TotalSeconds;
				if (delta > 0)
				{
					Font font = new Font(ResourceStrings.GetString(142), 8);
					SizeF size = graphics.MeasureString(ResourceStrings.GetString(153), font);
					graphics.FillRectangle(Brushes.White,
						x - 1, y - 1,
						size.Width + 2, size.Height + 2);
					graphics.DrawString(
						ResourceStrings.GetString(153),
						font,
						Brushes.Red, x, y);

					font.Dispose();
				}
			}
		}

		private DateTime renderTime = DateTime.Now;

		private Barcode barcode = null;
		private string licenseKey = null;
		private const string DefaultGenLocation = "ImageGen.ashx";

		public BarcodeLabel() : base()
		{
		}

		/// <summary>
		/// The bitmap takes ControlSize, so Width and Height are read as plain numbers and used as
		/// pixel counts.
		/// </summary>
		private byte[] GetBitmapBytes()
		{
			using (Bitmap bitmap = new Bitmap(ControlSize.Width, ControlSize.Height))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
			
			graphics.Clear(BackColor);
			// A cached barcode is reused here; a new one is built only if a setter cleared it.
			SetupBarcode();
			GdiBarcodeCanvas canvas = new GdiBarcodeCanvas(graphics, AutoSize, ForeColor, Font);
			
			if (AutoSize)
			{
				barcode.Draw(canvas);
			}
			else
			{
                // Passes the control size in millimeters; for example, 100 px at 96 DPI gives 100
                // * 25.4 / 96 ≈ 26.46 mm.
                barcode.Draw(canvas, PixelsToMillimeters(graphics, ControlSize.Width),
                                     PixelsToMillimeters(graphics, ControlSize.Height));
			}

			// Drawn last so the notice lies above the barcode.
			DrawLicenseBar(graphics, 0, 0);
			
			MemoryStream stream = new MemoryStream();
			bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
			byte[] bytes = stream.ToArray();
			stream.Close();
			return bytes;
			}
		}
		
		protected override void RenderContents(HtmlTextWriter output)
		{
			// Needs an active session; the same ClientID is passed into the markup format below.
			Page.Session[ClientID] = GetBitmapBytes();

			output.Write(string.Format(ResourceStrings.GetString(1), ImageGenLocation, ClientID, ResourceStrings.GetString(74)));
		}

		/// <summary>
		/// The inverse of the canvas's millimeter conversion: pixels times 25.4 divided by
		/// horizontal DPI.
		/// </summary>
		private double PixelsToMillimeters(Graphics graphics, int pixels)
		{
			return pixels * 25.4 / graphics.DpiX;
		}

		/// <summary>
		/// Revalidates the barcode and updates the control layout when a change to the property
		/// affects the barcode.
		/// </summary>
		private void OnChange()
		{
			SetupBarcode();

			// When construction failed, the control keeps its current size.
			if (barcode is NullBarcode)
				return;

			if (AutoSize)
			{
				Size size = GetSize();
				Width = size.Width;
				Height = size.Height;
			}
		}

		private void SetupBarcode()
		{
			// Any exception from the barcode constructors leaves a NullBarcode cached until a
			// setter clears it.
			if (barcode == null)
			{
				try
				{
					if (this.Format == BarcodeFormat.QR)
						barcode = new BarcodeQR(this.Content, this.QRCorrectionLevel);
					else
					{
						barcode = new Barcode1D(this.Content, this.Format);
						// Only 1D barcodes get the font height as measure padding.
						barcode.HeightMeasurePadding = GetHeightMeasurePadding();
					}
				}
				catch (Exception)
				{
					barcode = new NullBarcode();
				}
			}
		}

		/// <summary>
		/// Converts the font's size from its own unit to device pixels on a scratch bitmap: two
		/// points one font-size apart vertically are transformed, and their Y difference is the
		/// height.
		/// </summary>
		private double GetHeightMeasurePadding()
		{
			Bitmap measureBitmap = new Bitmap(100, 100);
			Graphics graphics = Graphics.FromImage(measureBitmap);
			graphics.PageUnit = this.Font.Unit;
			PointF p1 = new PointF(0, 0);
			PointF p2 = new PointF(0, this.Font.Size);
			PointF[] pts = { p1, p2 };

			graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.Page, pts);
			graphics.Dispose();
			measureBitmap.Dispose();

			return pts[1].Y - pts[0].Y;
		}

		/// <summary>
		/// Needs barcode to be set first; it measures in AutoSize mode and rounds the desired size
		/// to whole pixels.
		/// </summary>
		private Size GetSize()
		{
			Bitmap measureBitmap = new Bitmap(100, 100);
			Graphics graphics = Graphics.FromImage(measureBitmap);
			GdiBarcodeCanvas canvas = new GdiBarcodeCanvas(graphics, true, ForeColor, Font);
			barcode.Measure(canvas);
			graphics.Dispose();
			measureBitmap.Dispose();

			return new Size(
				(int)Math.Round(barcode.DesiredWidth),
				(int)Math.Round(barcode.DesiredHeight));
		}

		#region Properties

		/// <summary>
		/// Gets or sets the text that will be represented as barcode symbol.
		/// </summary>
		[Description("Text or numeric code that should be represented as barcode symbol.")]
		[DefaultValue("")]
		[Category("Data")]
		public string Content
		{
			get { return this.content; }
			set
			{
				// Setting an equal value does nothing; a new value clears the cached barcode
				// before OnChange so it is rebuilt, as the other symbol setters also do.
				if (this.content != value)
				{
					this.content = value;
					this.barcode = null;
					OnChange();
				}
			}
		}
		string content = "";

		/// <summary>
		/// Gets or sets the barcode symbol format.
		/// </summary>
		[Description("Specifies the barcode symbol format.")]
		[Category("Data")]
		[DefaultValue(BarcodeFormat.QR)]
		public BarcodeFormat Format
		{
			get { return this.format; }
			set
			{
				if (this.format != value)
				{
					this.format = value;
					this.barcode = null;
					OnChange();
				}
			}
		}
		BarcodeFormat format = BarcodeFormat.QR;

		/// <summary>
		/// Gets or sets the correction level of QR barcodes.
		/// </summary>
		[Description("Specifies the correction level of QR barcodes.")]
		[Category("Data")]
		[DefaultValue(IxvoTran.Barcodes.CorrectionLevel.M)]
		public IxvoTran.Barcodes.CorrectionLevel QRCorrectionLevel
		{
			get { return this.qrCorrectionLevel; }
			set 
			{
				if (this.qrCorrectionLevel != value)
				{
					this.qrCorrectionLevel = value;
					this.barcode = null;
					OnChange();
				}
			}
		}
		IxvoTran.Barcodes.CorrectionLevel qrCorrectionLevel = CorrectionLevel.M;

		/// <summary>
		/// Gets or sets the color of the barcode.
		/// </summary>
		[Description("Specifies the color of the barcode modules.")]
		[DefaultValue(typeof(Color), "Black")]
		public override Color ForeColor
		{
			// Color changes keep the cached barcode, because the canvas takes ForeColor each time
			// it draws.
			get { return this.foreColor; }
			set { this.foreColor = value; }
		}
		Color foreColor = Color.Black;

		/// <summary>
		/// Gets or sets the background color of the barcode.
		/// </summary>
		[Description("Specifies the background color.")]
		[DefaultValue(typeof(Color), "White")]
		public override Color BackColor
		{
			get { return this.backColor; }
			set { this.backColor = value; }
		}
		Color backColor = Color.White;


		/// <summary>
		/// Gets or sets the barcode label font.
		/// </summary>
		[Description("Specifies the label font.")]
		public Font Font
		{
			get { return this.font; }
			set 
			{
				if (this.font != value)
				{
					this.font = value;
					this.barcode = null;
					OnChange();
				}
			}
		}
		/// <summary>
		/// Defaults to size 8 in a face named by a resource string.
		/// </summary>
		Font font = new Font(ResourceStrings.GetString(142), 8);

		/// <summary>
		/// Gets or sets a value that indicates whether the control is automatically resized to display its entire contents.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		[DefaultValue(true)]
		[Description("Indicates whether the control is automatically resized to display its entire contents.")]
		public bool AutoSize
		{
			get
			{
				return this.autoSize;
			}
			set
			{
				// Toggling keeps the cached barcode; OnChange resizes only while AutoSize is true.
				if (this.autoSize != value)
				{
					this.autoSize = value;
					OnChange();
				}
			}
		}
		bool autoSize = true;

		internal Size ControlSize
		{
			// Casts each Unit value to int, dropping any fraction and ignoring the unit type.
			get { return new Size((int)Width.Value, (int)Height.Value); }
		}

		#region Loading

		[Description("The license key of the control.")]
		[DefaultValue("")]
		public string LicenseKey
		{
			get { return licenseKey; }
			set
			{
				if (licenseKey != value)
				{
					licenseKey = value;

					#pragma warning disable 0618
					// Each newly set key is also registered with LicenseManager; warning 0618
					// marks use of an obsolete member.
					IxvoTran.Licensing.LicenseManager.AddLicense(value);
					#pragma warning restore 0618
				}
			}
		}

		#endregion // Loading

		[DefaultValue(DefaultGenLocation)]
		[Description("URL to the ImageGen.ashx file, used to generate the barcode images.")]
		[UrlProperty]
		public string ImageGenLocation
		{
			get { return this.imageGenLocation; }
			set { this.imageGenLocation = value; }
		}
		string imageGenLocation = ResourceStrings.GetString(164);

		#endregion //Properties
	}
}
