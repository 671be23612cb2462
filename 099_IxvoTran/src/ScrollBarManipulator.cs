using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Commands;
using IxvoTran.Diagramming.Manipulators;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
#if !MAUI
using Brush = IxvoTran.Drawing.Brush;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using HatchBrush = IxvoTran.Drawing.HatchBrush;
#endif
using IGraphics = IxvoTran.Drawing.IGraphics;
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
using GdiSolidBrush = IxvoTran.Drawing.SolidBrush;
#else
using GdiBrush = System.Drawing.Brush;
using GdiSolidBrush = System.Drawing.SolidBrush;
#endif

[ToolboxItem(false)]
internal class ScrollBarManipulator
	: Manipulator
{
	private IxvoTran.Diagramming.Commands.Command scrolling;

	private bool isHorizontal;

	private EventHandler valueChanged;
	private EventHandler backColorChanged;
	private EventHandler backgroundImageChanged;
	private EventHandler click;
	private EventHandler doubleClick;
	private EventHandler foreColorChanged;
	private EventHandler imeModeChanged;
	private EventHandler textChanged;
	private EventHandler fontChanged;

	const int SERIALIZATION_VERSION = 4;

	private bool autoHide = false;

	#region private members
	private float minimum = 0;

	private float maximum = 100;

	private float largeChange = 10;

	private float smallChange = 1;

	private float value = 0;

	private float lastValue = 0;

	private Brush backBrush;
	private Brush backBrushDark;
	private Color borderColor;
	private Brush fillBrush;
	private Brush fillBrushOver;
	private Brush fillBrushDown;

#if MAUI && !XAMARIN
	private Color borderColorDisabled = Microsoft.Maui.Graphics.Colors.Red;
#else
	private Color borderColorDisabled = Color.Red;
#endif
	private Brush backBrushDisabled;
	private Brush fillBrushDisabled;

	private ThumbState thumbState;

	private PointF trackMouseOffset;
	private PointF barMouseOffset;

	private PointF mouseCurrent;

	private SizeF buttonSize;
	private Permissions scrollingPart;

	private class ButtonStyle
	{
		PointF location;
		SizeF size;
		Color borderColor;
		Brush fillBrush = new LinearGradientBrush(
			Color.White,
			Color.FromArgb(198, 206, 218),
			60);
		Brush fillBrushOver;
		Brush fillBrushDown;

		Color borderColorDisabled;
		Brush fillBrushDisabled;

		public PointF Location
		{
			get { return location; }
			set { location = value; }
		}

		public SizeF Size
		{
			get { return size; }
			set { size = value; }
		}

		public Color BorderColor
		{
			get { return borderColor; }
			set { borderColor = value; }
		}

		public Brush FillBrush
		{
			get { return fillBrush; }
			set { fillBrush = value; }
		}

		public Brush FillBrushOver
		{
			get { return fillBrushOver; }
			set { fillBrushOver = value; }
		}

		public Brush FillBrushDown
		{
			get { return fillBrushDown; }
			set { fillBrushDown = value; }
		}

		public Color BorderColorDisabled
		{
			get { return borderColorDisabled; }
			set { borderColorDisabled = value; }
		}

		public Brush FillBrushDisabled
		{
			get { return fillBrushDisabled; }
			set { fillBrushDisabled = value; }
		}
	}

	private ButtonStyle decrement = new ButtonStyle();
	private ButtonStyle increment = new ButtonStyle();

	#endregion

	[Flags]
	internal enum ThumbState
	{
		None = 0,
		Hovered = 1,
		Dragging = 2,
	}

	Permissions paintArrow;
	protected internal ScrollBarManipulator(DiagramNode node, bool isHorizontal)
		: base(node)
	{
		this.isHorizontal = isHorizontal;

		minimum = 0;
		maximum = 100;
		largeChange = 10;
		smallChange = 1;
		value = 0;
		lastValue = 0;

		backBrush = new LinearGradientBrush(
			Color.FromArgb(237, 245, 255),
			Color.FromArgb(242, 242, 242), 0);
		backBrushDark = new SolidBrush(Color.FromArgb(182, 183, 198));

		fillBrush = new LinearGradientBrush(
			Color.White,
			Color.FromArgb(198, 206, 218), 0);

		fillBrushOver = new SolidBrush(Color.LightSalmon);
		fillBrushDown = new LinearGradientBrush(
			Color.FromArgb(188, 196, 208), Color.FromArgb(232, 232, 232), 0);
#if MAUI && !XAMARIN
		borderColorDisabled = Microsoft.Maui.Graphics.Colors.Red;
#else
		borderColorDisabled = Color.Red;
#endif

		backBrushDisabled = new SolidBrush(Color.DarkGray);
		fillBrushDisabled = new SolidBrush(Color.DarkSalmon);

		decrement = new ButtonStyle();
		increment = new ButtonStyle();

		LayoutButtons();
	}

	/// <summary>
	/// This raises each stored appearance event once. It is called at the end of construction, when
	/// no handlers are attached yet.
	/// </summary>
	private void LayoutButtons()
	{
		if (backColorChanged != null)
			backColorChanged(this, EventArgs.Empty);
		if (backgroundImageChanged != null)
			backgroundImageChanged(this, EventArgs.Empty);
		if (click != null)
			click(this, EventArgs.Empty);
		if (doubleClick != null)
			doubleClick(this, EventArgs.Empty);
		if (foreColorChanged != null)
			foreColorChanged(this, EventArgs.Empty);
		if (imeModeChanged != null)
			imeModeChanged(this, EventArgs.Empty);
		if (textChanged != null)
			textChanged(this, EventArgs.Empty);
		if (fontChanged != null)
			fontChanged(this, EventArgs.Empty);
	}


	public override void Draw(IxvoTran.Drawing.IGraphics graph)
	{
		// The thumb rectangle is taken before Hidden is set, so GetTumblerRect still refreshes
		// Maximum and LargeChange from the shape when the bar ends up hidden.
		RectangleF barBounds = GetAdjustedBarRect();

		// Visibility is recomputed on every draw: with AutoHide on, the bar hides once the whole
		// range fits in one page and the position is at the start. Mouse handlers check Hidden, so
		// a hidden bar also stops taking input until the next draw shows it again.
		this.Hidden = AutoHide && Maximum <= LargeChange && Value == 0;
		if (Hidden)
			return;

		RectangleF scrollBounds = GetScrollBounds();

		using (GdiBrush scrollBrush = (this.Enabled) ?
			this.backBrush.CreateGdiBrush(scrollBounds) :
			this.backBrushDisabled.CreateGdiBrush(scrollBounds))
		{
			graph.FillRectangle(scrollBrush, scrollBounds);
		}

		DrawScrollArrows(graph);

		if (scrollingPart != Permissions.Normal)
		{
			RectangleF scrolling = RectangleF.Empty;
			if ((scrollingPart & Permissions.Dir1) > 0)
			{
				if (isHorizontal)
					scrolling = new RectangleF(
						scrollBounds.Left, barBounds.Bottom,
						scrollBounds.Width, scrollBounds.Bottom - barBounds.Bottom);
				else
					scrolling = new RectangleF(
						barBounds.Right, scrollBounds.Top,
						scrollBounds.Right - barBounds.Right, scrollBounds.Height);
			}
			else if ((scrollingPart & Permissions.Dir2) > 0)
			{
				if (isHorizontal)
					scrolling = new RectangleF(scrollBounds.Left, scrollBounds.Top,
						scrollBounds.Width, barBounds.Top - scrollBounds.Top);
				else
					scrolling = new RectangleF(
						scrollBounds.Left, scrollBounds.Top,
						barBounds.Left - scrollBounds.Left, scrollBounds.Height);
			}

			// The pressed-side highlight covers the track between the thumb and the end being
			// paged toward.
			GdiBrush darkBrush = this.backBrushDark.CreateGdiBrush(scrolling);
			graph.FillRectangle(darkBrush, scrolling);
			darkBrush.Dispose();
		}

		if (barBounds.Width > 0 && barBounds.Height > 0)
		{
			GdiBrush fill;
			if (!this.Enabled)
				fill = this.fillBrushDisabled.CreateGdiBrush(barBounds);
			else if ((thumbState & ThumbState.Dragging) > 0)
			{
				fill = this.fillBrushDown.CreateGdiBrush(barBounds);
			}
			else if ((thumbState & ThumbState.Hovered) > 0)
			{
				fill = this.fillBrushOver.CreateGdiBrush(barBounds);
			}
			else
			{
				fill = this.fillBrush.CreateGdiBrush(barBounds);
			}

			graph.FillRectangle(fill, barBounds);
			fill.Dispose();

			// The outline is drawn one unit smaller so its right and bottom edges stay inside the
			// filled area. The grip rectangle adds the unit back.
			barBounds.Width -= 1;
			barBounds.Height -= 1;

			using (Pen barBorderPen =
				new Pen(this.Enabled ? borderColor : borderColorDisabled))
			{
				graph.DrawRectangle(barBorderPen,
					barBounds.Left, barBounds.Y, barBounds.Width, barBounds.Height);
			}
			IxvoTran.Drawing.Pen pen = new IxvoTran.Drawing.Pen(new HatchBrush(
				HatchStyle.Percent50, Color.Black, Color.Transparent), 0);
			using (Pen barGripPen = pen.CreateGdiPen(graph))
			{
				graph.DrawRectangle(barGripPen,
					barBounds.X, barBounds.Y,
					barBounds.Width + 1, barBounds.Height + 1);
			}
		}
	}

	private void DrawScrollArrows(IGraphics graph)
	{
		RectangleF first, second;
		float midV;
		float top, bot;
		GdiBrush firstFill, secondFill;

		if (isHorizontal)
		{
			first = GetRectangle1();
			midV = first.Top + first.Height / 3.0F;
			bot = first.Top + first.Height * 2.0F / 3.0F;
			float left = first.Left + first.Width / 5.0F;
			float mid = first.Left + first.Width / 2.0F;
			float right = first.Left + first.Width * 4.0F / 5.0F;

			firstFill = decrement.FillBrush.CreateGdiBrush(first);
			graph.FillRectangle(firstFill, first);
			firstFill.Dispose();

			GraphicsPath lPath = new GraphicsPath();
			lPath.AddLine(
				new PointF(mid, midV),
				new PointF(right, bot));
			lPath.AddLine(
				new PointF(right, bot),
				new PointF(left, bot));
			lPath.CloseFigure();
			lPath.FillMode = FillMode.Winding;
			GdiSolidBrush darkFill = new GdiSolidBrush(Color.FromArgb(80, 80, 80));
			graph.FillPath(darkFill, lPath);
			lPath.Dispose();

			Pen borderPen = IxvoTran.Utilities.NewPen(
				Color.FromArgb(140, 140, 120), 0, graph);
			graph.DrawRectangle(borderPen,
				first.Left, first.Top, first.Width, first.Height);

			second = GetRectangle2();
			midV = second.Top + second.Height / 3.0F;
			bot = second.Top + (second.Height) * 2.0F / 3.0F;
			left = second.Left + second.Width / 5.0F;
			mid = second.Left + second.Width / 2.0F;
			right = second.Left + second.Width * 4.0F / 5.0F;
			secondFill = increment.FillBrush.CreateGdiBrush(second);
			graph.FillRectangle(secondFill, second);
			secondFill.Dispose();

			GraphicsPath rPath = new GraphicsPath();
			rPath.AddLine(
				new PointF(left, midV),
				new PointF(right, midV));
			rPath.AddLine(
				new PointF(right, midV),
				new PointF(mid, bot));
			rPath.CloseFigure();
			rPath.FillMode = FillMode.Winding;
			graph.FillPath(darkFill, rPath);

			darkFill.Dispose();
			rPath.Dispose();
			graph.DrawRectangle(borderPen,
				second.Left, second.Top, second.Width, second.Height);
			borderPen.Dispose();
		}
		else
		{
			first = GetRectangle1();
			float left = first.Left + first.Width / 3.0F;
			float right = first.Left + first.Width * 2.0F / 3.0F;
			top = first.Top + first.Height / 5.0F;
			float mid = first.Top + first.Height / 2.0F;
			float bottom = first.Top + first.Height * 4.0F / 5.0F;
			firstFill = decrement.FillBrush.CreateGdiBrush(first);
			graph.FillRectangle(firstFill, first);
			firstFill.Dispose();
			GraphicsPath uPath = new GraphicsPath();
			uPath.AddLine(new PointF(left, mid), new PointF(right, bottom));
			uPath.AddLine(new PointF(right, bottom), new PointF(right, top));
			uPath.CloseFigure();
			uPath.FillMode = FillMode.Winding;

			GdiSolidBrush darkFill = new GdiSolidBrush(Color.FromArgb(80, 80, 80));
			graph.FillPath(darkFill, uPath);
			uPath.Dispose();

			Pen borderPen = IxvoTran.Utilities.NewPen(Color.FromArgb(140, 140, 120),
				0, graph);

			graph.DrawRectangle(borderPen,
				first.Left, first.Top, first.Width, first.Height);

			second = GetRectangle2();
			left = second.Left + second.Width / 3.0F;
			right = second.Left + second.Width * 2.0F / 3.0F;
			top = second.Top + second.Height / 5.0F;
			mid = second.Top + second.Height / 2.0F;
			bottom = second.Top + second.Height * 4.0F / 5.0F;
			secondFill = increment.FillBrush.CreateGdiBrush(second);
			graph.FillRectangle(secondFill, second);
			secondFill.Dispose();

			GraphicsPath dPath = new GraphicsPath();
			dPath.AddLine(new PointF(left, top), new PointF(left, bottom));
			dPath.AddLine(new PointF(left, bottom), new PointF(right, mid));
			dPath.CloseFigure();
			dPath.FillMode = FillMode.Winding;

			graph.FillPath(darkFill, dPath);
			darkFill.Dispose();
			dPath.Dispose();
			graph.DrawRectangle(borderPen,
				second.Left, second.Top, second.Width, second.Height);
			borderPen.Dispose();
		}
	}

	public override void OnMouseDown(PointF pt)
	{
		if (Hidden)
			return;

		base.OnMouseDown(pt);

		if (Item is DiagramNode)
			pt = ((DiagramNode)Item).PointToNode(pt);

		RectangleF bounds = GetScrollRect();
		RectangleF scrollBounds = GetScrollBounds();
		RectangleF barBounds = GetTumblerRect();

		if (bounds.Contains(pt.X, pt.Y) &&
			scrollBounds.Contains(pt.X, pt.Y))
		{
			// The press only counts inside both the bar rectangle and the track. Clicks on the
			// arrow buttons are handled in OnClick.
			if (barBounds.Contains(pt.X, pt.Y))
			{
				// Both offsets start out equal, so the first adjusted rectangle matches the
				// committed thumb. The scroll command is opened at the start of the drag and
				// recorded as one undo step at mouse up.
				thumbState |= ThumbState.Dragging;
				trackMouseOffset = new PointF(
					pt.X - barBounds.X, pt.Y - barBounds.Y);
				barMouseOffset = new PointF(
					pt.X - barBounds.X, pt.Y - barBounds.Y);

				Scrollable scrollable = Item as Scrollable;
				if (scrollable != null)
					scrolling = scrollable.CreateScrollCommand();
			}
			InvalidateOwner();
		}
	}

	protected void InvalidateOwner()
	{
		if(Item != null)
			if (Item.Parent != null)
				Item.Parent.Invalidate(Item.BoundsStorage);
	}


	public override void OnMouseMove(PointF pt)
	{
		if (Hidden)
			return;

		base.OnMouseMove(pt);

		if (Item is DiagramNode)
			pt = ((DiagramNode)Item).PointToNode(pt);

		RectangleF barBounds = GetTumblerRect();
		barMouseOffset = new PointF(
			pt.X - barBounds.X, pt.Y - barBounds.Y);

		mouseCurrent = new PointF(pt.X, pt.Y);

		if ((thumbState & ThumbState.Dragging) > 0)
			RepositionBar();

		InvalidateOwner();
	}

	public override void OnMouseUp(PointF pt)
	{
		if (Hidden)
			return;

		base.OnMouseUp(pt);

		if (Item is DiagramNode)
			pt = ((DiagramNode)Item).PointToNode(pt);

		// Ending the drag copies the final value to lastValue, so the thumb settles at the
		// position that was scrolled to.
		if ((thumbState & ThumbState.Dragging) > 0)
		{
			thumbState &= ~ThumbState.Dragging;
			lastValue = value;
			InvalidateOwner();
		}

		// A drag or click produces at most one undo record. The command is cleared afterwards, so
		// the next interaction starts a fresh one.
		if (scrolling != null)
		{
			if (Item != null && Item.Parent != null)
				Item.Parent.UndoManager.AddUndoableOperation(scrolling);
			scrolling = null;
		}

		if (paintArrow != Permissions.Normal)
		{
			paintArrow = Permissions.Normal;
			scrollingPart = Permissions.Normal;
		}
	}

	/// <summary>
	/// Raises the ValueChanged event.
	/// </summary>
	protected virtual void OnValueChanged(EventArgs e)
	{
		if (valueChanged != null)
			valueChanged(this, e);
	}

	private void OnButtonClickBack(object sender, EventArgs e)
	{
		if (IsRightToLeft)
			ButtonForward();
		else
			ButtonBack();
	}

	private void OnButtonClickForward(object sender, EventArgs e)
	{
		if (IsRightToLeft)
			ButtonBack();
		else
			ButtonForward();
	}

	private RectangleF GetScrollBounds()
	{
		RectangleF bounds = GetScrollRect();

		SizeF bSize = Constants.GetVScrollButtonSize(Item.MeasureUnit);
		RectangleF backButton = GetRectangle1(bounds, bSize);
		RectangleF forwardButton = GetRectangle2(bounds, bSize);

		if (isHorizontal)
			return new RectangleF(
					bounds.X, backButton.Bottom,
					bounds.Width, bounds.Height - (forwardButton.Height + backButton.Height));
		else
			return new RectangleF(backButton.Right, bounds.Y,
					bounds.Width - (forwardButton.Width + backButton.Width), bounds.Height);
	}

	internal RectangleF GetScrollRect()
	{
		float w = Constants.GetScrollerWdt(Item.MeasureUnit);

		float dhs = 0;

		DiagramNode sItem = (DiagramNode)Item;
		RectangleF bbox = sItem.GetLocalBounds();

		float halfShadow = sItem.GetHalfShadowSize();
		// Rounded shapes inset the bar by the corner arc, with 4 used when there is no diagram, so
		// the bar does not cross the rounded corners.
		if (((Scrollable)Item).GetShape() == SimpleShape.RoundedRectangle)
			dhs = sItem.Parent != null ?
				Constants.GetRoundRectArc(sItem.Parent.MeasureUnit,
					sItem.Parent.RoundRectFactor) : 4;

		if (isHorizontal)
		{
			return new RectangleF(bbox.Right - w, bbox.Top + Math.Max(halfShadow, dhs),
				w, Math.Max(0, bbox.Height - Math.Max(halfShadow, dhs) - dhs));
		}
		else
		{
			float offset = w;
			// The bar built with the "vertical" branch is shortened by the other bar's width only
			// while that bar is visible, so the two do not overlap in the corner.
			ScrollBarManipulator hbar = Item.GetHScrollBar();
			if (hbar == null || hbar.Hidden)
				offset = 0;

			return new RectangleF(bbox.Left, bbox.Bottom - w,
				bbox.Width - offset, w);
		}
	}

	private RectangleF GetRectangle1()
	{
		SizeF bSize = (isHorizontal) ?
			Constants.GetVScrollButtonSize(Item.MeasureUnit) :
			Constants.GetHScrollButtonSize(Item.MeasureUnit);

		RectangleF bounds = GetScrollRect();

		return GetRectangle1(bounds, bSize);
	}

	private RectangleF GetRectangle1(RectangleF bounds, SizeF buttonSize)
	{
		return new RectangleF(
			bounds.Location, buttonSize);
	}

	private RectangleF GetRectangle2()
	{
		SizeF bSize = (isHorizontal) ?
			Constants.GetVScrollButtonSize(Item.MeasureUnit) :
			Constants.GetHScrollButtonSize(Item.MeasureUnit);

		RectangleF bounds = GetScrollRect();

		return GetRectangle2(bounds, bSize);
	}

	private RectangleF GetRectangle2(RectangleF bounds, SizeF buttonSize)
	{
		if (isHorizontal)
			return new RectangleF(bounds.Left, bounds.Bottom - buttonSize.Height,
				buttonSize.Width, buttonSize.Height);
		else
			return new RectangleF(bounds.Right - buttonSize.Width, bounds.Top,
				buttonSize.Width, buttonSize.Height);
	}

	private RectangleF GetAdjustedBarRect()
	{
		RectangleF barBounds = GetTumblerRect();
		RectangleF trackBounds = GetScrollBounds();

		// While dragging, the thumb follows the distance between the current pointer offset and
		// the offset recorded at mouse down. It is then clamped inside the track on both axes.
		if ((thumbState & ThumbState.Dragging) > 0)
		{
			if (isHorizontal)
				barBounds.Offset(0, barMouseOffset.Y - trackMouseOffset.Y);
			else
				barBounds.Offset(barMouseOffset.X - trackMouseOffset.X, 0);

			if (barBounds.X < trackBounds.X)
				barBounds.X = trackBounds.X;
			if (barBounds.Y < trackBounds.Y)
				barBounds.Y = trackBounds.Y;
			if (barBounds.X + barBounds.Width > trackBounds.X + trackBounds.Width)
				barBounds.X = trackBounds.X + trackBounds.Width - barBounds.Width;
			if (barBounds.Y + barBounds.Height > trackBounds.Y + trackBounds.Height)
				barBounds.Y = trackBounds.Y + trackBounds.Height - barBounds.Height;
		}

		return barBounds;
	}

	private RectangleF GetTumblerRect()
	{
		RectangleF trackBounds = GetScrollBounds();

		float length = (isHorizontal) ? trackBounds.Height : trackBounds.Width;
		// Tracks shorter than 4 mm get no thumb at all, and shorter thumbs are stretched to 4 mm,
		// so the thumb always stays large enough to grab.
		double minLength = IxvoTran.Diagramming.MeasureUnit.Millimeter.Convert(4,
			this.Item.Parent.MeasureUnit, null);
		if (length < minLength)
			return RectangleF.Empty;

		// Maximum and LargeChange are pulled from the shape on each layout query, so values set on
		// this object directly are overwritten the next time the thumb is measured.
		Maximum = ((Scrollable)Item).GetScrollbarMaximum(isHorizontal);
		LargeChange = ((Scrollable)Item).GetScrollbarLargeChange(isHorizontal);

		// Thumb length is proportional to the visible fraction of the range. For example, a 100
		// unit track with LargeChange 10 and range 0..99 gives 100 * 10 / 100 = 10 units.
		float barLength = (length * SafeLargeChange) / (maximum - minimum + 1);
		if (barLength > length)
			barLength = length;

		if (barLength < minLength)
			barLength = (float)minLength;

		// The layout uses lastValue, not value, so the thumb holds its committed spot during a
		// drag. GetAdjustedBarRect then moves it by the mouse delta instead.
		float val = lastValue;
		// The highest position the thumb can show is maximum - LargeChange + 1, where the last
		// page starts. Clamping here stops the thumb from running off the end of the track.
		if (val > maximum - SafeLargeChange + 1)
			val = maximum - SafeLargeChange + 1;
		if (IsRightToLeft)
			val = maximum - SafeLargeChange + 1 - val;

		float maxLen = length - barLength;

		float pos = 0;
		// A zero divisor means the page covers the whole range. The thumb then stays at position 0
		// instead of dividing by zero.
		if (maximum - minimum - SafeLargeChange + 1 != 0)
			pos = (float)Math.Round((maxLen * (val - minimum) /
				(maximum - minimum - SafeLargeChange + 1)));

		if (pos < 0) pos = 0;
		if (pos > length) pos = length;
		// Rounding can push the end of the thumb past the track, so the thumb is shortened instead
		// of moved.
		if (pos + barLength > length)
			barLength = length - pos;

		if (isHorizontal)
			return new RectangleF(
				trackBounds.X, (trackBounds.Y + pos),
				trackBounds.Width, barLength);
		else
			return new RectangleF(
				(trackBounds.X + pos), trackBounds.Y,
				barLength, trackBounds.Height);
	}

	private void RepositionBar()
	{
		RectangleF trackBounds = GetScrollBounds();
		RectangleF barBounds = GetAdjustedBarRect();

		float length = (isHorizontal) ?
			trackBounds.Height - barBounds.Height :
			trackBounds.Width - barBounds.Width;

		float pos = (isHorizontal) ?
			barBounds.Y - trackBounds.Y :
			barBounds.X - trackBounds.X;

		if (length > 0)
		{
			// This is the inverse of the mapping in GetTumblerRect. For example, with a free
			// length of 90 and 91 scroll steps, ratio is about 0.99, so a pixel offset of 45 gives
			// value 45. Only a length above zero is handled, which avoids a divide by zero when
			// the thumb fills the track.
			float ratio = length / (maximum - minimum - SafeLargeChange + 1);

			float val = (float)Math.Round(pos / ratio);

			if (IsRightToLeft)
				val = maximum - SafeLargeChange + 1 - val;

			if (val > maximum)
				val = maximum;
			if (val < 0)
				val = 0;
			// The value field is set directly here instead of through Value, so lastValue stays at
			// the drag start until OnMouseUp commits it.
			if (val != value)
			{
				value = val;
				OnValueChanged(EventArgs.Empty);
				UpdateBuddyControl(val);
			}
		}
	}

	private void UpdateBuddyControl(float val)
	{
		((Scrollable)Item).UpdateScrollPosition(val, isHorizontal);
	}

	Permissions HitTest(PointF mouse, Permissions mask)
	{
		RectangleF tumb = GetScrollBounds();
		RectangleF bar = GetTumblerRect();
		// This uses the last mouse-move position, not the mouse argument. The mask limits which
		// side of the thumb can start paging.
		if (!tumb.Contains(mouseCurrent))
			return Permissions.Normal;
		if (bar.Contains(mouseCurrent))
			return Permissions.Normal;
		if (isHorizontal)
		{
			if (mouseCurrent.Y < bar.Top && (mask & Permissions.Dir2) > 0)
			{
				if (IsRightToLeft)
					PageDown();
				else
					PageUp();

				return Permissions.Dir2;
			}
			else if (mouseCurrent.Y > bar.Bottom && (mask & Permissions.Dir1) > 0)
			{
				if (IsRightToLeft)
					PageUp();
				else
					PageDown();

				return Permissions.Dir1;
			}
		}
		else
		{
			if (mouseCurrent.X < bar.Left && (mask & Permissions.Dir2) > 0)
			{
				if (IsRightToLeft)
					PageDown();
				else
					PageUp();

				return Permissions.Dir2;
			}
			else if (mouseCurrent.X > bar.Right && (mask & Permissions.Dir1) > 0)
			{
				if (IsRightToLeft)
					PageUp();
				else
					PageDown();
				return Permissions.Dir1;
			}
		}
		return Permissions.Normal;
	}

	private void ButtonBack()
	{
		// Arrow buttons step by SmallChange and clamp to the same bounds as paging.
		float val = value - smallChange;
		if (val < minimum)
			val = minimum;
		Value = val;
	}

	private void ButtonForward()
	{
		float val = value + smallChange;
		if (val > maximum - SafeLargeChange + 1)
			val = maximum - SafeLargeChange + 1;
		Value = val;
	}

	private void PageUp()
	{
		float val = value - largeChange;
		if (val < minimum)
			val = minimum;
		Value = val;
	}

	private void PageDown()
	{
		float val = value + largeChange;
		// The upper clamp is the start of the last page, not maximum, so a full page of content
		// always stays visible.
		if (val > maximum - SafeLargeChange + 1)
			val = maximum - SafeLargeChange + 1;
		Value = val;
	}

	/// <summary>
	/// This sets both the live and committed positions without raising ValueChanged or calling back
	/// into the shape. It lets the shape push its own scroll state in without a feedback loop.
	/// </summary>
	internal void SetCommittedValue(float value)
	{
		this.value = value;
		lastValue = value;
	}

	/// <summary>
	/// Scrolls to the start of the scrollable range.
	/// </summary>
	private void Start()
	{
		float val = minimum;
		Value = val;
	}

	/// <summary>
	/// Scrolls to the end of the scrollable range.
	/// </summary>
	private void End()
	{
		// The end of the range is the start of the last page, not Maximum.
		float val = maximum - SafeLargeChange + 1;
		Value = val;
	}

	private bool ShouldSerializeButtonSize()
	{
		if (isHorizontal)
			return buttonSize != Constants.GetVScrollButtonSize(Item.MeasureUnit);
		else
			return buttonSize != Constants.GetHScrollButtonSize(Item.MeasureUnit);
	}

	private void ResetButtonSize()
	{
		if (isHorizontal)
			buttonSize = Constants.GetVScrollButtonSize(Item.MeasureUnit);
		else
			buttonSize = Constants.GetHScrollButtonSize(Item.MeasureUnit);
	}

	/// <summary>
	/// The lower limit of values of the scrollable range.
	/// </summary>
	[Category("Behavior")]
	[Description("The lower limit of values of the scrollable range.")]
	[DefaultValue(0)]
	public float Minimum
	{
		get { return minimum; }
		set
		{
			if (minimum == value)
				return;

			minimum = value;
			// The range invariants are kept in order: maximum is at least minimum, LargeChange is
			// at most the range size plus one, and SmallChange is at most LargeChange. Each step
			// relies on the one before it.
			if (maximum < minimum)
				maximum = minimum;

			if (largeChange > maximum - minimum + 1)
				largeChange = maximum - minimum + 1;

			if (smallChange > largeChange)
				smallChange = largeChange;
			InvalidateOwner();
		}
	}

	/// <summary>
	/// The upper limit of values of the scrollable range.
	/// </summary>
	[Category("Behavior")]
	[Description("The upper limit of values of the scrollable range.")]
	[DefaultValue(100)]
	public float Maximum
	{
		get { return maximum; }
		set
		{
			if (maximum == value)
				return;

			// Unlike Minimum, this setter does not invalidate, because GetTumblerRect assigns it
			// during every layout pass.
			maximum = value;
			if (minimum > maximum)
				minimum = maximum;

			if (largeChange > maximum - minimum + 1)
				largeChange = maximum - minimum + 1;

			if (smallChange > largeChange)
				smallChange = largeChange;
		}
	}

	/// <summary>
	/// The value to be added to or subtracted from the Value property when the scroll box is moved a large distance.
	/// </summary>
	[Category("Behavior")]
	[Description("The value to be added to or subtracted from the Value property when the scroll box is moved a large distance.")]
	[DefaultValue(10)]
	public float LargeChange
	{
		get { return largeChange; }
		set
		{
			if (value < 0)
				value = 0;

			if (value > maximum - minimum + 1)
				value = maximum - minimum + 1;

			if (largeChange == value)
				return;

			largeChange = value;
			InvalidateOwner();
		}
	}

	/// <summary>
	/// The value to be added to or subtracted from the Value property when the scroll box is moved a small distance.
	/// </summary>
	[Category("Behavior")]
	[Description("The value to be added to or subtracted from the Value property when the scroll box is moved a small distance.")]
	[DefaultValue(1)]
	public float SmallChange
	{
		get { return smallChange; }
		set
		{
			if (value < 0)
				value = 0;

			if (value > largeChange)
				value = largeChange;

			if (smallChange == value)
				return;

			smallChange = value;
			InvalidateOwner();
		}
	}

	/// <summary>
	/// Represents the current position of the scroll box on the scroll bar control.
	/// </summary>
	[Category("Behavior")]
	[Description("Represents the current position of the scroll box on the scroll bar control.")]
	[DefaultValue(0)]
	public float Value
	{
		get { return value; }
		set
		{
			if (value < minimum)
				value = minimum;

			if (value > maximum)
				value = maximum;

			// Setting the current value again returns early, which raises no event and makes no
			// shape update.
			if (this.value == value)
				return;

			this.value = value;

			// Outside a drag, the committed position follows the value at once, so programmatic
			// scrolling moves the thumb right away.
			if ((thumbState & ThumbState.Dragging) == 0)
				lastValue = value;

			OnValueChanged(EventArgs.Empty);
			UpdateBuddyControl(this.value);

			InvalidateOwner();
		}
	}

	/// <summary>
	/// The brush used to fill the scroll bar background.
	/// </summary> 
	[Category("Appearance")]
	[Description("The brush used to fill the scroll bar background.")]
	public Brush BackBrush
	{
		get { return backBrush; }
		set
		{
			// Null brushes are ignored, so the drawing code can create GDI brushes without null
			// checks.
			if (value == null)
				return;

			backBrush = value;
			InvalidateOwner();
		}
	}

	/// <summary>
	/// The brush used to fill the scroll bar background as indication 
	/// when the user clicks in it.
	/// </summary> 
	[Category("Appearance")]
	[Description("The brush used to fill the scroll bar background as indication when the user clicks in it.")]
	public Brush BackBrushDark
	{
		get { return backBrushDark; }
		set
		{
			if (value == null)
				return;

			backBrushDark = value;
		}
	}

	/// <summary>
	/// The color used to paint the border of scroll bar elements.
	/// </summary>
	[Category("Appearance")]
	[Description("The color used to paint the border of scroll bar elements.")]
	[DefaultValue(typeof(Color), "124, 124, 148")]
	public Color BorderColor
	{
		get { return borderColor; }
		set
		{
			// Colors are compared by ARGB value, so a named color and an equal ARGB color count as
			// unchanged.
			if (borderColor.ToArgb() == value.ToArgb())
				return;

			borderColor = value;

			this.decrement.BorderColor = value;
			this.increment.BorderColor = value;

			InvalidateOwner();
		}
	}

	/// <summary>
	/// The brush used to fill the scroll bar elements when they are 
	/// in normal state.
	/// </summary>
	[Category("Appearance")]
	[Description("The brush used to fill the scroll bar elements when they are in normal state.")]
	public Brush FillBrush
	{
		get { return fillBrush; }
		set
		{
			if (value == null)
				return;

			fillBrush = value;

			this.decrement.FillBrush = value;
			this.increment.FillBrush = value;

			InvalidateOwner();
		}
	}

	/// <summary>
	/// The brush used to fill the scroll bar elements when they are hovered.
	/// </summary>
	[Category("Appearance")]
	[Description("The brush used to fill the scroll bar elements when they are hovered.")]
	public Brush FillBrushOver
	{
		get { return fillBrushOver; }
		set
		{
			if (value == null)
				return;

			fillBrushOver = value;

			this.decrement.FillBrushOver = value;
			this.increment.FillBrushOver = value;
			InvalidateOwner();
		}
	}

	/// <summary>
	/// The brush used to fill the scroll bar elements when they are pressed.
	/// </summary>
	[Category("Appearance")]
	[Description("The brush used to fill the scroll bar elements when they are pressed.")]
	public Brush FillBrushDown
	{
		get { return fillBrushDown; }
		set
		{
			if (value == null)
				return;

			fillBrushDown = value;

			this.decrement.FillBrushDown = value;
			this.increment.FillBrushDown = value;
			InvalidateOwner();
		}
	}

	/// <summary>
	/// The color used to paint the border of scroll bar elements when 
	/// the scrollbar is disabled.
	/// </summary>
	[Category("Appearance")]
	[Description("The color used to paint the border of scroll bar elements when the scrollbar is disabled.")]
	[DefaultValue(typeof(Color), "165, 165, 165")]
	public Color BorderColorDisabled
	{
		get { return borderColorDisabled; }
		set
		{
			if (borderColorDisabled.ToArgb() == value.ToArgb())
				return;

			borderColorDisabled = value;

			this.decrement.BorderColorDisabled = value;
			this.increment.BorderColorDisabled = value;
			InvalidateOwner();
		}
	}

	/// <summary>
	/// The brush used to fill the scroll bar background when the 
	/// scroll bar is disabled.
	/// </summary>
	[Category("Appearance")]
	[Description("The brush used to fill the scroll bar background when the scroll bar is disabled.")]
	public Brush BackBrushDisabled
	{
		get { return backBrushDisabled; }
		set
		{
			if (value == null)
				return;

			backBrushDisabled = value;
			InvalidateOwner();
		}
	}

	/// <summary>
	/// The brush used to fill scroll bar elements when 
	/// the scroll bar is disabled.
	/// </summary>
	[Category("Appearance")]
	[Description("The brush used to fill scroll bar elements when the scroll bar is disabled.")]
	public Brush FillBrushDisabled
	{
		get { return fillBrushDisabled; }
		set
		{
			if (value == null)
				return;

			fillBrushDisabled = value;

			this.decrement.FillBrushDisabled = value;
			this.increment.FillBrushDisabled = value;
			InvalidateOwner();
		}
	}

	private bool enabled = true;
	public bool Enabled
	{
		get { return enabled; }
		set
		{
			if (enabled == value)
				return;

			enabled = value;
			InvalidateOwner();
		}
	}

	private bool IsRightToLeft
	{
		get
		{
			if (isHorizontal)
				return false;

			return false;
		}
	}

	private float SafeLargeChange
	{
		get
		{
			// A LargeChange of 0 is treated as 1 in layout and clamping math. This keeps the thumb
			// length and position formulas from collapsing to zero or dividing by zero.
			if (largeChange == 0)
				return 1;
			else
				return largeChange;
		}
	}

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public Color BackColor
	{
		get { return backColor; }
		set { backColor = value; }
	}
	private Color backColor;

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public Image BackgroundImage
	{
		get { return backgroundImage; }
		set { backgroundImage = value; }
	}
	private Image backgroundImage;

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public Font Font
	{
		get { return font; }
		set { font = value; }
	}
	private Font font;

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public Color ForeColor
	{
		get { return foreColor; }
		set { foreColor = value; }
	}
	private Color foreColor;

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public string Text
	{
		get { return text; }
		set { text = value; }
	}
	private string text;

	public bool AutoHide
	{
		get { return autoHide; }
		set { autoHide = value; }
	}

	/// <summary>
	/// Occurs when the Value property has changed, either by 
	/// moving the scroll box or by programmatically setting 
	/// the Value Property.
	/// </summary>
	[Category("Action")]
	[Description("Occurs when the Value property has changed.")]
	public event EventHandler ValueChanged
	{
		add { valueChanged += value; }
		remove { valueChanged -= value; }
	}

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public event EventHandler BackColorChanged
	{
		add { backColorChanged += value; }
		remove { backColorChanged -= value; }
	}

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public event EventHandler BackgroundImageChanged
	{
		add { backgroundImageChanged += value; }
		remove { backgroundImageChanged -= value; }
	}

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public event EventHandler Click
	{
		add { click += value; }
		remove { click -= value; }
	}

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public event EventHandler DoubleClick
	{
		add { doubleClick += value; }
		remove { doubleClick -= value; }
	}

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public event EventHandler FontChanged
	{
		add { fontChanged += value; }
		remove { fontChanged -= value; }
	}

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public event EventHandler ForeColorChanged
	{
		add { foreColorChanged += value; }
		remove { foreColorChanged -= value; }
	}

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public event EventHandler ImeModeChanged
	{
		add { imeModeChanged += value; }
		remove { imeModeChanged -= value; }
	}

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public event EventHandler TextChanged
	{
		add { textChanged += value; }
		remove { textChanged -= value; }
	}

	internal bool Hidden
	{
		get { return hidden; }
		set { hidden = value; }
	}
	private bool hidden = false;

	/// <summary>
	/// The bar draws inside the node bounds, so it adds nothing to the repaint area.
	/// </summary>
	public override void AddToRepaintRect(ref RectangleF r)
	{
	}

	public override void OnClick(PointF pt)
	{
		if (Hidden)
			return;

		if (GetScrollRect().Contains(pt))
			RepositionBarClick(pt);
	}

	private void RepositionBarClick(PointF pt)
	{
		if (Hidden)
			return;

		RectangleF bounds = GetScrollRect();
		RectangleF trackBounds = GetScrollBounds();
		RectangleF barBounds = GetTumblerRect();

		if (barBounds.Contains(pt))
			return;

		Scrollable sc = (Scrollable)Item;
		if (trackBounds.Contains(pt.X, pt.Y))
		{
			// Each track or button click creates its own scroll command. Value changes made by the
			// page or step calls are captured before the command is recorded below.
			scrolling = sc.CreateScrollCommand();
			if (isHorizontal)
			{
				if (pt.Y > barBounds.Bottom)
					PageDown();
				else if (pt.Y < barBounds.Top)
					PageUp();
			}
			else
			{
				if (pt.X > barBounds.Right)
					PageDown();
				else if (pt.X < barBounds.Left)
					PageUp();
			}
		}
		else
		{
			// The vertical-scroll button size is used for hit testing in both orientations, the
			// same as GetScrollBounds does.
			SizeF bSize = Constants.GetVScrollButtonSize(Item.MeasureUnit);
			RectangleF backButton = GetRectangle1(bounds, bSize);
			if (backButton.Contains(pt.X, pt.Y))
			{
				scrolling = sc.CreateScrollCommand();
				this.OnButtonClickBack(backButton, null);
			}
			else
			{
				RectangleF forwardButton =
					GetRectangle2(bounds, bSize);
				if (forwardButton.Contains(pt.X, pt.Y))
				{
					scrolling = sc.CreateScrollCommand();
					this.OnButtonClickForward(forwardButton, null);
				}
			}
		}

		if (scrolling != null)
		{
			if (Item != null && Item.Parent != null)
				Item.Parent.UndoManager.AddUndoableOperation(scrolling);
			scrolling = null;
		}

		InvalidateOwner();
	}

	public override bool NeedsMouseMessages(PointF pt)
	{
		if (Hidden)
			return false;

		// Only presses on the thumb capture mouse messages. Other parts of the bar react through
		// OnClick.
		pt = ((DiagramNode)Item).PointToNode(pt);
		return GetTumblerRect().Contains(pt);
	}

	public override bool HitTest(PointF pt)
	{
		if (Hidden)
			return false;

		return IxvoTran.Utilities.PointInRect(pt, GetScrollRect());
	}

	public override bool SupportClipping()
	{
		return false;
	}
}
