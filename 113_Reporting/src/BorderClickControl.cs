using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using IxvoTran.Reporting;

/// <summary>
/// Design-time control that shows a size chart with corner marks and raises a separate event for
/// whichever border side is clicked.
/// </summary>
[ToolboxItem(false)]
class BorderClickControl : Control
{
	#region Private Members

	EventHandler leftClicked;
	EventHandler topClicked;
	EventHandler rightClicked;
	EventHandler bottomClicked;

	Border3DStyle borderStyle;
	Border border;

	#endregion

	/// <summary>
	/// Initializes a new instance of BorderClickControl.
	/// </summary>
	public BorderClickControl()
	{
		// Opaque plus user painting means OnPaint must fill the whole client area itself; the
		// window background is never erased first.
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		SetStyle(ControlStyles.Opaque, true);
		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		// Repaint on every resize, since the inner border rectangle is derived from the current
		// client size.
		SetStyle(ControlStyles.ResizeRedraw, true);
		SetStyle(ControlStyles.Selectable, true);
		SetStyle(ControlStyles.UserPaint, true);

		borderStyle = Border3DStyle.Sunken;
	}

	#region Protected Methods

	/// <summary>
	/// Renders the control.
	/// </summary>
	/// <param name="e">Event data.</param>
	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint (e);

		Rectangle bounds = ClientRectangle;
		Graphics g = e.Graphics;
		g.FillRectangle(SystemBrushes.Window, bounds);

