using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.IO;
using System.Drawing.Text;
using IxvoTran.Drawing;
using IxvoTran.Svg;

namespace IxvoTran.UI.WinForms
{
	[Description("Displays SVG files.")]
	[ToolboxBitmap(typeof(SvgViewer), "SvgViewer")]
	public class SvgViewer : Control
	{
		EventHandler sizeModeChanged;
		EventHandler zoomFactorChanged;
		EventHandler scrollChanged;

		string fileName;
		SvgContent content;
		Size size;
		SizeMode sizeMode = SizeMode.Normal;
		/// <summary>
		/// Zoom is kept as a percentage, so 100 draws the content at its own size and 250 draws it
		/// at 2.5 times that size.
		/// </summary>
		float zoomFactor = 1.0f * 100;

		// scroll
		VScrollBar vScrollBar;
		HScrollBar hScrollBar;
		float scrollX;
		float scrollY;
		bool scrolling;
		PointF startScroll;
		Point anchor;

		private SmoothingMode smoothingMode = SmoothingMode.HighQuality;
		private TextRenderingHint textRenderingHint = TextRenderingHint.SystemDefault;

		#region Lifecycle

		/// <summary>
		/// Initializes a new SVG viewer.
		/// </summary>
		public SvgViewer()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// ResizeRedraw is needed because the layout depends on the client size in every mode.
			SetStyle(ControlStyles.ResizeRedraw, true);

			smoothingMode = SmoothingMode.HighQuality;
			textRenderingHint = TextRenderingHint.SystemDefault;
			zoomFactor = 100;
		}

		#endregion

		#region API

		/// <summary>
		/// Gets or sets SVG file to be displayed.
		/// </summary>
		[DefaultValue("")]
		[Description("The location of the SVG drawing rendered in this control.")]
		[Editor("System.Windows.Forms.Design.FileNameEditor, System.Design",
			  typeof(System.Drawing.Design.UITypeEditor))]
		public string FileName
		{
			get { return fileName; }
			set
			{
				fileName = value;
				Load();
			}
		}

		/// <summary>
		/// Gets SVG document which is rendered inside the graphics surface.
		/// </summary>
		[Browsable(false)]
		public SvgContent Content
		{
			get { return content; }
			set { content = value; }
		}

		internal Rectangle ContentBounds
		{
			get
			{
				if (Content != null)
				{
					var bounds = Content.GetBounds();
					return new Rectangle(
						(int)bounds.X, (int)bounds.Y,
						(int)bounds.Width, (int)bounds.Height);
				}

				return Rectangle.Empty;
			}
		}

