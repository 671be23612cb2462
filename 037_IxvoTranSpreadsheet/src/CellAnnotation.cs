using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a hovering object that is shown when the user hovers over a spreadsheet cell.
	/// </summary>
	public class CellAnnotation : InteractiveObject
	{
		/// <summary>
		/// Represents the default annotation visibility
		/// </summary>
		internal static readonly bool DEFAULT_SHOWALWAYS = false;

		/// <summary>
		/// Represents the default background color
		/// </summary>
		private static readonly Color DEFAULT_BACKCOLOR = SystemColors.Info;

		/// <summary>
		/// Represents the default text color
		/// </summary>
		private static readonly Color DEFAULT_TEXTCOLOR = SystemColors.InfoText;

		/// <summary>
		/// Represents the default search result highlight color
		/// </summary>
		private static readonly Color DEFAULT_SEARCHRESULTCOLOR = Color.Red;

		/// <summary>
		/// Represents the default font name
		/// </summary>
		private static readonly string DEFAULT_FONT = "Microsoft Sans Serif";

		/// <summary>
		/// Represents the default font size
		/// </summary>
		private static readonly double DEFAULT_FONTSIZE = 9f;

		/// <summary>
		/// Represents the default text style
		/// </summary>
		private static readonly FontStyle DEFAULT_FONTSTYLE = FontStyle.Regular;

		/// <summary>
		/// Represents the default horizontal alignment
		/// </summary>
		private static readonly HorizontalAlignment DEFAULT_HORZALIGN = HorizontalAlignment.Left;

		/// <summary>
		/// Represents the default vertical alignment
		/// </summary>
		private static readonly VerticalAlignment DEFAULT_VERTALIGN = VerticalAlignment.Top;


		/// <summary>
		/// Represents the default interior margin
		/// </summary>
		private static readonly Measure DEFAULT_MARGIN = new Measure(1.5, MeasureUnit.Point);

		/// <summary>
		/// Represents the default automatic delay
		/// </summary>
		internal static readonly int DEFAULT_DELAY = SystemInformation.DoubleClickTime;

		/// <summary>
		/// Represents the default vertical offset
		/// </summary>
		private static readonly Measure DEFAULT_VERTICALOFFSET = new Measure(-15, MeasureUnit.Point);

		/// <summary>
		/// Represents the default horizontal offset
		/// </summary>
		private static readonly Measure DEFAULT_HORIZONTALOFFSET = new Measure(12, MeasureUnit.Point);

		private Annotation owner;
		private bool editing;
		private string text;
		private RenderContext lastRenderContext;
		private int autoDelay;
		private int autoPopDelay;
		private int initialDelay;
		private int reshowDelay;
		private bool showAlways;
		private Color? backColor;
		private Color? textColor;
		private string fontName;
		private double? fontSize;
		private bool? fontBold;
		private bool? fontItalic;
		private bool? fontUnderline;
		private bool? fontStrikeout;
		private HorizontalAlignment horzAlign;
		private VerticalAlignment vertAlign;
		private bool useAnimation;
		private bool useFading;
		private Color? indicatorColor;
		private Measure margin;
		/// <summary>
		/// Created by Show and released by Hide.
		/// </summary>
		private ToolTip tip;
		private bool useAutoDelay;

		internal CellAnnotation(Worksheet worksheet)
			: base(worksheet)
		{
			Anchor = ObjectAnchor.ToCell;

			text = "";
			showAlways = DEFAULT_SHOWALWAYS;
			// Default alignment is resolved to left and top at drawing time.
			horzAlign = HorizontalAlignment.Default;
			vertAlign = VerticalAlignment.Default;

			HorizontalOffset = DEFAULT_HORIZONTALOFFSET;
			VerticalOffset = DEFAULT_VERTICALOFFSET;

			useAutoDelay = false;
			autoDelay = DEFAULT_DELAY;
			// With a delay of 500 ms this gives 5000 ms before the tip closes, 500 ms before it
			// opens and 100 ms between tips. Show compares against these same ratios, so change
			// both places together.
			autoPopDelay = autoDelay * 10;
			initialDelay = autoDelay;
			reshowDelay = autoDelay / 5;
			AnchorPosition = ObjectAnchorPosition.TopRight;
		}

		internal override void Draw(
			IRenderTarget target, RenderContext context, Rectangle rect)
		{
			// A cell covered by a merge that starts elsewhere draws nothing, so only the merge's
			// top-left cell shows its note.
			if (IsMergedToOtherCell)
				return;

			// Kept for Show, which converts the offsets with the context of the most recent draw.
			lastRenderContext = context;

			int horzOffset = GetPixels(HorizontalOffset != null ?
				HorizontalOffset : DEFAULT_HORIZONTALOFFSET, context);

			int vertOffset = GetPixels(VerticalOffset != null ?
				VerticalOffset : DEFAULT_VERTICALOFFSET, context);

			// The note is painted in the grid only while being edited or when always shown; on
			// hover it appears through Show as a tooltip instead.
			if (IsEditing || showAlways)
			{
				using (var brush = new System.Drawing.SolidBrush(
					backColor ?? DEFAULT_BACKCOLOR))
				{
					target.FillRectangle(brush, rect);
				}

				// The border is one pixel wide when no line size is set.
				int size = 1;
				if (LineSize != null)
					size = (int)System.Math.Round(LineSize.ConvertTo(
						MeasureUnit.Pixel, context).Amount);

				target.DrawRectangle(
					rect,
					LineColor ?? Color.Black,
					size,
					LineStyle ?? DashStyle.Solid);

				// The margin is taken from every side, so a margin over half the note's width or
				// height leaves a negative text size.
				int margin = (int)System.Math.Round((
					this.margin ?? DEFAULT_MARGIN).ConvertTo(
					MeasureUnit.Pixel, context).Amount);

				Rectangle textRect = new Rectangle(
					rect.Left + margin,
					rect.Top + margin,
					rect.Width - 2 * margin,
					rect.Height - 2 * margin);

				FontStyle style = Utilities.GetFontStyle(
					fontBold, fontItalic, fontUnderline, fontStrikeout,
					DEFAULT_FONTSTYLE);
				
				// The font size is multiplied by the zoom factor so text scales with the grid; the
				// tooltip font is not scaled.
				target.DrawString(
					this.Text,
					!string.IsNullOrEmpty(this.FontName) ?
						this.FontName : DEFAULT_FONT,
					(float)(FontSize != null ?
						FontSize.Value : DEFAULT_FONTSIZE) * context.ZoomFactor,
					style,
					this.TextColor ?? DEFAULT_TEXTCOLOR,
					textRect,
					this.horzAlign != HorizontalAlignment.Default ? this.horzAlign : DEFAULT_HORZALIGN,
					this.vertAlign != VerticalAlignment.Default ? this.vertAlign : DEFAULT_VERTALIGN,
					true,
					textRect);

				// draw indicator
				if (horzOffset != 0 || vertOffset != 0)
				{
					// Reached only with a non-zero offset; with both offsets at zero the anchor is
					// the note's own corner and no connector is drawn.
					Point mid, guide;

					// The anchor lies left of the note: the line leaves the middle of the left
					// edge and bends halfway across. With Left at 100 and an offset of 24, the
					// bend is at x 88 and the anchor at x 76.
					if (horzOffset >= 0)
					{
						mid = new Point(rect.Left, rect.Top + rect.Height / 2);
						guide = new Point(rect.Left - horzOffset / 2, mid.Y);
					}
					else if (horzOffset > -rect.Width)
					{
						// The anchor lies within the note's width. With a negative vertical offset
						// the note is above the anchor and the line leaves the bottom edge,
						// otherwise the top. It bends at the anchor's x, halfway to its y.
						mid = new Point(
							rect.Left + rect.Width / 2,
							vertOffset < 0 ? rect.Bottom : rect.Top);

						guide = new Point(
							rect.Left - horzOffset,
							vertOffset < 0 ?
								rect.Bottom + (rect.Top - vertOffset - rect.Bottom) / 2 :
								rect.Top - vertOffset + vertOffset / 2);
					}
					else
					{
						// The anchor lies right of the note: the line leaves the right edge and
						// bends halfway to the anchor's x.
						mid = new Point(rect.Right, rect.Top + rect.Height / 2);
						guide = new Point(
							rect.Right + (rect.Left - horzOffset - rect.Right) / 2, mid.Y);
					}

					// The note sits horzOffset to the right of and vertOffset below this point, so
					// taking the offsets off the note's corner gives the point the connector ends
					// at.
					Point anchor = new Point(
						rect.Left - horzOffset,
						rect.Top - vertOffset);

					// The connector shares the border's colour, width and dash style.
					Color indicatorColor =
						LineColor ?? Color.Black;

					int indicatorSize =
						LineSize != null ? GetPixels(LineSize, context) : 1;

					target.DrawLine(
						mid.X, mid.Y,
						guide.X, guide.Y,
						indicatorColor,
						indicatorSize,
						LineStyle ?? DashStyle.Solid);

					target.DrawLine(
						guide.X, guide.Y,
						anchor.X, anchor.Y,
						indicatorColor,
						indicatorSize,
						LineStyle ?? DashStyle.Solid);
				}
			}
		}

		/// <summary>
		/// Converts a measure to device pixels at the current zoom, and null yields 0. Rounding
		/// happens before scaling and the result is truncated, so 16 pixels gives 24 at zoom 1.5
		/// and 14 at zoom 0.9.
		/// </summary>
		private int GetPixels(Measure m, RenderContext context)
		{
			if (m == null)
				return 0;

			int pixels = (int)System.Math.Round(m.ConvertTo(
				MeasureUnit.Pixel, context).Amount);

			// adjust to zoom level
			return (int)(pixels * context.ZoomFactor);
		}

		/// <summary>
		/// Offset changes move the note relative to its cell, so the anchor cell is reported as
		/// updated after the base handling.
		/// </summary>
		internal override void OnPropertyChanged(string propertyName, object oldValue, object newValue)
		{
			base.OnPropertyChanged(propertyName, oldValue, newValue);

			if (propertyName == nameof(HorizontalOffset) ||
				propertyName == nameof(VerticalOffset))
			{
				// make sure the text is re-drawn
				Worksheet.RaiseCellUpdated(
					Worksheet.Cells[this.FromColumn, this.FromRow].CellStorage);
			}
		}

		/// <summary>
		/// Falls back to 70 points when no width is set; the height below falls back to 20 points.
		/// </summary>
		internal override Measure GetActualWidth()
		{
			Measure width = base.GetActualWidth();
			if (width != null)
				return width;
			return new Measure(70, MeasureUnit.Point);
		}

		internal override Measure GetActualHeight()
		{
			Measure height = base.GetActualHeight();
			if (height != null)
				return height;
			return new Measure(20, MeasureUnit.Point);
		}

		internal void Show(Point location, GridView owner)
		{
			// Any earlier tip is detached, hidden and disposed before a new one replaces it.
			Hide(owner);

			tip = new ToolTip();

			tip.OwnerDraw = true;
			tip.Popup += tip_Popup;
			tip.Draw += tip_Draw;
			tip.UseAnimation = UseAnimation;
			tip.UseFading = UseFading;

			// Colours are overridden only when they differ from the system info colours, which are
			// also the ToolTip defaults.
			if (BackColor != null && BackColor != DEFAULT_BACKCOLOR)
				tip.BackColor = BackColor.Value;

			if (TextColor != null && TextColor != DEFAULT_TEXTCOLOR)
				tip.ForeColor = TextColor.Value;

			// An explicit AutomaticDelay lets the ToolTip derive its other delays itself, so the
			// three individual delays are ignored in that case.
			if (useAutoDelay)
			{
				tip.AutomaticDelay = AutomaticDelay;
			}
			else
			{
				// Each delay is passed on only when it differs from its constructor default, so
				// the ToolTip otherwise keeps its own value.
				if (AutoPopDelay != DEFAULT_DELAY * 10)
					tip.AutoPopDelay = AutoPopDelay;

				if (InitialDelay != DEFAULT_DELAY)
					tip.InitialDelay = InitialDelay;

				if (ReshowDelay != DEFAULT_DELAY / 5)
					tip.ReshowDelay = ReshowDelay;
			}

			// Uses the context stored by the last Draw, so the offsets are converted the same way
			// as for the drawn note.
			int h = GetPixels(HorizontalOffset != null ?
				HorizontalOffset : DEFAULT_HORIZONTALOFFSET, lastRenderContext);

			int v = GetPixels(VerticalOffset != null ?
				VerticalOffset : DEFAULT_VERTICALOFFSET, lastRenderContext);

			// Null or empty text shows a placeholder, so the tip is never blank.
			tip.Show(
				!string.IsNullOrEmpty(this.text) ?
					this.text : "Cell annotation",
				owner,
				new Point(location.X + h, location.Y + v));
		}

		/// <summary>
		/// Sizes the owner-drawn tip. The text is measured with the configured font, unzoomed, and
		/// then grown by the margin on every side to match the inset used when drawing.
		/// </summary>
		private void tip_Popup(object sender, PopupEventArgs e)
		{
			var tip = e.AssociatedControl as GridView;
			if (tip == null)
				return;

			string text = this.tip.GetToolTip(e.AssociatedControl);

			int pm = tip.GetPixels(this.Margin != null ? this.Margin : DEFAULT_MARGIN);

			FontStyle style = Utilities.GetFontStyle(
				fontBold, fontItalic, fontUnderline, fontStrikeout,
				DEFAULT_FONTSTYLE);

			Font font = new Font(
				!string.IsNullOrEmpty(this.FontName) ?
					this.FontName : DEFAULT_FONT,
				this.FontSize != null ? (float)this.FontSize.Value : (float)DEFAULT_FONTSIZE,
				style);

			// An unbounded size measures the text without wrapping, so it breaks only at its own
			// line breaks.
			Size max = new Size(int.MaxValue, int.MaxValue);

			// NoPadding must match the flags in tip_Draw, or the drawn text no longer fits the
			// measured size.
			Size size = TextRenderer.MeasureText(
				text,
				font,
				max,
				TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix);

			font.Dispose();

			size.Width += 2 * pm;
			size.Height += 2 * pm;

			e.ToolTipSize = size;
		}

		private void tip_Draw(object sender, DrawToolTipEventArgs e)
		{
			e.DrawBackground();

			var tip = e.AssociatedControl as GridView;
			if (tip == null)
				return;

			int ps = tip.GetPixels(LineSize != null ? LineSize : new Measure(1, MeasureUnit.Point));
			using (Pen b = new Pen(this.LineColor != null ? this.LineColor.Value : Color.Black, ps))
			{
				b.DashStyle = LineStyle != null ? LineStyle.Value : DashStyle.Solid;
				// One pixel comes off the width and height because DrawRectangle covers one pixel
				// beyond the given size, which would fall outside the bounds.
				e.Graphics.DrawRectangle(b,
					new Rectangle(
						e.Bounds.Location,
						new Size(e.Bounds.Width - 1, e.Bounds.Height - 1)));
			}

			int pixels = tip.GetPixels(Margin != null ? Margin : DEFAULT_MARGIN);

			FontStyle style = Utilities.GetFontStyle(
				fontBold, fontItalic, fontUnderline, fontStrikeout,
				DEFAULT_FONTSTYLE);

			using (Font font = new Font(
				!string.IsNullOrEmpty(this.FontName) ? this.FontName : DEFAULT_FONT,
				this.FontSize != null ? (float)this.FontSize.Value : (float)DEFAULT_FONTSIZE,
				style))
			{
				// NoPrefix keeps an ampersand from being read as a mnemonic marker. Default
				// alignment maps to left and top, as in the grid drawing.
				TextRenderer.DrawText(
					e.Graphics,
					e.ToolTipText,
					font,
					Rectangle.Inflate(e.Bounds, -pixels, -pixels),
					TextColor != null ? TextColor.Value : DEFAULT_TEXTCOLOR,
					TextFormatFlags.NoPadding |
						TextFormatFlags.NoPrefix |
						(this.HorizontalAlignment == HorizontalAlignment.Left ||
						 this.HorizontalAlignment == HorizontalAlignment.Default ?
							TextFormatFlags.Left :
						 this.HorizontalAlignment == HorizontalAlignment.Center ?
							TextFormatFlags.HorizontalCenter :
							TextFormatFlags.Right) |
						 (this.VerticalAlignment == VerticalAlignment.Default ||
						   this.VerticalAlignment == VerticalAlignment.Top ?
								TextFormatFlags.Top :
						   this.VerticalAlignment == VerticalAlignment.Middle ?
								TextFormatFlags.VerticalCenter :
								TextFormatFlags.Bottom));
			}
		}

		/// <summary>
		/// The draw handler is detached before disposal; with no tip shown yet this does nothing.
		/// </summary>
		internal void Hide(Control owner)
		{
			if (tip != null)
			{
				tip.Draw -= tip_Draw;
				tip.Hide(owner);
				tip.Dispose();
			}
		}

		/// <summary>
		/// Gets or sets how the annotation is anchored; only anchoring to a cell is accepted.
		/// </summary>
		public override ObjectAnchor Anchor
		{
			get { return base.Anchor; }
			// Values other than ToCell are ignored without an error, so the annotation always
			// stays anchored to a cell.
			set
			{
				// only allow ToCell
				if (value != ObjectAnchor.ToCell)
					return;

				base.Anchor = value;
			}
		}

		/// <summary>
		/// Gets if the object can be locked to a cell.
		/// </summary>
		public override bool IsLockedToCell
		{
			get { return true; }
		}

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		public string Text
		{
			get { return text; }
			set
			{
				// Null is stored as given; Show substitutes a placeholder for null or empty text.
				if (text == value)
					return;

				string old = text;
				text = value;

				OnPropertyChanged(nameof(Text), old, value);
			}
		}

		/// <summary>
		/// Gets if the annotation has a merged cell that is drawn somewhere else.
		/// </summary>
		private bool IsMergedToOtherCell
		{
			get
			{
				var mergedCell = Worksheet.GetMergedCell(this.FromColumn, this.FromRow);
				if (mergedCell != null)
				{
					// Only a cell inside a merge other than its top-left counts as merged
					// elsewhere.
					if (FromRow != mergedCell.Top || FromColumn != mergedCell.Left)
						return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Gets or sets the automatic delay.
		/// </summary>
		/// <remarks>The AutomaticDelay parameter sets all other delays
		/// to some default values which are proportional to the 
		/// AutomaticDelay. If you want to set the AutomaticDelay 
		/// to its default value (500) again, set it to -1.
		/// </remarks>
		public int AutomaticDelay
		{
			get { return autoDelay; }
			set
			{
				if (autoDelay == value)
					return;

				// -1 restores the default delay and turns the automatic delay off again; any other
				// new value turns it on. Assigning the value already held returns early and leaves
				// the mode unchanged.
				if (value == -1)
				{
					value = DEFAULT_DELAY;
					useAutoDelay = false;
				}
				else
				{
					useAutoDelay = true;
				}

				int old = autoDelay;
				autoDelay = value;

				OnPropertyChanged(nameof(AutomaticDelay), old, value);
			}
		}

		/// <summary>
		/// Gets or sets the AutoPopDelay property.
		/// </summary>
		/// <remarks>If you want to set the AutoPopDelay 
		/// to its default value (5000) again, set it to -1.
		/// </remarks>
		public int AutoPopDelay
		{
			get { return autoPopDelay; }
			set
			{
				if (autoPopDelay == value)
					return;

				// -1 is mapped before it is stored, so the field never holds -1 and Show can
				// compare it with the default.
				if (value == -1)
					value = DEFAULT_DELAY * 10;

				int old = autoPopDelay;
				autoPopDelay = value;

				OnPropertyChanged(nameof(AutoPopDelay), old, value);
			}
		}

		/// <summary>
		/// Gets or sets the InitialDelay property.
		/// </summary>
		/// <remarks>If you want to set the InitialDelay 
		/// to its default value (500) again, set it to -1.
		/// </remarks>
		public int InitialDelay
		{
			get { return initialDelay; }
			set
			{
				if (initialDelay == value)
					return;

				if (value == -1)
					value = DEFAULT_DELAY;

				int old = initialDelay;
				initialDelay = value;

				OnPropertyChanged(nameof(InitialDelay), old, value);
			}
		}

		/// <summary>
		/// Gets or sets the ReshowDelay property.
		/// </summary>
		/// <remarks>If you want to set the ReshowDelay
		/// to its default value (100) again, set it to -1.
		/// </remarks>
		public int ReshowDelay
		{
			get { return reshowDelay; }
			set
			{
				if (reshowDelay == value)
					return;

				// Resets to a fifth of the default delay, the same ratio the constructor uses.
				if (value == -1)
					value = DEFAULT_DELAY / 5;

				int old = reshowDelay;
				reshowDelay = value;

				OnPropertyChanged(nameof(ReshowDelay), old, value);
			}
		}

		/// <summary>
		/// Gets or sets if the annotation is visible even when the 
		/// mouse is not hovering over its cell.
		/// </summary>
		public bool ShowAlways
		{
			get { return showAlways; }
			set
			{
				if (showAlways == value)
					return;

				bool old = showAlways;
				showAlways = value;

				OnPropertyChanged(nameof(ShowAlways), old, value);
			}
		}

		/// <summary>
		/// Gets the parent annotation.
		/// </summary>
		public Annotation Parent
		{
			get { return owner; }
			internal set { owner = value; }
		}

		internal bool IsEditing
		{
			get { return editing; }
			set { editing = value; }
		}

		/// <summary>
		/// Gets or sets the background color of the annotation.
		/// </summary>
		public Color? BackColor
		{
			get { return backColor; }
			set
			{
				if (backColor == value)
					return;

				var old = backColor;
				backColor = value;

				OnPropertyChanged(nameof(BackColor), old, value);
			}
		}

		/// <summary>
		/// Gets or sets the color that will be used for the annotation's text label.
		/// </summary>
		public Color? TextColor
		{
			get { return textColor; }
			set
			{
				if (textColor == value)
					return;

				var old = textColor;
				textColor = value;

				OnPropertyChanged(nameof(TextColor), old, value);
			}
		}

		/// <summary>
		/// Gets or sets the name of the font used to draw the annotation's text.
		/// </summary>
		public string FontName
		{
			get { return fontName; }
			set
			{
				if (fontName == value)
					return;

				string old = fontName;
				fontName = value;

				OnPropertyChanged(nameof(FontName), old, value);
			}
		}


		/// <summary>
		/// Gets or sets the size of the font used to draw the annotation's text.
		/// </summary>
		public double? FontSize
		{
			get { return fontSize; }
			set
			{
				if (fontSize == value)
					return;

				var old = fontSize;
				fontSize = value;

				OnPropertyChanged(nameof(FontSize), old, value);
			}
		}

		/// <summary>
		/// Gets or sets the style of the font used to draw the annotation's text.
		/// </summary>
		public bool? FontBold
		{
			get { return fontBold; }
			set
			{
				if (fontBold == value)
					return;

				var old = fontBold;
				fontBold = value;

				OnPropertyChanged(nameof(FontBold), old, value);
			}
		}

		/// <summary>
		/// Gets or sets the style of the font used to draw the annotation's text.
		/// </summary>
		public bool? FontItalic
		{
			get { return fontItalic; }
			set
			{
				if (fontItalic == value)
					return;

				var old = fontItalic;
				fontItalic = value;

				OnPropertyChanged(nameof(FontItalic), old, value);
			}
		}

		/// <summary>
		/// Gets or sets the style of the font used to draw the annotation's text.
		/// </summary>
		public bool? FontUnderline
		{
			get { return fontUnderline; }
			set
			{
				if (fontUnderline == value)
					return;

				var old = fontUnderline;
				fontUnderline = value;

				OnPropertyChanged(nameof(FontUnderline), old, value);
			}
		}

		/// <summary>
		/// Gets or sets the style of the font used to draw the annotation's text.
		/// </summary>
		public bool? FontStrikeout
		{
			get { return fontStrikeout; }
			set
			{
				if (fontStrikeout == value)
					return;

				var old = fontStrikeout;
				fontStrikeout = value;

				OnPropertyChanged(nameof(FontStrikeout), old, value);
			}
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of the annotation's text.
		/// </summary>
		public HorizontalAlignment HorizontalAlignment
		{
			get { return horzAlign; }
			set
			{
				if (horzAlign == value)
					return;

				var old = horzAlign;
				horzAlign = value;

				OnPropertyChanged(nameof(HorizontalAlignment), old, value);
			}
		}

		/// <summary>
		/// Gets or sets the vertical alignment of the annotation's text.
		/// </summary>
		public VerticalAlignment VerticalAlignment
		{
			get { return vertAlign; }
			set
			{
				if (vertAlign == value)
					return;

				var old = vertAlign;
				vertAlign = value;

				OnPropertyChanged(nameof(VerticalAlignment), old, value);
			}
		}

		/// <summary>
		/// Gets or sets the color of the annotation's indicator.
		/// </summary>
		public Color? IndicatorColor
		{
			get { return indicatorColor; }
			set
			{
				if (indicatorColor == value)
					return;

				var old = indicatorColor;
				indicatorColor = value;

				OnPropertyChanged(nameof(IndicatorColor), old, value);
			}
		}

		/// <summary>
		/// Gets or sets a measure that identifies the annotation's interior margin.
		/// </summary>
		public Measure Margin
		{
			get { return margin; }
			set
			{
				if (object.Equals(margin, value))
					return;

				var old = margin;
				margin = value;

				OnPropertyChanged(nameof(Margin), old, value);
			}
		}

		/// <summary>
		/// Gets or sets whether to use animation when showing or hiding the annotation.
		/// </summary>
		public bool UseAnimation
		{
			get { return useAnimation; }
			set
			{
				if (useAnimation == value)
					return;

				bool old = useAnimation;
				useAnimation = value;

				OnPropertyChanged(nameof(UseAnimation), old, value);
			}
		}

		/// <summary>
		/// Gets or sets whether to use fading when showing or hiding the annotation.
		/// </summary>
		public bool UseFading
		{
			get { return useFading; }
			set
			{
				if (useFading == value)
					return;

				bool old = useFading;
				useFading = value;

				OnPropertyChanged(nameof(UseFading), old, value);
			}
		}

		internal override bool HitTestVisible
		{
			// Only an always-shown note that is not hidden under a merge takes part in
			// hit-testing.
			get
			{
				if (this.IsMergedToOtherCell)
					return false;

				return ShowAlways;
			}
		}

		/// <summary>
		/// Gets whether the object exceeds the normal object bounds.
		/// </summary>
		protected internal override bool ExtendsOutsideBounds
		{
			get
			{
				// The note and its connector are drawn offset from the cell and reach outside it.
				return true;
			}
		}

		/// <summary>
		/// Gets whether anchored objects are repositioned when a cell is merged.
		/// </summary>
		protected internal override bool RegardsMergedCells
		{
			get
			{
				return true;
			}
		}
	}
}