		StringFormat sf = new StringFormat();
		sf.Alignment = StringAlignment.Center;
		sf.LineAlignment = StringAlignment.Center;
		g.DrawString(Strings.SizeChart, this.Font, SystemBrushes.WindowText, 
			new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height), 
			sf);
		sf.Dispose();

		// The inner rectangle sits two indents plus the 3D border width inside the client area;
		// with the default sunken style that is 2*4+2 = 10 pixels per side.
		int indent = 4;
		// OnMouseDown repeats this inset, so both must change together or clicks stop matching the
		// drawn sides.
		bounds.Inflate(-2 * indent - BorderWidth, -2 * indent - BorderWidth);
				
		// Top left corner
		g.DrawLine(DrawingPalette.GrayPen, bounds.Left, bounds.Top, bounds.Left - indent, bounds.Top);
		g.DrawLine(DrawingPalette.GrayPen, bounds.Left, bounds.Top, bounds.Left, bounds.Top - indent);

		// Top right corner
		g.DrawLine(DrawingPalette.GrayPen, bounds.Right, bounds.Top, bounds.Right + indent, bounds.Top);
		g.DrawLine(DrawingPalette.GrayPen, bounds.Right, bounds.Top, bounds.Right, bounds.Top - indent);

		// Bottom right corner
		g.DrawLine(DrawingPalette.GrayPen, bounds.Right, bounds.Bottom, bounds.Right + indent, bounds.Bottom);
		g.DrawLine(DrawingPalette.GrayPen, bounds.Right, bounds.Bottom, bounds.Right, bounds.Bottom + indent);

		// Bottom left corner
		g.DrawLine(DrawingPalette.GrayPen, bounds.Left, bounds.Bottom, bounds.Left - indent, bounds.Bottom);
		g.DrawLine(DrawingPalette.GrayPen, bounds.Left, bounds.Bottom, bounds.Left, bounds.Bottom + indent);

		// Drawn after the corner marks and text so the report border lies on top of them.
		Painter.DrawBorder(border, g, bounds);

		// The 3D frame is drawn last over the full client rectangle, outside the inset area.
		ControlPaint.DrawBorder3D(g, ClientRectangle, borderStyle);
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown (e);

		int indent = 4;
		Rectangle bounds = ClientRectangle;
		bounds.Inflate(-2 * indent - BorderWidth, -2 * indent - BorderWidth);

		// Each hit area is built from left, top, right and bottom coordinates so it spans the
		// side line from one end to the other.
		Rectangle leftLine = Rectangle.FromLTRB(bounds.Left, bounds.Top, bounds.Left, bounds.Bottom);
		// Inflating by the indent gives a band of 4 pixels on each side of the line so a click
		// need not land exactly on it.
		leftLine.Inflate(indent, indent);
		// The tests overlap at the corners; left wins over top, top over right, right over bottom,
		// and only one event fires per click.
		if (leftLine.Contains(e.X, e.Y))
		{
			OnLeftClicked(EventArgs.Empty);
			return;
		}

		Rectangle topLine = Rectangle.FromLTRB(bounds.Left, bounds.Top, bounds.Right, bounds.Top);
		topLine.Inflate(indent, indent);
		if (topLine.Contains(e.X, e.Y))
		{
			OnTopClicked(EventArgs.Empty);
			return;
		}

		Rectangle rightLine = Rectangle.FromLTRB(bounds.Right, bounds.Top, bounds.Right, bounds.Bottom);
		rightLine.Inflate(indent, indent);
		if (rightLine.Contains(e.X, e.Y))
		{
			OnRightClicked(EventArgs.Empty);
			return;
		}

		Rectangle bottomLine = Rectangle.FromLTRB(bounds.Left, bounds.Bottom, bounds.Right, bounds.Bottom);
		bottomLine.Inflate(indent, indent);
		if (bottomLine.Contains(e.X, e.Y))
		{
			OnBottomClicked(EventArgs.Empty);
			return;
		}
	}

	private void OnLeftClicked(EventArgs e)
	{
		if (leftClicked != null)
			leftClicked(this, e);
	}

	private void OnTopClicked(EventArgs e)
	{
		if (topClicked != null)
			topClicked(this, e);
	}

	private void OnRightClicked(EventArgs e)
	{
		if (rightClicked != null)
			rightClicked(this, e);
	}

	private void OnBottomClicked(EventArgs e)
	{
		if (bottomClicked != null)
			bottomClicked(this, e);
	}

	#endregion

	#region Public Properties

	/// <summary>
	/// Gets or sets the style of the control border.
	/// </summary>
	[Category("Appearance")]
	[Description("The style of the control border.")]
	[DefaultValue(typeof(Border3DStyle), "Sunken")]
	public Border3DStyle BorderStyle
	{
		get { return borderStyle; }
		set
		{
			if (borderStyle == value)
				return;

			borderStyle = value;
			Invalidate();
		}
	}

	/// <summary>
	/// Gets the width of the control border.
	/// </summary>
	int BorderWidth
	{
		// Pixel thickness of each Border3DStyle, used to keep the inner rectangle clear of the 3D
		// frame; unlisted styles count as 0.
		get
		{
			switch (borderStyle)
			{
				case Border3DStyle.RaisedOuter:
				case Border3DStyle.SunkenOuter:
				case Border3DStyle.RaisedInner:
				case Border3DStyle.SunkenInner:
					return 1;
				case Border3DStyle.Raised:
				case Border3DStyle.Etched:
				case Border3DStyle.Bump:
				case Border3DStyle.Sunken:
				case Border3DStyle.Flat:
					return 2;
				default:
					return 0;
			}
		}
	}

	#endregion

	#region Design Time Members

	/// <summary>
	/// Gets or sets the text associated with this control.
	/// </summary>
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public new string Text
	{
		get { return base.Text; }
		set { base.Text = value; }
	}

	/// <summary>
	/// Gets or sets the border.
	/// </summary>
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public Border Border
	{
		get { return border; }
		set
		{
			if (border == value)
				return;

			border = value;
			Invalidate();
		}
	}

	/// <summary>
	/// Raised when the left border is clicked.
	/// </summary>
	[Category("Action")]
	[Description("Raised when the left border is clicked.")]
	public event EventHandler LeftClicked
	{
		add { leftClicked += value; }
		remove { leftClicked -= value; }
	}

	/// <summary>
	/// Raised when the top border is clicked.
	/// </summary>
	[Category("Action")]
	[Description("Raised when the top border is clicked.")]
	public event EventHandler TopClicked
	{
		add { topClicked += value; }
		remove { topClicked -= value; }
	}

	/// <summary>
	/// Raised when the right border is clicked.
	/// </summary>
	[Category("Action")]
	[Description("Raised when the right border is clicked.")]
	public event EventHandler RightClicked
	{
		add { rightClicked += value; }
		remove { rightClicked -= value; }
	}

	/// <summary>
	/// Raised when the bottom border is clicked.
	/// </summary>
	[Category("Action")]
	[Description("Raised when the bottom border is clicked.")]
	public event EventHandler BottomClicked
	{
		add { bottomClicked += value; }
		remove { bottomClicked -= value; }
	}

	#endregion
}