		/// <summary>
		/// Gets or sets the positioning of the drawing within the control..
		/// </summary>
		[DefaultValue(SizeMode.Normal)]
		[Description("The positioning of the drawing within the control.")]
		public SizeMode SizeMode
		{
			get { return sizeMode; }
			set
			{
				if (sizeMode != value)
				{
					sizeMode = value;
					// Zoom goes back to 100 on a mode change. If it was already 100, the setter
					// returns early, so the scroll bars are rebuilt here for the new mode.
					ZoomFactor = 1 * 100;
					ResetScrollbars();
					Invalidate();

					if (sizeModeChanged != null)
						sizeModeChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the zoom factor used to scale control content.
		/// </summary>
		[Category("Layout"), DefaultValue(100f)]
		[Description("The zoom factor used to scale control's content.")]
		public float ZoomFactor
		{
			get { return zoomFactor; }
			set
			{
				if (zoomFactor == value)
					return;

				zoomFactor = value;
				// The clamp to 1..1500 runs after the equality check, so a value outside the range
				// is still stored, clamped, and raises the event.
				if (zoomFactor < 1) zoomFactor = 1;
				if (zoomFactor > 1500) zoomFactor = 1500;
				Invalidate();
				// Scroll ranges come from the zoomed bounds, so they have to be rebuilt whenever
				// the zoom changes.
				ResetScrollbars();

				if (zoomFactorChanged != null)
					zoomFactorChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the control's X scroll position.
		/// </summary>
		[Category("Layout"), DefaultValue(0f)]
		[Description("The control's X scroll position.")]
		public float ScrollX
		{
			get { return scrollX; }
			set
			{
				if (scrollX == value) return;

				SetScrollX(value);
				if (hScrollBar != null)
					hScrollBar.Value =
						(int)CoerceScrollValue(scrollX, hScrollBar);
			}
		}

		/// <summary>
		/// Gets or sets the control's Y scroll position.
		/// </summary>
		[Category("Layout"), DefaultValue(0f)]
		[Description("The control's Y scroll position.")]
		public float ScrollY
		{
			get { return scrollY; }
			set
			{
				if (scrollY == value) return;

				SetScrollY(value);
				if (vScrollBar != null)
					vScrollBar.Value =
						(int)CoerceScrollValue(scrollY, vScrollBar);
			}
		}

		/// <summary>
		/// Gets the vertical scroll bar of the viewer.
		/// </summary>
		[Browsable(false)]
		public VScrollBar VScrollBar
		{
			get { return vScrollBar; }
		}

		/// <summary>
		/// Gets the horizontal scroll bar of the viewer.
		/// </summary>
		[Browsable(false)]
		public HScrollBar HScrollBar
		{
			get { return hScrollBar; }
		}

		/// <summary>
		/// Gets or sets whether to use anti-aliasing when rendering the content.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(SmoothingMode.HighQuality)]
		[Description("Anti-aliasing mode.")]
		public SmoothingMode SmoothingMode
		{
			get { return smoothingMode; }
			set
			{
				// Invalid is rejected because it is not a usable rendering mode.
				if (smoothingMode == value || value == SmoothingMode.Invalid)
					return;

				smoothingMode = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the applied text rendering mode.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(TextRenderingHint), "SystemDefault")]
		[Description("Text rendering mode.")]
		public TextRenderingHint TextRenderingHint
		{
			get { return textRenderingHint; }
			set
			{
				if (textRenderingHint == value)
					return;

				textRenderingHint = value;
				Invalidate();
			}
		}


		#endregion

		#region Appearance
		/// <summary>
		/// Occurs when the size mode changes..
		/// </summary>
		[Category("Property Changed")]
		[Description("Raised when SizeMode changes.")]
		public event EventHandler SizeModeChanged
		{
			add { sizeModeChanged += value; }
			remove { sizeModeChanged -= value; }
		}

		/// <summary>
		/// Occurs when the zoom factor changes.
		/// </summary>
		[Category("Property Changed")]
		[Description("Raised when the zoom factor changes.")]
		public event EventHandler ZoomFactorChanged
		{
			add { zoomFactorChanged += value; }
			remove { zoomFactorChanged -= value; }
		}

		/// <summary>
		/// Occurs when the scroll position changes.
		/// </summary>
		[Category("Property Changed")]
		[Description("Raised when the scroll position changes.")]
		public event EventHandler ScrollChanged
		{
			add { scrollChanged += value; }
			remove { scrollChanged -= value; }
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Renders the content of the control.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (Content != null)
			{
				var renderer = new GdiGraphics(e.Graphics);

				renderer.SmoothingMode = SmoothingMode;
				renderer.TextRenderingHint = TextRenderingHint;

				// apply scroll
				renderer.TranslateTransform(-ScrollX, -ScrollY);

				// apply positioning & zoom
				var rect = GetTransformedBounds();
				DrawContent(renderer, rect);

				renderer.ResetTransform();
			}

			base.OnPaint(e);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// The remembered size is only updated outside AutoSize, so switching away from
			// AutoSize restores it in ArrangeContent.
			if (sizeMode != SizeMode.AutoSize)
				size = Size;

			ResetScrollbars();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (Content == null)
				return;

			// mouse was pressed in order to drag
			startScroll = new PointF(ScrollX, ScrollY);
			anchor = e.Location;
			scrolling = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (scrolling)
			{
				var dx = e.Location.X - anchor.X;
				var dy = e.Location.Y - anchor.Y;

				// The offset is measured from the drag start rather than from the previous move,
				// so error does not build up. Moving the mouse right lowers ScrollX, so the
				// drawing follows the cursor.
				ScrollWithinBounds(startScroll.X - dx, startScroll.Y - dy);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			scrolling = false;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Loads and displays the SVG file associated with the control.
		/// </summary>
		public void Load()
		{
			// A new document is created even when no file name is set, so Content is never null
			// after Load.
			Content = new SvgContent();
			if (!string.IsNullOrEmpty(FileName))
				Content.Parse(FileName);

			ZoomFactor = 100;
			// The setter returns early when the zoom already is 100, so the bars are rebuilt here
			// for the new drawing.
			ResetScrollbars();

			Invalidate();
		}

		/// <summary>
		/// Loads a SVG file.
		/// </summary>
		/// <param name="filename">Path to the file which should be loaded.</param>
		public void Load(string filename)
		{
			FileName = filename;
		}

		/// <summary>
		/// Zooms in the presentation.
		/// </summary>
		public void ZoomIn()
		{
			// The step size depends on the current zoom: 1 below 10, 5 below 20, otherwise 10. For
			// example, 100 becomes 110.
			if (ZoomFactor < 10)
				ZoomFactor += 1;
			else if (ZoomFactor < 20)
				ZoomFactor += 5;
			else
				ZoomFactor += 10;
		}

		/// <summary>
		/// Zooms out the presentation.
		/// </summary>
		public void ZoomOut()
		{
			// Mirrors ZoomIn, so 15 becomes 10 and then 9.
			if (ZoomFactor > 20)
				ZoomFactor -= 10;
			else if (ZoomFactor > 10)
				ZoomFactor -= 5;
			else
				ZoomFactor -= 1;
		}

		/// <summary>
		/// Scrolls the image to the specified position.
		/// </summary>
		/// <param name="x">X coordinate.</param>
		/// <param name="y">Y coordinate.</param>
		public void ScrollTo(float x, float y)
		{
			// An axis without a scroll bar cannot be scrolled, so dragging does nothing when the
			// content fits.
			if (hScrollBar != null) ScrollX = x;
			if (vScrollBar != null) ScrollY = y;
		}

		#endregion

		#region Implementation

		internal void DrawContent(IGraphics graphics, RectangleF cliprect)
		{
			// Uses the field directly, so content must not be null. OnPaint checks this before
			// calling.
			content.Draw(graphics, cliprect);
		}

		internal RectangleF ArrangeContent()
		{
			if (this.SizeMode == SizeMode.AutoSize)
			{
				// In AutoSize mode, arranging resizes the control to fit the content. Because
				// painting calls this through GetTransformedBounds, painting can change Size.
				Size = new Size(ContentBounds.Width, ContentBounds.Height);

				return new RectangleF(
					ClientRectangle.X,
					ClientRectangle.Y,
					ContentBounds.Width,
					ContentBounds.Height);
			}
			else
			{
				Size = size;

				if (this.SizeMode == SizeMode.Normal)
				{
					return new RectangleF(
						ClientRectangle.X,
						ClientRectangle.Y,
						ContentBounds.Width,
						ContentBounds.Height);
				}
				else if (this.SizeMode == SizeMode.Center)
				{
					// Integer division. Content larger than the client gets negative offsets, so
					// it overflows equally on both sides.
					return new RectangleF(
						ClientRectangle.X + (ClientRectangle.Width - ContentBounds.Width) / 2,
						ClientRectangle.Y + (ClientRectangle.Height - ContentBounds.Height) / 2,
						ContentBounds.Width,
						ContentBounds.Height);
				}
				else if (this.SizeMode == SizeMode.Zoom)
				{
					// The smaller ratio keeps the aspect ratio. For example, a 400x300 client and
					// 800x400 content give ratio 0.5, so the content is drawn at 400x200 with X 0
					// and Y 50.
					float ratio = Math.Min((float)ClientRectangle.Width / ContentBounds.Width,
						(float)ClientRectangle.Height / ContentBounds.Height);

					RectangleF ret = RectangleF.Empty;
					ret.Width = (float)(int)(ContentBounds.Width * ratio);
					ret.Height = (float)(int)(ContentBounds.Height * ratio);
					ret.X = (ClientRectangle.Width - ret.Width) / 2;
					ret.Y = (ClientRectangle.Height - ret.Height) / 2;

					return ret;
				}
				else
					return ClientRectangle;
			}
		}

		// calculate the transformed rect of the content
		internal Rectangle GetTransformedBounds()
		{
			float zoom = (float)ZoomFactor / 100;

			GraphicsPath path = new GraphicsPath();
			RectangleF rect = ArrangeContent();
			path.AddRectangle(rect);
			Matrix matrix = new Matrix();

			// apply zoom
			if (SizeMode == SizeMode.Center ||
				SizeMode == SizeMode.Zoom)
			{
				matrix.Translate(
					(ClientRectangle.X + ClientRectangle.Width) / 2,
					(ClientRectangle.Y + ClientRectangle.Height) / 2);
			}

			// Matrix calls prepend by default, so points are first shifted so the client center is
			// the origin, then scaled, then shifted back. With a 400-pixel client (center 200),
			// zoom 2 turns content spanning 100..300 into 0..400.
			matrix.Scale(zoom, zoom);

			if (SizeMode == SizeMode.Center ||
				SizeMode == SizeMode.Zoom)
			{
				matrix.Translate(
					-(ClientRectangle.X + ClientRectangle.Width) / 2,
					-(ClientRectangle.Y + ClientRectangle.Height) / 2);
			}

			path.Transform(matrix);
			matrix.Dispose();
			RectangleF bounds = path.GetBounds();
			path.Dispose();

			return new Rectangle(
				(int)bounds.X, (int)bounds.Y,
				(int)bounds.Width, (int)bounds.Height);
		}

		// add/remove scrollbars
		private void AddHScrollBar()
		{
			// scroll bar
			if (hScrollBar == null)
			{
				hScrollBar = new HScrollBar();
				hScrollBar.Dock = DockStyle.Bottom;

				hScrollBar.Scroll += new ScrollEventHandler(OnScroll);
				Controls.Add(hScrollBar);
			}
		}

		private void AddVScrollBar()
		{
			// scroll bar
			if (vScrollBar == null)
			{
				vScrollBar = new VScrollBar();
				vScrollBar.Dock = DockStyle.Right;

				vScrollBar.Scroll += new ScrollEventHandler(OnScroll);
				Controls.Add(vScrollBar);
			}
		}

		private void RemoveHScrollBar()
		{
			if (hScrollBar != null)
			{
				Controls.Remove(hScrollBar);
				hScrollBar.Scroll -= new ScrollEventHandler(OnScroll);
				hScrollBar.Dispose();
			}
			hScrollBar = null;
			// Raises ScrollChanged every time, even when the bar was already gone and the scroll
			// was already 0.
			SetScrollX(0);
		}

		private void RemoveVScrollBar()
		{
			if (vScrollBar != null)
			{
				Controls.Remove(vScrollBar);
				vScrollBar.Scroll -= new ScrollEventHandler(OnScroll);
				vScrollBar.Dispose();
			}
			vScrollBar = null;
			SetScrollY(0);
		}

		private void ResetScrollbars()
		{
			Rectangle rectangle = GetTransformedBounds();

			// The bars are removed when the content fits. Removing a bar also resets that axis's
			// scroll to 0.
			if (ClientRectangle.Contains(rectangle))
			{
				RemoveHScrollBar();
				RemoveVScrollBar();
				return;
			}

			// building
			if (ClientRectangle.Width < rectangle.Width)
			{
				AddHScrollBar();

				hScrollBar.Minimum = rectangle.Left;
				hScrollBar.LargeChange = ClientRectangle.Width;
				hScrollBar.Maximum = rectangle.Right;
				hScrollBar.Value = (int)CoerceScrollValue(ScrollX, hScrollBar);
			}
			else
				RemoveHScrollBar();

			// building
			if (ClientRectangle.Height < rectangle.Height)
			{
				AddVScrollBar();

				vScrollBar.Minimum = rectangle.Top;
				vScrollBar.LargeChange = ClientRectangle.Height;
				vScrollBar.Maximum = rectangle.Bottom;
				vScrollBar.Value = (int)CoerceScrollValue(ScrollY, vScrollBar);
			}
			else
				RemoveVScrollBar();

			if (hScrollBar != null && vScrollBar != null)
			{
				// When both bars are shown, each range is extended by the other bar's thickness so
				// the strip hidden under the other bar can still be scrolled into view.
				hScrollBar.Maximum += vScrollBar.Width;
				vScrollBar.Maximum += hScrollBar.Height;
			}

			// Maximum - LargeChange + 1 is the highest value a user can reach on a WinForms scroll
			// bar. The scroll offset is pulled back to it after the range shrinks.
			if (hScrollBar != null && scrollX != 0)
			{
				SetScrollX(Math.Min(hScrollBar.Value,
					hScrollBar.Maximum - hScrollBar.LargeChange + 1));
			}
			if (vScrollBar != null && scrollY != 0)
			{
				SetScrollY(Math.Min(vScrollBar.Value,
					vScrollBar.Maximum - vScrollBar.LargeChange + 1));
			}
		}

		/// <summary>
		/// Setting ScrollBar.Value outside Minimum..Maximum throws, so every value written to a bar
		/// goes through this clamp.
		/// </summary>
		private static float CoerceScrollValue(float value, ScrollBar scroll)
		{
			return Math.Min(Math.Max(value, scroll.Minimum), scroll.Maximum);
		}

		private void SetScrollX(float value)
		{
			scrollX = value;
			Invalidate();

			if (scrollChanged != null)
				scrollChanged(this, EventArgs.Empty);
		}

		private void SetScrollY(float value)
		{
			scrollY = value;
			Invalidate();

			if (scrollChanged != null)
				scrollChanged(this, EventArgs.Empty);
		}

		internal void ScrollWithinBounds(float toX, float toY)
		{
			Rectangle rect = GetTransformedBounds();

			// Keeps the viewport inside the zoomed drawing. When the drawing is narrower than the
			// client, Math.Max pins the position to the drawing's left or top edge.
			if (toX < rect.Left)
				toX = rect.Left;
			if (toX > rect.Right - ClientRectangle.Width)
				toX = Math.Max(rect.Right - ClientRectangle.Width, rect.Left);
			if (toY < rect.Top)
				toY = rect.Top;
			if (toY > rect.Bottom - ClientRectangle.Height)
				toY = Math.Max(rect.Bottom - ClientRectangle.Height, rect.Top);

			ScrollTo(toX, toY);
		}

		private void OnScroll(object sender, ScrollEventArgs e)
		{
			if (sender == hScrollBar)
			{
				// The bar's own value is already within its range. Calling SetScrollX here,
				// instead of the ScrollX property, avoids writing the value back to the bar.
				SetScrollX(e.NewValue);
			}
			if (sender == vScrollBar)
			{
				SetScrollY(e.NewValue);
			}
		}
		#endregion
	}
}
