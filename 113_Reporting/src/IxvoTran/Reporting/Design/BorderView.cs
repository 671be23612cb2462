/*
 * Paints a small preview of a report border and turns clicks near its four edges into LeftClicked,
 * TopClicked, RightClicked and BottomClicked events. OnPaint fills the client area and centres a
 * sample word. It then marks the corners of an inset rectangle with short gray ticks, hands that
 * rectangle and the Border value to Painter.DrawBorder, and frames the whole control with a 3D
 * border in BorderStyle. OnMouseDown rebuilds the same inset rectangle from the same sensor size
 * and BorderWidth, so click zones line up with the drawn edges; changing the inset in one method
 * but not the other would misalign them.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using IxvoTran.Reporting;


namespace IxvoTran.Reporting.Design
{
	/// <summary>
	/// Control used to preview border styles..
	/// </summary>
	[ToolboxItem(false)]
	internal class BorderView : System.Windows.Forms.Control
	{
		// Constructor
		public BorderView()
		{
			// Opaque with AllPaintingInWmPaint and UserPaint skips background erasing, so OnPaint
			// must cover every pixel, which its FillRectangle does; ResizeRedraw is needed because
			// the inset rectangle depends on the client size.
			this.SetStyle (ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle (ControlStyles.Opaque, true);
			this.SetStyle (ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle (ControlStyles.ResizeRedraw, true);
			this.SetStyle (ControlStyles.Selectable, true);
			this.SetStyle (ControlStyles.UserPaint, true);

			this.borderStyle = Border3DStyle.Sunken;
		}


		// Paint event
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			Rectangle rect = this.ClientRectangle;
			Graphics g = e.Graphics;

			// Paint client area
			g.FillRectangle (SystemBrushes.Window, rect);
			StringFormat fmt = new StringFormat();
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Center;
			// Draws a literal sample word, not the control's Text property, which is hidden from
			// the designer below.
			g.DrawString ("Text", this.Font, SystemBrushes.WindowText,
				new RectangleF (rect.X, rect.Y, rect.Width, rect.Height), fmt);
			fmt.Dispose ();

			int sensorSize = 4;
			// The inset on each side is twice the sensor size plus the 3D frame width. For a
			// 100x60 client with Sunken style that is 2*4+2 = 10, giving (10,10,80,40), so ticks
			// and border sit clear of the frame.
			rect.Inflate (-(2*sensorSize+this.BorderWidth), -(2*sensorSize+this.BorderWidth));

			// Draw click sensors
			g.DrawLine (GdiObjects.GrayPen, rect.Left, rect.Top, rect.Left-sensorSize, rect.Top);
			g.DrawLine (GdiObjects.GrayPen, rect.Left, rect.Top, rect.Left, rect.Top-sensorSize);

			g.DrawLine (GdiObjects.GrayPen, rect.Right, rect.Top, rect.Right+sensorSize, rect.Top);
			g.DrawLine (GdiObjects.GrayPen, rect.Right, rect.Top, rect.Right, rect.Top-sensorSize);

			g.DrawLine (GdiObjects.GrayPen, rect.Right, rect.Bottom, rect.Right+sensorSize, rect.Bottom);
			g.DrawLine (GdiObjects.GrayPen, rect.Right, rect.Bottom, rect.Right, rect.Bottom+sensorSize);

			g.DrawLine (GdiObjects.GrayPen, rect.Left, rect.Bottom, rect.Left-sensorSize, rect.Bottom);
			g.DrawLine (GdiObjects.GrayPen, rect.Left, rect.Bottom, rect.Left, rect.Bottom+sensorSize);

			// Draw border
			Painter.DrawBorder (border, g, rect);

			// Draw 3d border style
			ControlPaint.DrawBorder3D (g, this.ClientRectangle, this.BorderStyle);
		}


		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			int sensorSize = 4;
			Rectangle rect = this.ClientRectangle;
			// Same inset as OnPaint. In the 100x60 Sunken example the left zone is
			// FromLTRB(10,10,10,50) inflated by 4, covering x 6 to 13 and y 6 to 53.
			rect.Inflate (-(2*sensorSize+this.BorderWidth), -(2*sensorSize+this.BorderWidth));

			Rectangle region = Rectangle.FromLTRB (rect.Left, rect.Top, rect.Left, rect.Bottom);
			region.Inflate (sensorSize, sensorSize);
			// Zones overlap at the corners, so the order of checks decides: left wins over top,
			// top over right and right over bottom. A click outside every zone raises nothing.
			if (region.Contains (e.X, e.Y))
			{
				this.OnLeftClicked (EventArgs.Empty);
				return;
			}

			region = Rectangle.FromLTRB (rect.Left, rect.Top, rect.Right, rect.Top);
			region.Inflate (sensorSize, sensorSize);
			if (region.Contains (e.X, e.Y))
			{
				this.OnTopClicked (EventArgs.Empty);
				return;
			}

			region = Rectangle.FromLTRB (rect.Right, rect.Top, rect.Right, rect.Bottom);
			region.Inflate (sensorSize, sensorSize);
			if (region.Contains (e.X, e.Y))
			{
				this.OnRightClicked (EventArgs.Empty);
				return;
			}

			region = Rectangle.FromLTRB (rect.Left, rect.Bottom, rect.Right, rect.Bottom);
			region.Inflate (sensorSize, sensorSize);
			if (region.Contains (e.X, e.Y))
			{
				this.OnBottomClicked (EventArgs.Empty);
				return;
			}
		}


		// raises the LeftClicked event
		private void OnLeftClicked (EventArgs e)
		{
			if (this.LeftClicked != null)
				this.LeftClicked (this, e);
		}

		// raises the TopClicked event
		private void OnTopClicked (EventArgs e)
		{
			if (this.TopClicked != null)
				this.TopClicked (this, e);
		}

		// raises the RightClicked event
		private void OnRightClicked (EventArgs e)
		{
			if (this.RightClicked != null)
				this.RightClicked (this, e);
		}

		// raises the BottomClicked event
		private void OnBottomClicked (EventArgs e)
		{
			if (this.BottomClicked != null)
				this.BottomClicked (this, e);
		}


		// properties

		[Category("Appearance")]
		[DefaultValue(typeof(Border3DStyle), "Sunken")]
		[Description("The style of the control border.")]
		public Border3DStyle BorderStyle
		{
			get { return this.borderStyle; }
			set
			{
				// Assigning the current style does nothing; otherwise the repaint also moves the
				// inset and click zones, because BorderWidth follows the style.
				if (this.borderStyle == value)
					return;

				this.borderStyle = value;
				Invalidate ();
			}
		}

		/// <summary>
		/// Frame thickness in pixels that widens the inset: 0 for Adjust and any unlisted value, 1
		/// for the single-edge styles, 2 for the double-edge styles and Flat.
		/// </summary>
		private int BorderWidth
		{
			get
			{
				switch (this.borderStyle)
				{
					case Border3DStyle.Adjust: return 0;
					case Border3DStyle.RaisedOuter:
					case Border3DStyle.SunkenOuter:
					case Border3DStyle.RaisedInner:
					case Border3DStyle.SunkenInner: return 1;
					case Border3DStyle.Raised:
					case Border3DStyle.Etched:
					case Border3DStyle.Bump:
					case Border3DStyle.Sunken:
					case Border3DStyle.Flat: return 2;
				}
				return 0;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Border Border
		{
			get { return this.border; }
			set
			{
				// A same-value assignment skips the repaint; the stored Border is only read when
				// OnPaint passes it to Painter.DrawBorder.
				if (this.border == value)
					return;

				this.border = value;
				Invalidate ();
			}
		}


		// events

		[Category("Action")]
		[Description("Raised when the left border is clicked.")]
		public event EventHandler LeftClicked;

		[Category("Action")]
		[Description("Raised when the top border is clicked.")]
		public event EventHandler TopClicked;

		[Category("Action")]
		[Description("Raised when the right border is clicked.")]
		public event EventHandler RightClicked;

		[Category("Action")]
		[Description("Raised when the bottom border is clicked.")]
		public event EventHandler BottomClicked;


		// fields
		private Border3DStyle borderStyle;
		private Border border;
	}
}
