/*
 * Draws and drives a strip of tabs along one edge of its parent, with optional navigation buttons,
 * a create-new button and per-tab close buttons. Tabs live in an observable collection. Adding a
 * tab, or changing its title, icon, the font, the alignment or the flags, remeasures it into
 * DesiredSize. ArrangeIfDirty then lays out, from the scroll offset, the tabs that fit, storing
 * their Bounds and the visible count in detailsTab. OnPaint and the GetIndexAt hit test both
 * arrange first and share one set of integer codes, which the mouse handlers use to select, close,
 * add, rename, scroll or drag-reorder tabs and raise the matching events, two of which can be
 * cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms;
using TabAlignment = IxvoTran.Diagramming.WinForms.TabAlignment;

[ToolboxItem(false)]
internal class TabStrip: Control
{
	/// <summary>
	/// Starts with no selection (-1), nothing hovered, Bottom alignment, a 100-pixel cap on tab
	/// length, close and navigation buttons shown and no create-new button. The styles make OnPaint
	/// draw everything itself, including the background (Opaque skips erasing), double-buffered,
	/// and repaint on resize.
	/// </summary>
	public TabStrip()
	{
		InitializeComponent();

		SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		SetStyle(ControlStyles.UserPaint, true);
		SetStyle(ControlStyles.Opaque, true);
		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		SetStyle(ControlStyles.ResizeRedraw, true);

		tabs = new ObservableCollection<TabItem>();
		// Every add, remove or insert goes through OnTabsChanged, which hooks the tab's property
		// changes and measures it.
		tabs.CollectionChanged += new EventHandler<NotifyCollectionChangedEventArgs<TabItem>>(OnTabsChanged);

		selectedIndex = -1;

		hovered = -1;
		hasMouse = false;

		maxTabWidth = 100;

		scroll = 0;
		showCloseButtons = true;
		showNavigationButtons = true;
		showCreateNewTab = false;
		allowReorder = false;
		tabAlignment = TabAlignment.Bottom;

		// OnPaint uses the 90-degree gradient for selected horizontal tabs and the 0-degree one
		// for selected vertical tabs.
		activeTabBrush =
			new IxvoTran.Drawing.LinearGradientBrush(
				Color.FromArgb(255, 255, 255),
				Color.FromArgb(246, 247, 247), 90);
		activeTabInverseBrush =
			new IxvoTran.Drawing.LinearGradientBrush(
				Color.FromArgb(255, 255, 255),
				Color.FromArgb(246, 247, 247), 0);

		tabBackBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(193, 205, 219));
		tabHoverBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(202, 214, 228));
		pressedBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(254, 128, 62));

		tabFramePen = new IxvoTran.Drawing.Pen(Color.FromArgb(150, 154, 159), 0);
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		// Each timer exists only while a drag or a scroll-button press is active, so each is
		// checked for null before being stopped and disposed.
		if (disposing)
		{
			if (components != null)
				components.Dispose();

			if (animationTimer != null)
			{
				animationTimer.Stop();
				animationTimer.Dispose();
				animationTimer = null;
			}

			if (scrollTimer != null)
			{
				scrollTimer.Stop();
				scrollTimer.Dispose();
				scrollTimer = null;
			}
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// True once the layout is current: ArrangeIfDirty does nothing while it is true and sets it
	/// when done, and SetDirty clears it to force the next arrangement.
	/// </summary>
	bool arrangeDirty;

	private void SetDirty()
	{
		arrangeDirty = false;
	}

	/// <summary>
	/// Accumulates requiredSpace along the strip axis: navigation buttons, then the create-new
	/// button, then tabs from index scroll until one overflows. Each tab takes DesiredSize capped
	/// at maxTabWidth, with its cross size set to the full client depth. Example, horizontal with
	/// navigation buttons: the four 16-pixel buttons sit at x = 2, 19, 36 and 53, so what follows
	/// starts at 72.
	/// </summary>
	private void ArrangeIfDirty()
	{
		if (arrangeDirty)
			return;

		int clientSpace = IsHorizontal ?
			ClientRectangle.Height : ClientRectangle.Width;

		int requiredSpace = 0;

		if (showNavigationButtons)
		{
			// Centers the 16-pixel buttons across the strip; a 24-pixel-deep strip gives top = 4.
			int top = (clientSpace - 16) / 2;
			requiredSpace += 2;
			if (IsHorizontal)
			{
				leftRect = new Rectangle(requiredSpace, top, 16, 16);
				requiredSpace += 17;
				rightRect = new Rectangle(requiredSpace, top, 16, 16);
				requiredSpace += 17;
				rightOverRect = new Rectangle(requiredSpace, top, 16, 16);
				requiredSpace += 17;
				leftOverRect = new Rectangle(requiredSpace, top, 16, 16);
				requiredSpace += 17;
			}
			else
			{
				leftRect = new Rectangle(top, requiredSpace, 16, 16);
				requiredSpace += 17;
				rightRect = new Rectangle(top, requiredSpace, 16, 16);
				requiredSpace += 17;
				rightOverRect = new Rectangle(top, requiredSpace, 16, 16);
				requiredSpace += 17;
				leftOverRect = new Rectangle(top, requiredSpace, 16, 16);
				requiredSpace += 17;
			}
			requiredSpace += 2;
		}

		// Reset on each pass so a button that no longer fits is neither drawn nor hit;
		// requiredSpace still advances by 22 even when the button is dropped.
		createNewRect = Rectangle.Empty;
		if (showCreateNewTab)
		{
			Rectangle r = IsHorizontal ?
				new Rectangle(requiredSpace, 0, 22, 22) :
				new Rectangle(0, requiredSpace, 22, 22);

			// in top tabs aligment the add tab button should be placed
			// along the bottom edge, and for left alignment - along the right edge
			if (tabAlignment == TabAlignment.Top)
				r.Y = ClientRectangle.Height - r.Height - 1;
			else if (tabAlignment == TabAlignment.Left)
				r.X = ClientRectangle.Width - r.Width - 1;

			// The button is kept only if it fits entirely within the client length.
			if (IsHorizontal)
			{
				if (requiredSpace + r.Width <= ClientRectangle.Width)
					createNewRect = r;
			}
			else
			{
				if (requiredSpace + r.Height <= ClientRectangle.Height)
					createNewRect = r;
			}

			requiredSpace += 22;
		}

		// Assumes every remaining tab is visible; the loop lowers this at the first tab that
		// overflows.
		detailsTab = tabs.Count - scroll;

		for (int i = scroll; i < tabs.Count; i++)
		{
			TabItem info = tabs[i];
			Size size = info.DesiredSize;

			if (IsHorizontal)
			{
				if (size.Width > maxTabWidth)
					size.Width = maxTabWidth;

				size.Height = ClientRectangle.Height;

				if (requiredSpace + size.Width > ClientRectangle.Width)
				{
					// The first tab from scroll is always placed, shrunk to the remaining space,
					// so some tab shows whenever scroll is below the count; any later tab that
					// overflows ends the loop.
					if (i == scroll)
					{
						size.Width = ClientRectangle.Width - requiredSpace;
					}
					else
					{
						detailsTab = i - scroll;
						break;
					}
				}
			}
			else
			{
				if (size.Height > maxTabWidth)
					size.Height = maxTabWidth;

				size.Width = ClientRectangle.Width;

				if (requiredSpace + size.Height > ClientRectangle.Height)
				{
					if (i == scroll)
					{
						size.Height = ClientRectangle.Height - requiredSpace;
					}
					else
					{
						detailsTab = i - scroll;
						break;
					}
				}
			}

			Rectangle r = IsHorizontal?
				new Rectangle(requiredSpace, 0, size.Width, size.Height) :
				new Rectangle(0, requiredSpace, size.Width, size.Height);

			info.Bounds = r;

			requiredSpace += IsHorizontal? size.Width : size.Height;
		}

		arrangeDirty = true;
	}

	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);
		// Only marks the layout stale; ResizeRedraw causes the repaint that rearranges it.
		SetDirty();
	}

	/// <summary>
	/// Paints the background, then the frame line, the navigation buttons, the create-new button
	/// and each tab from scroll up to scroll + detailsTab. Antialiasing is switched on for the pass
	/// and restored at the end, and the frame pen is created once per paint and disposed
	/// afterwards.
	/// </summary>
	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);

		ArrangeIfDirty();

		using (Brush b = new SolidBrush(BackColor))
		{
			e.Graphics.FillRectangle(b, e.ClipRectangle);
		}

		var prevMode = e.Graphics.SmoothingMode;
		e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

		Pen framePen = tabFramePen.CreateGdiPen(e.Graphics);

		// The frame line runs along the edge that faces the content: right for Left, bottom for
		// Top, left for Right, top for Bottom.
		switch (tabAlignment)
		{
			case TabAlignment.Left:
				e.Graphics.DrawLine(framePen, ClientRectangle.Right - 1, 0, ClientRectangle.Right - 1, ClientRectangle.Height);
				break;

			case TabAlignment.Top:
				e.Graphics.DrawLine(framePen, 0, ClientRectangle.Bottom - 1, ClientRectangle.Width, ClientRectangle.Bottom - 1);
				break;

			case TabAlignment.Right:
				e.Graphics.DrawLine(framePen, 0, 0, 0, ClientRectangle.Height);
				break;

			case TabAlignment.Bottom:
				e.Graphics.DrawLine(framePen, 0, 0, ClientRectangle.Width, 0);
				break;
		}

		// Images 0 to 3 pair with hit codes -10 to -7; a button is highlighted while hovered and
		// drawn pressed while a scroll press that began on it is held.
		if (showNavigationButtons)
		{
			DrawFreeButton(
				e.Graphics, leftRect, tabImages.Images[0],
				hovered == -10, mousePushedForScroll && scrollPushRect == -10);

			DrawFreeButton(
				e.Graphics, rightRect, tabImages.Images[1],
				hovered == -9, mousePushedForScroll && scrollPushRect == -9);

			DrawFreeButton(
				e.Graphics, rightOverRect, tabImages.Images[2],
				hovered == -8, mousePushedForScroll && scrollPushRect == -8);

			DrawFreeButton(
				e.Graphics, leftOverRect, tabImages.Images[3],
				hovered == -7, mousePushedForScroll && scrollPushRect == -7);
		}

		// draw create new button
		if (showCreateNewTab && !createNewRect.IsEmpty)
		{
			Rectangle b = createNewRect;
			// A hovered value equal to tabs.Count is this button's hit code.
			Brush fill = hovered == tabs.Count ?
				tabHoverBrush.CreateGdiBrush((RectangleF)b) :
				tabBackBrush.CreateGdiBrush((RectangleF)b);
			e.Graphics.FillRectangle(fill, b);
			e.Graphics.DrawRectangle(framePen, b);
			// Shrinks the 22-pixel button by 4 on each side and squares it, so the plus fits a
			// 14-pixel box with arms 4 pixels thick through the center.
			b.Inflate(-4, -4);

			if (b.Width > b.Height)
			{
				b.X += (b.Width - b.Height) / 2;
				b.Width = b.Height;
			}
			else
			{
				b.Y += (b.Height - b.Width) / 2;
				b.Height = b.Width;
			}

			// draw the plus sign
			Point[] vertices =
			{
				new Point(b.Left + b.Width / 2 - 2, b.Top),
				new Point(b.Left + b.Width / 2 + 2, b.Top),
				new Point(b.Left + b.Width / 2 + 2, b.Top + b.Height / 2 - 2),
				new Point(b.Left + b.Width, b.Top + b.Height / 2 - 2),
				new Point(b.Left + b.Width, b.Top + b.Height / 2 + 2),
				new Point(b.Left + b.Width / 2 + 2, b.Top + b.Height / 2 + 2),
				new Point(b.Left + b.Width / 2 + 2, b.Top + b.Height),
				new Point(b.Left + b.Width / 2 - 2, b.Top + b.Height),
				new Point(b.Left + b.Width / 2 - 2, b.Top + b.Height / 2 + 2),
				new Point(b.Left, b.Top + b.Height / 2 + 2),
				new Point(b.Left, b.Top + b.Height / 2 - 2),
				new Point(b.Left + b.Width / 2 - 2, b.Top + b.Height / 2 - 2)
			};

			e.Graphics.FillPolygon(Brushes.White, vertices);
			using (Pen p = new Pen(Color.FromArgb(39, 48, 52), 0))
			{
				e.Graphics.DrawPolygon(p, vertices);
			}

			fill.Dispose();
		}

		// draw the tabs
		for (int i = scroll; i < scroll + detailsTab; i++)
		{
			TabItem info = tabs[i];
			Rectangle r = info.Bounds;

			// This local shadows the field and means the cursor is over this tab.
			bool selected = selectedIndex == i;
			bool hovered = this.hovered == i;

			// Selected tabs get the gradient for the strip's orientation; other tabs get the hover
			// or plain back color.
			Brush fill = selected ?
				(IsHorizontal ?
				activeTabBrush.CreateGdiBrush((RectangleF)r) :
				activeTabInverseBrush.CreateGdiBrush((RectangleF)r)) :
				(hovered ?
				tabHoverBrush.CreateGdiBrush((RectangleF)r) :
				tabBackBrush.CreateGdiBrush((RectangleF)r));

			// For Bottom and Right alignment, the fill is stretched one pixel toward the content
			// edge.
			Rectangle fillRect = r;
			if(tabAlignment == TabAlignment.Bottom)
			{
				fillRect.Y -= 1;
				fillRect.Height += 1;
			}
			else if(tabAlignment == TabAlignment.Right)
			{
				fillRect.X -= 1;
				fillRect.Width += 1;
			}

			e.Graphics.FillRectangle(fill, fillRect);

			Rectangle borderRect = r;
			if (IsHorizontal)
				borderRect.Height -= 1;
			else
				borderRect.Width -= 1;

			// The selected tab's outline leaves open the side toward the content. A Bottom tab
			// draws left, right and bottom lines but not the top; a Left tab draws top, bottom and
			// left lines but not the right.
			if (selected)
			{
				if (IsHorizontal)
				{
					e.Graphics.DrawLine(framePen, borderRect.Left, borderRect.Top, borderRect.Left, borderRect.Bottom);
					e.Graphics.DrawLine(framePen, borderRect.Right, borderRect.Bottom, borderRect.Right, borderRect.Top);

					if (tabAlignment == TabAlignment.Bottom)
						e.Graphics.DrawLine(framePen, borderRect.Left, borderRect.Bottom, borderRect.Right, borderRect.Bottom);
					else
						e.Graphics.DrawLine(framePen, borderRect.Left, borderRect.Top, borderRect.Right, borderRect.Top);
				}
				else
				{
					e.Graphics.DrawLine(framePen, borderRect.Left, borderRect.Bottom, borderRect.Right, borderRect.Bottom);
					e.Graphics.DrawLine(framePen, borderRect.Left, borderRect.Top, borderRect.Right, borderRect.Top);

					if (tabAlignment == TabAlignment.Left)
						e.Graphics.DrawLine(framePen, borderRect.Left, borderRect.Top, borderRect.Left, borderRect.Bottom);
					else
						e.Graphics.DrawLine(framePen, borderRect.Right, borderRect.Top, borderRect.Right, borderRect.Bottom);
				}
			}
			else
			{
				e.Graphics.DrawRectangle(framePen, borderRect);
			}

			// For vertical tabs, bounds takes the swapped size and the graphics are rotated (-90
			// degrees for Left, 90 for Right), so the icon, title and close button are laid out as
			// in a horizontal tab. GetIndexAt rotates about the same pivots to hit-test the close
			// button, so the two must change together.
			Rectangle bounds = r;
			GraphicsState state = e.Graphics.Save();
			if (!IsHorizontal)
			{
				bounds.Width = r.Height;
				bounds.Height = r.Width;
				if (tabAlignment == TabAlignment.Left)
				{
					e.Graphics.TranslateTransform(
						bounds.X + bounds.Width / 2, bounds.Y + bounds.Width / 2);
					e.Graphics.RotateTransform(-90);
					e.Graphics.TranslateTransform(
						-(bounds.X + bounds.Width / 2), -(bounds.Y + bounds.Width / 2));
				}
				else if (tabAlignment == TabAlignment.Right)
				{
					e.Graphics.TranslateTransform(
						bounds.X + bounds.Height / 2, bounds.Y + bounds.Height / 2);
					e.Graphics.RotateTransform(90);
					e.Graphics.TranslateTransform(
						-(bounds.X + bounds.Height / 2), -(bounds.Y + bounds.Height / 2));
				}
			}

			if (info.Icon != null)
			{
				// The icon takes a 16-pixel square 4 pixels in, centered across the tab when the
				// tab is deeper than 16.
				Rectangle iconBounds = bounds;
				iconBounds.X += 4;
				iconBounds.Width = 16;
				if (iconBounds.Height > 16)
				{
					iconBounds.Y += (iconBounds.Height - 16) / 2;
					iconBounds.Height = 16;
				}
				e.Graphics.DrawImage(info.Icon, iconBounds);
			}

			// The title loses 16 pixels for a close button and 20 for an icon, then 4 on every
			// side. Example: a 100-wide tab with both ends up 56 wide, starting 24 in. Text stays
			// on one line, centered across, with an ellipsis when it is too long.
			Rectangle titleBounds = bounds;

			if (showCloseButtons)
				titleBounds.Width -= 16;

			if (info.Icon != null)
			{
				titleBounds.X += 20;
				titleBounds.Width -= 20;
			}

			titleBounds.Inflate(-4, -4);

			StringFormat format = new StringFormat();

			format.FormatFlags = StringFormatFlags.NoWrap;
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = StringAlignment.Near;

			using (var brush = new SolidBrush(info.TitleColor))
			{
				e.Graphics.DrawString(info.Title,
					Font, brush,
					(System.Drawing.RectangleF)titleBounds, format);
			}

			format.Dispose();

			// hasMouse holds the close-button flag from the last hit test, so the red fill and
			// white cross appear only while the cursor is over this tab's close button.
			if (showCloseButtons)
			{
				Rectangle closeBounds = GetCloseRect(bounds);

				Brush closeFill = hovered && hasMouse ?
					new SolidBrush(Color.FromArgb(193, 53, 53)) :
					new SolidBrush(Color.Transparent);

				Pen closePen = hovered && hasMouse ?
					new Pen(Color.White) :
					new Pen(Color.FromArgb(173, 174, 173), 2);

				// Clipping to the tab keeps the button inside it; the previous clip region is put
				// back and then disposed.
				Region prevClip = e.Graphics.Clip;
				e.Graphics.SetClip(bounds, CombineMode.Intersect);

				e.Graphics.FillEllipse(closeFill, closeBounds);

				// The two strokes join points at 30% and 70% of the circle's box, forming an X.
				e.Graphics.DrawLine(
					closePen,
					closeBounds.X + closeBounds.Width * 0.3f,
					closeBounds.Y + closeBounds.Height * 0.3f,
					closeBounds.X + closeBounds.Width * 0.7f,
					closeBounds.Y + closeBounds.Height * 0.7f);

				e.Graphics.DrawLine(
					closePen,
					closeBounds.X + closeBounds.Width * 0.7f,
					closeBounds.Y + closeBounds.Height * 0.3f,
					closeBounds.X + closeBounds.Width * 0.3f,
					closeBounds.Y + closeBounds.Height * 0.7f);

				e.Graphics.Clip = prevClip;
				prevClip.Dispose();

				closePen.Dispose();
				closeFill.Dispose();
			}

			e.Graphics.Restore(state);

			fill.Dispose();

			// While dragging, a red line marks the half of the tab under the cursor, showing
			// whether the drop lands before or after it; OnMouseUp uses the same midpoint test.
			if (prepareToDrag)
			{
				Point client = this.PointToClient(Control.MousePosition);
				if (r.Contains(client))
				{
					if (IsHorizontal)
					{
						if (client.X < r.X + r.Width / 2)
							e.Graphics.DrawLine(Pens.Red,
								r.Left, r.Top, r.Left, r.Bottom);
						else
							e.Graphics.DrawLine(Pens.Red,
								r.Right - 1, r.Top, r.Right - 1, r.Bottom);
					}
					else
					{
						if (client.Y < r.Y + r.Height / 2)
							e.Graphics.DrawLine(Pens.Red,
								r.Left, r.Top, r.Right, r.Top);
						else
							e.Graphics.DrawLine(Pens.Red,
								r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
					}
				}
			}
		}

		framePen.Dispose();
		e.Graphics.SmoothingMode = prevMode;
	}

	/// <summary>
	/// Fills a background only while hovered, using pressedBrush when over is true. In vertical
	/// strips the image is rotated 90 degrees about the button center.
	/// </summary>
	private void DrawFreeButton(Graphics g, Rectangle rect, Image img, bool hovered, bool over)
	{
		if (hovered)
		{
			Pen p = tabFramePen.CreateGdiPen(g, (RectangleF)rect);
			Brush b = over ?
				pressedBrush.CreateGdiBrush((RectangleF)rect) :
				tabHoverBrush.CreateGdiBrush((RectangleF)rect);
			g.FillRectangle(b, rect);
			g.DrawRectangle(p, rect);
			p.Dispose();
			b.Dispose();
		}

		GraphicsState filter = g.Save();

		if (!IsHorizontal)
		{
			g.TranslateTransform(
				rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
			g.RotateTransform(90);
			g.TranslateTransform(
				-(rect.X + rect.Width / 2), -(rect.Y + rect.Height / 2));
		}

		IxvoTran.Utilities.DrawImage(new IxvoTran.Drawing.GdiGraphics(g), img, (RectangleF)rect, IxvoTran.Drawing.ImageAlign.Center);
		g.Restore(filter);
	}

	/// <summary>
	/// Only growth along the strip axis can make room for more tabs, so only then is the scroll
	/// offset reconsidered. lastSize starts at zero, so the first size change always qualifies.
	/// </summary>
	protected override void OnSizeChanged(EventArgs e)
	{
		base.OnSizeChanged(e);

		if (((IsHorizontal) && lastSize.Width < Size.Width) ||
			((!IsHorizontal) && lastSize.Height < Size.Height))
		{
			ScrollIfNeeded();
		}

		lastSize = Size;
	}

	/// <summary>
	/// If the last tab is visible, this finds the smallest scroll that still shows it, so earlier
	/// tabs come back into view as space grows. Example: 10 tabs, scroll 6 showing 4; after
	/// widening to room for 6, scroll steps up from 0 and stops at 4. Otherwise scroll is left
	/// unchanged.
	/// </summary>
	private void ScrollIfNeeded()
	{
		SetDirty();
		ArrangeIfDirty();

		if (scroll + detailsTab == tabs.Count)
		{
			scroll = 0;
			SetDirty();
			ArrangeIfDirty();
			while (scroll + detailsTab < tabs.Count)
			{
				scroll++;
				SetDirty();
				ArrangeIfDirty();
			}
		}
	}

	/// <summary>
	/// Handles left presses by hit code. A close button asks TabRemoving before removing the tab. A
	/// tab body selects the tab and may start a rename or a drag. tabs.Count adds a tab. The
	/// navigation codes change the selection and the scroll.
	/// </summary>
	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);

		if (e.Button == MouseButtons.Left)
		{
			bool closeRect;
			int index = GetIndexAt(new Point(e.X, e.Y), out closeRect);

			// tab click
			if (index >= 0 && index < tabs.Count)
			{
				// close button
				if (closeRect)
				{
					// Removal runs OnTabsChanged, which adjusts the selection; ScrollIfNeeded then
					// pulls earlier tabs in if the end was showing.
					TabItem val = tabs[index];
					if (OnRemoving(val))
					{
						tabs.RemoveAt(index);
						OnTabRemoved(new TabEventArgs(val));

						ScrollIfNeeded();

						// The tab under the cursor has changed, so stale hover state is dropped.
						hovered = -1;
						hasMouse = false;
					}
				}
				else
				{
					TabbedDiagramView view = Parent is TabbedDiagramView ? Parent as TabbedDiagramView : null;

					// Renaming starts only on a press on the tab that was already selected, and
					// only under a TabbedDiagramView that allows renaming pages.
					bool selectionChanged = selectedIndex != index;
					SelectedIndex = index;

					// Capture keeps moves and the release coming here, so OnMouseMove can start a
					// drag measured from pushOrigin.
					Capture = true;
					mousePushed = true;
					pushOrigin = new Point(e.X, e.Y);

					// perform the "renaming" operation
					if (!selectionChanged && view != null &&
						view.AllowRenamePages)
					{
						TabItem rename = tabs[index];
						// The editor overlays the tab and is named NameOfEditor so ClearEditors
						// can find it later.
						TextBox editor = new TextBox();
						editor.Text = rename.Title;
						editor.Multiline = true;
						editor.Bounds = rename.Bounds;
						editor.Name = NameOfEditor;

						// Losing focus commits the text unless Escape has set Tag; disposal is
						// posted with BeginInvoke rather than run inside the editor's own event.
						// After Enter has committed, rename.Title already equals the text, so a
						// later LostFocus raises no second rename event.
						editor.LostFocus += new EventHandler(
							(object _this, EventArgs ex) =>
							{
								// canceled
								if (editor.Tag == null)
								{
									string title = rename.Title;
									rename.Title = editor.Text;
									Controls.Remove(editor);
									BeginInvoke(new Action(editor.Dispose));

									if (title != editor.Text)
										OnPageRenamed(new PageRenamedEventArgs(rename.Tag as DiagramPage, title, editor.Text));
								}
							});

						// Enter commits just as LostFocus does. Escape marks Tag and removes the
						// editor, leaving the title unchanged.
						editor.KeyDown += new KeyEventHandler(
							(object _this, KeyEventArgs ex) =>
							{
								// accept?
								if (ex.KeyCode == Keys.Enter)
								{
									string title = rename.Title;
									string newTitle = editor.Text;
									rename.Title = editor.Text;
									Controls.Remove(editor);
									BeginInvoke(new Action(editor.Dispose));

									if (title != newTitle)
										OnPageRenamed(new PageRenamedEventArgs(rename.Tag as DiagramPage, title, newTitle));
								}

								// cancel?
								if (ex.KeyCode == Keys.Escape)
								{
									// set a marker, so that the Lost Focus
									// event is aware that the operation has
									// been aborted
									editor.Tag = 0;
									Controls.Remove(editor);
									BeginInvoke(new Action(editor.Dispose));
								}
							});

						Controls.Add(editor);
						editor.Focus();
						editor.SelectAll();
						// Returning here skips ClearEditors, which would remove the editor just
						// added.
						return;
					}

					ClearEditors();
				}
				return;
			}

			// new tab button
			if (index == tabs.Count)
			{
				// TabAdding may cancel; otherwise the tab is appended, so the old count index is
				// its position and it becomes selected.
				TabItem info = new TabItem();
				if (OnAdding(info))
				{
					tabs.Add(info);
					OnTabAdded(new TabEventArgs(info));

					SelectedIndex = index;
				}

				ClearEditors();
				return;
			}

			// back end scroll
			if (index == -10 || index == -7 || index == -9 || index == -8)
			{
				// -9 and -8 scroll one step at once and start a 200 ms repeat timer; -10 and -7
				// scroll only on release. The selection also moves: -8 to the next tab, -9 to the
				// previous, -10 to the first, -7 to the last, clamped to the range. Example: 5
				// tabs with index 4 selected stay at 4 after -8.
				Capture = true;
				mousePushedForScroll = true;
				scrollPushRect = index;

				if (index == -9 || index == -8)
				{
					if (index == -9 && scroll > 0) scroll--;
					if (index == -8 && scroll + detailsTab < tabs.Count) scroll++;
					SetDirty();

					scrollTimer = new Timer();
					scrollTimer.Tick += new EventHandler(OnScroll);
					scrollTimer.Interval = 200;
					scrollTimer.Start();
				}

				int newSelected = SelectedIndex;
				if (index == -8)
					newSelected = System.Math.Min(newSelected + 1, tabs.Count - 1);
				if (index == -9)
					newSelected = System.Math.Max(newSelected - 1, 0);
				if (index == -10)
					newSelected = 0;
				if (index == -7)
					newSelected = tabs.Count - 1;
				SelectedIndex = newSelected;
				ClearEditors();
				Invalidate();
			}
		}
	}

	/// <summary>
	/// Removes and disposes any rename editor still open, found by its NameOfEditor name.
	/// </summary>
	private void ClearEditors()
	{
		foreach (var child in Controls)
		{
			if (child is not TextBox)
				continue;

			if ((child as TextBox).Name == NameOfEditor)
			{
				TextBox editor = child as TextBox;
				Controls.Remove(editor);
				editor.Dispose();
			}
		}
	}

	/// <summary>
	/// While a tab press is held with reordering allowed, hover tracking is skipped. A move of 5 or
	/// more pixels on either axis from pushOrigin starts dragging the selected tab and the 200 ms
	/// auto-scroll timer; after that, each move only repaints the drop marker.
	/// </summary>
	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);

		if (mousePushed && allowReorder)
		{
			if (!prepareToDrag)
			{
				if (Math.Abs(e.X - pushOrigin.X) >= 5 ||
					Math.Abs(e.Y - pushOrigin.Y) >= 5)
				{
					if (SelectedTab != null)
					{
						prepareToDrag = true;
						dragInfo = SelectedTab;

						animationTimer = new Timer();
						animationTimer.Tick += new EventHandler(OnTimer);
						animationTimer.Interval = 200;
						animationTimer.Start();

						Invalidate();
					}
				}
				return;
			}
			else
			{
				Invalidate();
				return;
			}
		}

		bool back;
		int index = GetIndexAt(new Point(e.X, e.Y), out back);

		// Repaints only when the hit code or the over-close-button flag changes.
		if (hovered != index || hasMouse != back)
		{
			hovered = index;
			hasMouse = back;
			Invalidate();
		}
	}

	/// <summary>
	/// Releases capture and finishes whichever press was active: a navigation press or a drag.
	/// </summary>
	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);

		if (Capture) Capture = false;

		mousePushed = false;

		if (mousePushedForScroll)
		{
			// -10 and -7 act only if released over the button they were pressed on: -10 resets
			// scroll to 0, and -7 advances it until the last tab is visible.
			if (scrollPushRect == -10)
			{
				if (GetIndexAt(new Point(e.X, e.Y)) == -10)
				{
					scroll = 0;
					SetDirty();
				}
			}
			else if (scrollPushRect == -7)
			{
				if (GetIndexAt(new Point(e.X, e.Y)) == -7)
				{
					while (scroll + detailsTab < tabs.Count)
					{
						scroll++;
						SetDirty();
						ArrangeIfDirty();
					}
				}
			}
			else
			{
				// -9 and -8 end by stopping their repeat timer.
				scrollTimer.Tick -= new EventHandler(OnScroll);
				scrollTimer.Stop();
				scrollTimer.Dispose();
				scrollTimer = null;
			}
			mousePushedForScroll = false;

			Invalidate();
		}

		if (prepareToDrag)
		{
			animationTimer.Tick -= new EventHandler(OnTimer);
			animationTimer.Stop();
			animationTimer.Dispose();
			animationTimer = null;

			prepareToDrag = false;

			// reorder the pages
			int originalIndex = tabs.IndexOf(dragInfo);
			// Dropping on a tab puts the dragged tab before it when released in the tab's leading
			// half and after it otherwise. Removing the dragged tab shifts later tabs back by one,
			// so forward targets are decremented first. Example: A,B,C,D dragging A onto C's
			// trailing half gives index 1, newIndex 2 and B,C,A,D.
			if (originalIndex != -1)
			{
				bool closeRect;
				Rectangle tabBounds;

				int index = GetIndexAt(new Point(e.X, e.Y),
					out closeRect, out tabBounds);

				if (index >= 0 && index < tabs.Count)
				{
					if (index != originalIndex)
					{
						// Correct forward drags that result in same target index.
						if (index > originalIndex) index--;
						int newIndex = index + 1;

						if (IsHorizontal)
						{
							if (e.X < tabBounds.X + tabBounds.Width / 2)
								newIndex = index;
						}
						else
						{
							if (e.Y < tabBounds.Y + tabBounds.Height / 2)
								newIndex = index;
						}

						// Turning allowEvents off keeps OnTabsChanged from re-hooking, remeasuring
						// and reselecting during the move. The selection follows the tab only when
						// the dragged tab was the selected one.
						allowEvents = false;
						tabs.RemoveAt(originalIndex);
						tabs.Insert(newIndex, dragInfo);
						allowEvents = true;

						if (selectedIndex == originalIndex)
							SelectedIndex = newIndex;

						OnTabMoved(new TabMovedEventArgs(dragInfo, originalIndex, newIndex));
						SetDirty();
					}
				}
			}

			Invalidate();
			dragInfo = null;
		}
	}

	/// <summary>
	/// On each 200 ms tick of a drag, scrolls one tab when the cursor is within 5 pixels of either
	/// end of the strip. It stops at scroll 0, or once scroll + detailsTab reaches the count.
	/// </summary>
	private void OnTimer(object sender, EventArgs e)
	{
		if (!prepareToDrag) return;

		Point client = this.PointToClient(Control.MousePosition);
		bool inc = false, dec = false;

		if (!IsHorizontal)
		{
			if (client.Y < ClientRectangle.Top + 5)
				dec = true;
			else if (client.Y > ClientRectangle.Bottom - 5)
				inc = true;
		}
		else
		{
			if (client.X < ClientRectangle.Left + 5)
				dec = true;
			else if (client.X > ClientRectangle.Right - 5)
				inc = true;
		}

		if (inc && scroll < tabs.Count - detailsTab)
		{
			scroll++;
			SetDirty();
			Invalidate();
		}
		else if (dec && scroll > 0)
		{
			scroll--;
			SetDirty();
			Invalidate();
		}
	}

	/// <summary>
	/// Repeats a -9 or -8 step on each tick while the press is held and the cursor is still over
	/// the pressed button.
	/// </summary>
	private void OnScroll(object sender, EventArgs e)
	{
		if (!mousePushedForScroll) return;

		Point client = this.PointToClient(Control.MousePosition);
		int index = GetIndexAt(client);

		if (index == scrollPushRect)
		{
			if (index == -9 && scroll > 0) scroll--;
			if (index == -8 && scroll + detailsTab < tabs.Count) scroll++;
			SetDirty();
			Invalidate();
		}
	}

	/// <summary>
	/// Uses an invariant-culture comparison, which is case-sensitive.
	/// </summary>
	public TabItem FindTabByTitle(string title)
	{
		return FindTabByTitle(title, System.StringComparison.InvariantCulture);
	}

	/// <summary>
	/// Returns the first tab in collection order whose title matches, or null.
	/// </summary>
	public TabItem FindTabByTitle(string title, StringComparison comparisonType)
	{
		foreach (TabItem info in tabs)
			if (string.Equals(info.Title, title, comparisonType))
				return info;

		return null;
	}

	private int GetIndexAt(Point p)
	{
		bool closeRect;
		return GetIndexAt(p, out closeRect);
	}

	private int GetIndexAt(Point p, out bool closeRect)
	{
		Rectangle rr;
		return GetIndexAt(p, out closeRect, out rr);
	}

	/// <summary>
	/// Returns the shared hit code: the index of the first tab from scroll whose Bounds contain p,
	/// tabs.Count for the create-new button, -10, -9, -8 or -7 for the navigation buttons, or -1.
	/// Tabs are tested before buttons. tabBounds receives the rectangle hit, or Rectangle.Empty.
	/// </summary>
	private int GetIndexAt(Point p, out bool closeRect, out Rectangle tabBounds)
	{
		ArrangeIfDirty();

		closeRect = false;

		for (int i = scroll; i < tabs.Count; i++)
		{
			Rectangle r = tabs[i].Bounds;
			if (r.Contains(p))
			{
				if (showCloseButtons)
				{
					Rectangle close = r;
					if (!IsHorizontal)
					{
						close.Width = r.Height;
						close.Height = r.Width;
					}
					Rectangle rect = GetCloseRect(close);
					// For vertical tabs, p is mapped through the inverse of OnPaint's rotation and
					// then tested against the unrotated close rectangle.
					if (!IsHorizontal)
					{
						Matrix m = new Matrix();
						if (tabAlignment == TabAlignment.Left)
						{
							m.RotateAt(-90,
								new PointF(close.X + close.Width / 2, close.Y + close.Width / 2));
						}
						else if (tabAlignment == TabAlignment.Right)
						{
							m.RotateAt(90,
								new PointF(close.X + close.Height / 2, close.Y + close.Height / 2));
						}
						m.Invert();
						Point[] points = { p };
						m.TransformPoints(points);
						p = points[0];
						m.Dispose();
					}
					if (rect.Contains(p)) closeRect = true;
				}

				tabBounds = r;
				return i;
			}
		}

		if (showCreateNewTab)
		{
			Rectangle add = createNewRect;
			if (add.Contains(p))
			{
				tabBounds = add;
				return tabs.Count;
			}
		}

		if (showNavigationButtons)
		{
			if (leftRect.Contains(p))
			{
				tabBounds = leftRect; return -10;
			}

			if (rightRect.Contains(p))
			{
				tabBounds = rightRect; return -9;
			}

			if (rightOverRect.Contains(p))
			{
				tabBounds = rightOverRect; return -8;
			}

			if (leftOverRect.Contains(p))
			{
				tabBounds = leftOverRect; return -7;
			}
		}

		tabBounds = Rectangle.Empty;
		return -1;
	}

	/// <summary>
	/// Takes a 12-pixel-wide slot starting 16 pixels before the right edge and squares it, centered
	/// across the tab. Example: (0,0,100,24) becomes (84,6,12,12).
	/// </summary>
	private Rectangle GetCloseRect(Rectangle r)
	{
		Rectangle result = r;
		result.X = result.Right - 16;
		result.Width = 12;

		if (result.Width > result.Height)
		{
			result.X += (result.Width - result.Height) / 2;
			result.Width = result.Height;
		}
		else
		{
			result.Y += (result.Height - result.Width) / 2;
			result.Height = result.Width;
		}

		return result;
	}

	private void InitializeTabs()
	{
		for (int i = 0; i < tabs.Count; i++)
		{
			TabItem info = tabs[i];
			InitializeTab(info);
		}
	}

	/// <summary>
	/// Measures the title in the current font and stores DesiredSize in strip orientation, swapped
	/// for vertical strips. It adds 8 of padding, then 16 along and at least 20 across for a close
	/// button, then 20 along and at least 24 across for an icon. Example, horizontal: 50.3 by 13.2
	/// rounds up to 51 by 14, then 59 by 22, 75 by 22, and 95 by 24.
	/// </summary>
	private void InitializeTab(TabItem info)
	{
		Graphics g = CreateGraphics();
		SizeF measured = g.MeasureString(info.Title, Font);
		g.Dispose();
		Size base_ = IsHorizontal ?
			new Size(
			(int)System.Math.Ceiling(measured.Width),
			(int)System.Math.Ceiling(measured.Height)) :
			new Size(
			(int)System.Math.Ceiling(measured.Height),
			(int)System.Math.Ceiling(measured.Width));

		// added padding
		base_.Width += 8;
		base_.Height += 8;

		if (showCloseButtons)
		{
			if (IsHorizontal)
			{
				base_.Width += 16;
				base_.Height = System.Math.Max(base_.Height, 20);
			}
			else
			{
				base_.Height += 16;
				base_.Width = System.Math.Max(base_.Width, 20);
			}
		}

		if (info.Icon != null)
		{
			if (IsHorizontal)
			{
				base_.Width += 20;
				base_.Height = System.Math.Max(base_.Height, 24);
			}
			else
			{
				base_.Height += 20;
				base_.Width = System.Math.Max(base_.Width, 24);
			}
		}

		info.DesiredSize = base_;
	}

	/// <summary>
	/// Ignored while allowEvents is false. New tabs are hooked and measured, and removed tabs are
	/// unhooked. The selection then goes to 0 if nothing was selected and tabs exist, or is clamped
	/// to the last index, which gives -1 once the collection is empty.
	/// </summary>
	private void OnTabsChanged(object sender, NotifyCollectionChangedEventArgs<TabItem> e)
	{
		if (allowEvents)
		{
			if (e.NewItems != null)
			{
				foreach (TabItem tab in e.NewItems)
				{
					tab.PropertyChanged += new PropertyChangedEventHandler(OnTabChanged);
					InitializeTab(tab);

					// as Arrange only wraps the first N tabs, and the new
					// tab might fit in this range, this recalculates the
					// number of visible pages
					SetDirty();
				}
			}

			if (e.OldItems != null)
			{
				foreach (TabItem tab in e.OldItems)
					tab.PropertyChanged -= new PropertyChangedEventHandler(OnTabChanged);
			}

			if (selectedIndex == -1 && tabs.Count > 0)
				SelectedIndex = 0;
			else if (selectedIndex >= tabs.Count)
				SelectedIndex = tabs.Count - 1;
			SetDirty();
			Invalidate();
		}
	}

	/// <summary>
	/// Title and Icon change the measured size, so the tab is remeasured and the layout redone;
	/// TitleColor needs only a repaint.
	/// </summary>
	private void OnTabChanged(object sender, PropertyChangedEventArgs e)
	{
		TabItem info = sender as TabItem;

		if (e.PropertyName == "Title" || e.PropertyName == "Icon")
		{
			InitializeTab(info);
			SetDirty();
			Invalidate();
		}
		else if (e.PropertyName == "TitleColor")
		{
			Invalidate();
		}
	}

	/// <summary>
	/// The font affects every measured size.
	/// </summary>
	protected override void OnFontChanged(EventArgs e)
	{
		base.OnFontChanged(e);
		InitializeTabs();
		SetDirty();
	}

	/// <summary>
	/// Each timer is created when its drag or scroll press starts and set back to null when that
	/// press ends.
	/// </summary>
	private Timer animationTimer, scrollTimer;

	private Size lastSize;

	/// <summary>
	/// The navigation hit code (-10 to -7) that the current scroll press began on.
	/// </summary>
	private int scrollPushRect;

	/// <summary>
	/// The cap on a tab's length along the strip, exposed as MaxTabSize.
	/// </summary>
	private int maxTabWidth;
	/// <summary>
	/// scroll is the index of the first shown tab; detailsTab is how many tabs from there the last
	/// arrangement fitted.
	/// </summary>
	private int scroll, detailsTab;

	/// <summary>
	/// hasMouse: the last hit was on a close button; mousePushed: a tab press is held;
	/// mousePushedForScroll: a navigation press is held; prepareToDrag: a reorder drag is under
	/// way.
	/// </summary>
	private bool hasMouse, mousePushed, mousePushedForScroll, prepareToDrag;
	private Point pushOrigin;

	private ObservableCollection<TabItem> tabs;
	/// <summary>
	/// hovered holds the hit code under the cursor, or -1.
	/// </summary>
	private int selectedIndex, hovered;

	private bool showCloseButtons;
	private bool showNavigationButtons;
	private bool showCreateNewTab;
	private bool allowReorder;
	private TabAlignment tabAlignment;

	private Rectangle leftRect, rightRect, rightOverRect, leftOverRect;

	private Rectangle createNewRect;

	/// <summary>
	/// The tab being dragged, held by reference so its index can be found again on release.
	/// </summary>
	private TabItem dragInfo;

	private IxvoTran.Drawing.Brush activeTabBrush;
	private IxvoTran.Drawing.Brush activeTabInverseBrush;
	private IxvoTran.Drawing.Brush tabBackBrush;
	private IxvoTran.Drawing.Brush tabHoverBrush;
	private IxvoTran.Drawing.Brush pressedBrush;
	private IxvoTran.Drawing.Pen tabFramePen;
	private ImageList tabImages;
	private System.ComponentModel.IContainer components;

	event EventHandler selectedIndexChanged;
	event EventHandler<TabEventArgs> tabAdded;
	event EventHandler<TabCancelEventArgs> tabAdding;
	event EventHandler<TabMovedEventArgs> tabMoved;
	event EventHandler<TabCancelEventArgs> tabRemoving;
	event EventHandler<TabEventArgs> tabRemoved;

	event EventHandler<PageRenamedEventArgs> pageRenamed;

	/// <summary>
	/// Cleared only around the remove and insert of a reorder.
	/// </summary>
	private bool allowEvents = true;
	private const string NameOfEditor = "RenamingEditor";

	/// <summary>
	/// Top and Bottom lay tabs out along x; Left and Right lay them out along y.
	/// </summary>
	private bool IsHorizontal
	{
		get 
		{
			return
				tabAlignment == TabAlignment.Top ||
				tabAlignment == TabAlignment.Bottom;
		}
	}

	#region Properties

	public ObservableCollection<TabItem> Tabs
	{
		get { return tabs; }
	}

	/// <summary>
	/// No range check is made; the event fires and the strip repaints only when the value changes.
	/// </summary>
	public int SelectedIndex
	{
		get { return selectedIndex; }
		set
		{
			if (selectedIndex == value)
				return;

			selectedIndex = value;
			OnSelectedIndexChanged(EventArgs.Empty);
			Invalidate();
		}
	}

	/// <summary>
	/// Null when the index is out of range, including -1.
	/// </summary>
	private TabItem SelectedTab
	{
		get
		{
			if (selectedIndex >= 0 && selectedIndex < tabs.Count)
				return tabs[selectedIndex];
			return null;
		}
	}

	/// <summary>
	/// Close buttons change the measured sizes, so every tab is remeasured.
	/// </summary>
	public bool ShowCloseButtons
	{
		get { return showCloseButtons; }
		set
		{
			if (showCloseButtons == value) return;
			showCloseButtons = value;
			InitializeTabs();
			SetDirty();
			Invalidate();
		}
	}

	public bool ShowNavigationButtons
	{
		get { return showNavigationButtons; }
		set
		{
			if (showNavigationButtons == value)
				return;

			showNavigationButtons = value;
			SetDirty();
			Invalidate();
		}
	}

	public bool ShowCreateNewTab
	{
		get { return showCreateNewTab; }
		set
		{
			if (showCreateNewTab == value)
				return;

			showCreateNewTab = value;
			SetDirty();
			Invalidate();
		}
	}

	/// <summary>
	/// Read on the next press, so nothing is repainted.
	/// </summary>
	public bool AllowReorder
	{
		get { return allowReorder; }
		set
		{
			if (allowReorder == value)
				return;

			allowReorder = value;
		}
	}

	/// <summary>
	/// Switching between horizontal and vertical swaps the measured axes, so all tabs are
	/// remeasured.
	/// </summary>
	public TabAlignment TabAlignment
	{
		get { return tabAlignment; }
		set
		{
			if (tabAlignment == value)
				return;

			tabAlignment = value;
			InitializeTabs();
			SetDirty();
			Invalidate();
		}
	}

	/// <summary>
	/// The cap is applied to DesiredSize when ArrangeIfDirty runs.
	/// </summary>
	public int MaxTabSize
	{
		get { return maxTabWidth; }
		set
		{
			if (maxTabWidth == value)
				return;

			maxTabWidth = value;
			InitializeTabs();
			SetDirty();
			Invalidate();
		}
	}

	#endregion

	#region Events

	protected virtual void OnSelectedIndexChanged(EventArgs e)
	{
		if (selectedIndexChanged != null)
			selectedIndexChanged(this, e);
	}

	/// <summary>
	/// Handlers are combined into a private delegate, which the protected On method raises when it
	/// is non-null; the other events below follow the same pattern.
	/// </summary>
	public event EventHandler SelectedIndexChanged
	{
		add
		{
			selectedIndexChanged =
				(EventHandler)System.Delegate.Combine(selectedIndexChanged, value);
		}
		remove
		{
			selectedIndexChanged =
				(EventHandler)System.Delegate.Remove(selectedIndexChanged, value);
		}
	}

	protected virtual void OnTabAdded(TabEventArgs e)
	{
		if (tabAdded != null)
			tabAdded(this, e);
	}

	public event EventHandler<TabEventArgs> TabAdded
	{
		add 
		{
			tabAdded =
				(EventHandler<TabEventArgs>)
				System.Delegate.Combine(tabAdded, value);
		}
		remove 
		{
			tabAdded =
				(EventHandler<TabEventArgs>)
				System.Delegate.Remove(tabAdded, value);
		}
	}

	/// <summary>
	/// Returns false when a TabAdding handler set Cancel.
	/// </summary>
	private bool OnAdding(TabItem info)
	{
		TabCancelEventArgs val = new TabCancelEventArgs(info);
		OnTabAdding(val);
		return !val.Cancel;
	}

	protected virtual void OnTabAdding(TabCancelEventArgs e)
	{
		if (tabAdding != null)
			tabAdding(this, e);
	}

	public event EventHandler<TabCancelEventArgs> TabAdding
	{
		add 
		{
			tabAdding =
					(EventHandler<TabCancelEventArgs>)
					System.Delegate.Combine(tabAdding, value);
		}
		remove 
		{
			tabAdding =
					(EventHandler<TabCancelEventArgs>)
					System.Delegate.Remove(tabAdding, value);
		}
	}

	protected virtual void OnTabMoved(TabMovedEventArgs e)
	{
		if (tabMoved != null)
			tabMoved(this, e);
	}

	public event EventHandler<TabMovedEventArgs> TabMoved
	{
		add 
		{
			tabMoved =
					(EventHandler<TabMovedEventArgs>)
					System.Delegate.Combine(tabMoved, value);
		}
		remove 
		{
			tabMoved =
					(EventHandler<TabMovedEventArgs>)
					System.Delegate.Remove(tabMoved, value);
		}
	}

	protected virtual void OnTabRemoved(TabEventArgs e)
	{
		if (tabRemoved != null)
			tabRemoved(this, e);
	}

	public event EventHandler<TabEventArgs> TabRemoved
	{
		add 
		{
			tabRemoved =
					(EventHandler<TabEventArgs>)
					System.Delegate.Combine(tabRemoved, value);
		}
		remove 
		{
			tabRemoved =
					(EventHandler<TabEventArgs>)
					System.Delegate.Remove(tabRemoved, value);
		}
	}

	/// <summary>
	/// Returns false when a TabRemoving handler set Cancel.
	/// </summary>
	private bool OnRemoving(TabItem info)
	{
		TabCancelEventArgs val = new TabCancelEventArgs(info);
		OnTabRemoving(val);
		return !val.Cancel;
	}

	protected virtual void OnTabRemoving(TabCancelEventArgs e)
	{
		if (tabRemoving != null)
			tabRemoving(this, e);
	}

	public event EventHandler<TabCancelEventArgs> TabRemoving
	{
		add 
		{
			tabRemoving =
					(EventHandler<TabCancelEventArgs>)
					System.Delegate.Combine(tabRemoving, value);
		}
		remove 
		{
			tabRemoving =
					(EventHandler<TabCancelEventArgs>)
					System.Delegate.Remove(tabRemoving, value);
		}
	}

	protected virtual void OnPageRenamed(PageRenamedEventArgs e)
	{
		if (pageRenamed != null)
			pageRenamed(this, e);
	}

	/// <summary>
	/// Raised by the rename editor with the tab's Tag cast to DiagramPage, which is null if the Tag
	/// is not one.
	/// </summary>
	internal event EventHandler<PageRenamedEventArgs> PageRenamed
	{
		add
		{
			pageRenamed =
					(EventHandler<PageRenamedEventArgs>)
					System.Delegate.Combine(pageRenamed, value);
		}
		remove
		{
			pageRenamed =
					(EventHandler<PageRenamedEventArgs>)
					System.Delegate.Remove(pageRenamed, value);
		}
	}

	#endregion

	#region Component Designer generated code

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabStrip));
		this.tabImages = new System.Windows.Forms.ImageList(this.components);
		this.SuspendLayout();
		// 
		// tabImages
		// 
		this.tabImages.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("tabImages.ImageStream"));
		this.tabImages.TransparentColor = System.Drawing.Color.Transparent;
		this.tabImages.Images.SetKeyName(0, "");
		this.tabImages.Images.SetKeyName(1, "");
		this.tabImages.Images.SetKeyName(2, "");
		this.tabImages.Images.SetKeyName(3, "");
		this.ResumeLayout(false);

	}

	#endregion
}
