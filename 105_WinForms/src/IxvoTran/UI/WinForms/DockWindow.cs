/*
 * Implements a docking pane that holds a set of DockItem entries and draws everything itself in
 * OnPaint: tabs, title bar, window buttons and the content frame. The selected item's content
 * control is its only child. Changes to the item collection go through OnItemsChanged, which
 * assigns or clears item ownership and moves the selection. Almost every state change then calls
 * RecalculateLayout, which resizes the window (auto-hide only), rebuilds the tab rectangles in the
 * items dictionary, places the content control and invalidates. The display mode comes from the
 * selected item, so most layout and drawing branches on WindowMode. Mouse handlers track presses
 * on tabs, title bar and buttons, turn drags past five pixels into detach requests, and report
 * activation and deactivation of the selected item as focus moves.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// Readers of the items dictionary depend on RecalculateTabs having run while tabs were
	/// visible, because that method clears the dictionary first and refills it only when
	/// TabsVisible is true.
	/// </summary>
	public class DockWindow : DockPanel
	{
		/// <summary>
		/// The currently selected tab.
		/// </summary>
		int selectedIndex = -1;

		/// <summary>
		/// Index of the tab under the mouse, or -1 if there is none.
		/// </summary>
		int hoverIndex = -1;

		/// <summary>
		/// Index of tab currently selected for auto-hide.
		/// </summary>
		int autoHideIndex = -1;

		/// <summary>
		/// Whether the selected item has been reported as activated.
		/// </summary>
		bool focused;

		/// <summary>
		/// The center of the window's location.
		/// </summary>
		Point center;

		/// <summary>
		/// Height of the Window's title bar.
		/// </summary>
		int headerSize = 20;
		
		/// <summary>
		/// Defines the position of the window's tabs.
		/// </summary>
		TabAlignment tabAlignment;

		/// <summary>
		/// Used to track the mouse cursor position when pressing left mouse button.
		/// </summary>
		Point mouseDownLocation;

		/// <summary>
		/// Set to true when the mouse is down on a tab.
		/// </summary>
		bool mouseDownTab;

		/// <summary>
		/// Set to true when the mouse is down on a button.
		/// </summary>
		bool mouseDownButton;

		/// <summary>
		/// Set to true when the mouse is down on the title bar.
		/// </summary>
		bool mouseDownTitlebar;

		/// <summary>
		/// Whether items removed from the window are detached from it.
		/// </summary>
		bool detachRemovedItems;

		/// <summary>
		/// Bounds of each item's tab.
		/// </summary>
		Dictionary<DockItem, Rectangle> items = new Dictionary<DockItem, Rectangle>();

		/// <summary>
		/// Copy of the item collection as of the last change, used when the collection is cleared.
		/// </summary>
		List<DockItem> lastItems = new List<DockItem>();
		/// <summary>
		/// Button under the current left press. GetState draws it as pushed, and OnMouseUp raises
		/// its click only if the release lands on this same button.
		/// </summary>
		TitleBarButton mouseDownButtonInstance;
		/// <summary>
		/// Button last found under the cursor while no press is pending. GetState draws it with
		/// hover colours until ClearMouseDownData resets it.
		/// </summary>
		TitleBarButton hoverButton;

		/// <summary>
		/// The order of this collection sets the tab order. RecalculateTabs lays it out from the
		/// last item to the first, so the last item sits at the start of the strip.
		/// </summary>
		internal ObservableCollection<DockItem> dockItems;
        private ContextMenuStrip mainContextMenu;
		private ContextMenuStrip tabbedContextMenu;
		/// <summary>
		/// Shared check-mark image. Its Tag stores the index of the main menu entry that currently
		/// shows it.
		/// </summary>
		Image checkedMark;

		/// <summary>
		/// Distance in pixels that a modern-style document tab's slanted edge reaches back before
		/// its own rectangle.
		/// </summary>
		const int ARC_WIDTH = 12;

		/// <summary>
		/// Creates a new DockWindow instance.
		/// </summary>
		/// <param name="dockCtrl"></param>
		public DockWindow(DockControl dockCtrl)
			: base(dockCtrl)
		{
			// Draws a black right-pointing triangle into a 20x20 bitmap to use as the check mark.
			// OnContextMenuClick treats any entry carrying an image as the current choice.
			Bitmap bmp = new Bitmap(20, 20);
			Graphics g = Graphics.FromImage(bmp);
			Brush brush = new SolidBrush(Color.Black);
			using (GraphicsPath mark = new GraphicsPath())
			{
				mark.AddLine(new PointF(8.5f, 5), new PointF(13.5f, 10));
				mark.AddLine(new PointF(13.5f, 10), new PointF(8.5f, 15));
				mark.AddLine(new PointF(8.5f, 15), new PointF(8.5f, 5));
				g.FillPath(brush, mark);
			}
			g.Dispose();
			brush.Dispose();
			checkedMark = bmp;

			// Entry positions matter: ShowContextMenu addresses these five entries by index 0 to
			// 4, while OnContextMenuClick identifies them by their resource text.
			this.mainContextMenu = new ContextMenuStrip();
			this.mainContextMenu.Items.Add(Resources.DockWindow.ContextMenu_Docked);
			this.mainContextMenu.Items.Add(Resources.DockWindow.ContextMenu_Floating);
			this.mainContextMenu.Items.Add(Resources.DockWindow.ContextMenu_Tabbed);
			this.mainContextMenu.Items.Add(Resources.DockWindow.ContextMenu_AutoHide);
			this.mainContextMenu.Items.Add(Resources.DockWindow.ContextMenu_Dialog);
			this.mainContextMenu.ItemClicked += OnContextMenuClick;
			this.mainContextMenu.Items[0].Image = checkedMark;
			// Entry 0 starts out marked, and the Tag records that so ShowContextMenu can clear it
			// before marking another entry.
			checkedMark.Tag = 0;

			// The tabbed menu starts empty and is rebuilt from the current items on every
			// ShowContextMenu call.
			this.tabbedContextMenu = new ContextMenuStrip();
			this.tabbedContextMenu.ItemClicked += OnContextMenuClick;

			this.tabAlignment = TabAlignment.Bottom;
			// Removal normally detaches items from this window. OnContextMenuClick switches this
			// off briefly to move an item to another position in the collection.
			this.detachRemovedItems = true;
			this.dockItems = new ObservableCollection<DockItem>();
			this.dockItems.CollectionChanged += OnItemsChanged;

			#region events
			// IncludeContentControlMouse attaches the same mouse and focus handlers to the hosted
			// content control, which is why they check the sender.
			MouseDown += OnMouseDown;
			MouseMove += OnMouseMove;
			MouseUp += OnMouseUp;
			MouseLeave += OnMouseLeave;
			MouseEnter += OnMouseEnter;
			SizeChanged += OnSizeChanged;
			GotFocus += OnControlGotFocus;
			LostFocus += OnControlLostFocus;
			#endregion
		}

		/// <summary>
		/// Reports the selected item as activated when the window gains focus. The focused flag
		/// keeps this method and OnPaint from reporting it twice, and nothing is reported when
		/// there is no selection or the index is past the end of the items.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			if (selectedIndex < dockItems.Count)
				if (selectedIndex != -1 && !focused)
				{
					focused = true;
					DockControl.OnItemActivated(this.dockItems[this.selectedIndex]);
				}
		}
		/// <summary>
		/// Reports the selected item as deactivated on focus loss, with the same range checks as
		/// OnGotFocus. DeactivateItem also clears the focused flag.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);

			if (selectedIndex < dockItems.Count)
				if (selectedIndex != -1)
					DeactivateItem(dockItems[selectedIndex]);
		}

		/// <summary>
		/// Repaints on enter and leave because the title bar, tab and button colours depend on
		/// ContainsFocus.
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			Invalidate();
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			Invalidate();
		}

		/// <summary>
		/// Attached both to this window and to the hosted content control, so focus changes inside
		/// the content also repaint the frame.
		/// </summary>
		void OnControlGotFocus(object sender, EventArgs e)
		{
			Invalidate();    
		}

		void OnControlLostFocus(object sender, EventArgs e)
		{
			Invalidate();
		}

        /// <summary>
        /// Handles both menus. An entry that shows the check mark is already the current choice, so
        /// clicking it does nothing.
        /// </summary>
        void OnContextMenuClick(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem.Image != null)
				return;

			// Tabbed menu entries are listed from the last item to the first, so the position is
			// reversed. With three items, the top entry has position 0 and selects item 3 - 1 - 0
			// = 2.
			if (sender == tabbedContextMenu)
			{
				SelectedIndex = tabbedContextMenu.Items.Count - 1 - tabbedContextMenu.Items.IndexOf(e.ClickedItem);
				DockItem item = dockItems[selectedIndex];
				// A tab hidden past the button area is moved to the end of the collection.
				// RecalculateTabs lays the last item out first, and ItemIsVisible always reports
				// it as visible. Detaching is off during Remove so the item keeps its owner, and
				// the following Add notification selects it at its new index.
				if (!ItemIsVisible(items[item]))
				{
					detachRemovedItems = false;
					dockItems.Remove(item);
					detachRemovedItems = true;
					dockItems.Add(item);
				}
				RecalculateLayout();
				return;
			}

			// The five entries map, in menu order, to DIALOG, DOCKED, TABBED, AUTOHIDE and
			// FULLDOCUMENT. ShowContextMenu uses the same order to choose which entry to mark.
			if (e.ClickedItem.Text == Resources.DockWindow.ContextMenu_Docked)
				DockControl.OnItemWindowModeChanged(this, DockWindowMode.DIALOG);

			if (e.ClickedItem.Text == Resources.DockWindow.ContextMenu_Floating)
				DockControl.OnItemWindowModeChanged(this, DockWindowMode.DOCKED);

			if (e.ClickedItem.Text == Resources.DockWindow.ContextMenu_Tabbed)
				DockControl.OnItemWindowModeChanged(this, DockWindowMode.TABBED);

			if (e.ClickedItem.Text == Resources.DockWindow.ContextMenu_AutoHide)
				DockControl.OnItemWindowModeChanged(this, DockWindowMode.AUTOHIDE);

			if (e.ClickedItem.Text == Resources.DockWindow.ContextMenu_Dialog)
				DockControl.OnItemWindowModeChanged(this, DockWindowMode.FULLDOCUMENT);
		}

		/// <summary>
		/// Leaving the window cancels any pending press, so no drag can start after the cursor
		/// comes back, and clears the hover highlight.
		/// </summary>
		void OnMouseLeave(object sender, EventArgs e)
		{
			ClearMouseDownData();
			hoverIndex = -1;
			Invalidate();
		}

		void OnMouseEnter(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Focuses the window when the press is on the window itself or on a content control that
		/// cannot take focus, which runs OnGotFocus and reports the selected item as activated.
		/// </summary>
		void OnMouseDown(object sender, MouseEventArgs e)
        {
			if (sender == this)
			    Focus();
			else if (sender is Control)
			{
				Control ctl = (Control)sender;
				if (!ctl.CanFocus || !ctl.CanSelect)
				    Focus();
			}

			// Presses forwarded from the content control arrive in that control's coordinates.
			// Going through screen coordinates converts them to this window's client area, where
			// every hit test below is done.
			Point local = new Point(e.X, e.Y);
			if (sender != this)
			{
				local = (sender as Control).PointToScreen(local);
				local = PointToClient(local);
			}

			mouseDownLocation = local;

			// Only a left press can hit a title bar button. The loop checks every button and keeps
			// the last one whose bounds contain the point.
			if (e.Button == MouseButtons.Left)
			{
				mouseDownButtonInstance = null;

				List<TitleBarButton> buttons = WindowMode == DockWindowMode.TABBED ? DockControl.TabbedTitleBarButtons : DockControl.DockedTitleBarButtons;
				for (int it = 0; it < buttons.Count; it++)
				{
					Rectangle r = GetButtonBounds(buttons[it], it);
					if (r.Contains(local))
					{
						mouseDownButtonInstance = buttons[it];
						mouseDownButton = true;
					}
				}
			}

			// A press on a button takes precedence over the tabs. In auto-hide mode a tab press
			// leaves the selection alone and only suspends auto-hiding; in other modes it selects
			// the tab and arms a tab drag.
			if (!mouseDownButton && TabsVisible)
			{
				for (int i = 0; i < dockItems.Count; i++)
				{
					Rectangle r = items[dockItems[i]];
					if (r.Contains(local) && ItemIsVisible(r))
					{
						if (WindowMode != DockWindowMode.AUTOHIDE)
						{
							SelectedIndex = i;
							mouseDownTab = true;
                            break;
						}
						else
						{
							DockControl.SuspendAutoHide = true;
							break;
						}
					}
				}
			}

			// A press anywhere else inside the header arms a title bar drag, except in tabbed
			// mode.
			if (!mouseDownTab && !mouseDownButton)
			{
				if (HeaderArea.Contains(local))
				{
					if (WindowMode != DockWindowMode.TABBED)
					{
						mouseDownTitlebar = true;
					}
				}
			}

			// A right press on the title bar or on a tab opens the main window-mode menu at the
			// press point.
			if (e.Button == MouseButtons.Right)
            {
				if (mouseDownTitlebar || mouseDownTab)
					ShowContextMenu(mainContextMenu, local);
            }

			RecalculateLayout();

			if (FindForm() is DockForm)
			{
				DockForm host = FindForm() as DockForm;
				if (host.Controls.Count == 1)
					host.Invalidate();
			}

			// Any press inside an auto-hide form keeps that form from hiding while it is in use.
			if (FindForm() is AutoHideForm)
				DockControl.SuspendAutoHide = true;
		}

		void OnMouseMove(object sender, MouseEventArgs e)
		{
			Point local = new Point(e.X, e.Y);
			if (sender != this)
			{
				local = (sender as Control).PointToScreen(local);
				local = PointToClient(local);
			}

			// With no press pending, moving only updates hover state. The tab under the cursor
			// becomes both hoverIndex and autoHideIndex, and the window repaints only when the
			// hovered tab changes. autoHideIndex is not reset when the cursor leaves every tab, so
			// it keeps the last tab hovered.
			if (!mouseDownTab && !mouseDownButton && !mouseDownTitlebar)
			{
				int oldHover = hoverIndex;
				if (TabsVisible)
				{
					hoverIndex = -1;
					for (int i = 0; i < dockItems.Count; i++)
					{
						Rectangle r = items[dockItems[i]];
						if (r.Contains(local))
						{
							hoverIndex = i;
							autoHideIndex = i;
							break;
						}
					}
				}
				if (oldHover != hoverIndex)
					Invalidate();

				// Button hover is tracked outside auto-hide mode; the header is then repainted so
				// the hovered button's look updates.
				if (WindowMode != DockWindowMode.AUTOHIDE)
				{
					List<TitleBarButton> buttons = WindowMode == DockWindowMode.TABBED ? DockControl.TabbedTitleBarButtons : DockControl.DockedTitleBarButtons;
					for (int it = 0; it < buttons.Count; it++)
					{
						Rectangle r = GetButtonBounds(buttons[it], it);
						if (r.Contains(local))
						{
							hoverButton = buttons[it];
						}
					}
				}

				Invalidate(HeaderArea);
			}
			else if (!mouseDownButton)
			{
				// With a tab or title bar press pending, moving more than 5 pixels along either
				// axis starts a drag. For example, a press at (10,10) followed by a move to
				// (13,16) gives dy = 6, which detaches.
				int dx = Math.Abs(local.X - mouseDownLocation.X);
				int dy = Math.Abs(local.Y - mouseDownLocation.Y);

				if (dockItems.Count > 0)
				{
					if (dx > 5 || dy > 5)
					{
						// drag item
						if (mouseDownTab)
						{
							// A tab drag detaches only the selected item and passes the press
							// point relative to the tab's corner. Capture is released first, and
							// the flag is cleared so the detach happens only once per press.
							Rectangle charter = items[dockItems[selectedIndex]];
							Capture = false;
							DockControl.DetachItem(this, dockItems[selectedIndex], new Point(mouseDownLocation.X - charter.X, mouseDownLocation.Y - charter.Y));
							mouseDownTab = false;
						}

						if (mouseDownTitlebar)
						{
							// A title bar drag passes null instead of an item, together with the
							// press point in client coordinates.
							Capture = false;
							DockControl.DetachItem(this, null, mouseDownLocation);
							mouseDownTitlebar = false;
						}
					}
				}
			}
		}

		void OnMouseUp(object sender, MouseEventArgs e)
		{
			// A button click is raised only when the release falls inside the bounds of the same
			// button that was pressed, so moving off a button before release cancels it.
			if (mouseDownButton)
			{
				List<TitleBarButton> buttons = WindowMode == DockWindowMode.TABBED ? DockControl.TabbedTitleBarButtons : DockControl.DockedTitleBarButtons;
				for (int it = 0; it < buttons.Count; it++)
				{
					TitleBarButton b = buttons[it];
					if (mouseDownButtonInstance == b)
					{
						Rectangle r = GetButtonBounds(b, it);
						if (r.Contains(e.Location))
                            b.RaiseClick(new TitleBarButtonEventArgs(this, r, e));
					}
				}
			}
			// Every release ends the press state and relays out the window, which also repaints
			// the buttons in their normal look.
			ClearMouseDownData();
			RecalculateLayout();
		}

		void OnSizeChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Keeps item ownership and the selection in step with the collection. Inside an
		/// AutoHideForm the items' DockWindow, DockControl and DockParent are left untouched.
		/// </summary>
		void OnItemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			bool inAutoHideForm = Parent is AutoHideForm;

			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
			{
				if (!inAutoHideForm)
				{
					foreach (DockItem item in e.NewItems)
					{
						item.DockWindow = this;
						item.DockControl = DockControl;
						item.DockStyle = DockStyle;
					}
				}
				// After an add, the selection moves to the last item in the notification. For
				// example, adding to a window whose items are at 0 and 1 selects index 2.
				SelectedIndex = dockItems.IndexOf((DockItem)e.NewItems[e.NewItems.Count - 1]);
			}

			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
			{
				if (detachRemovedItems && !inAutoHideForm)
				{
					foreach (DockItem item in e.OldItems)
					{
						item.DockWindow = null;
						item.DockControl = null;
						item.DockParent = null;
					}
				}

				// When the selection now points past the end, it is clamped to the new last index.
				// With three items and index 2 selected, removing any one sets it to 1. An emptied
				// collection leaves the index as it was.
				if (dockItems.Count <= selectedIndex && dockItems.Count > 0)
				{
					SelectedIndex = dockItems.Count - 1;
				}
			}

			// A Reset notification, as raised by Clear, carries no old items, so the snapshot from
			// the previous change supplies the items to detach.
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset && !inAutoHideForm)
			{
				foreach (DockItem item in lastItems)
				{
					item.DockWindow = null;
					item.DockControl = null;
					item.DockParent = null;
				}
			}

			// The snapshot is refreshed after every change so that a later Reset sees exactly the
			// items that were present.
			lastItems = new List<DockItem>(dockItems);

			RecalculateLayout();

			if (Parent is DockForm)
				Parent.Invalidate();
		}

        /// <summary>
        /// Draws nothing when there are no items. It also keeps activation in step with focus:
        /// gaining focus reports the selected item as activated once, and losing it reports
        /// deactivation.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);

			Graphics g = pe.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			if (dockItems.Count == 0)
				return;

			if (ContainsFocus && !focused)
			{
				focused = true;
				if (selectedIndex < dockItems.Count && selectedIndex != -1) 
					DockControl.OnItemActivated(dockItems[selectedIndex]);
			}

			if (!ContainsFocus && focused && selectedIndex < dockItems.Count && selectedIndex != -1)
				DeactivateItem(dockItems[selectedIndex]);

			// Auto-hide windows draw only their tab strip; full-document windows draw nothing
			// here.
			if (WindowMode == DockWindowMode.AUTOHIDE)
				RenderAllTabs(g);

			if (WindowMode == DockWindowMode.DOCKED || WindowMode == DockWindowMode.DIALOG)
			{
				// The order builds up layers: unselected tabs first, the content frame over them,
				// the selected tab on top so it joins the content, then the title bar, its caption
				// and the buttons.
				RenderAllTabs(g);
				RenderContent(g);
				RenderSelectedTab(g);
				RenderTitleBar(g);
				RenderSelectedTabHeader(g);
				RenderWindowButtons(g);
			}

			if (WindowMode == DockWindowMode.TABBED && TabsVisible)
			{
				RenderAllTabs(g); // render tabs first
				RenderContent(g);
				RenderSelectedTab(g);

				// covers tabs that run under the window buttons in tabbed mode
				RenderTail(g);

				RenderWindowButtons(g);
			}
		}

		/// <summary>
		/// Drawn after the other tabs so it overlaps its neighbours and the content border.
		/// selectedIndex must be a valid index whenever tabs are shown.
		/// </summary>
		void RenderSelectedTab(Graphics g)
		{
			if (!TabsVisible || WindowMode == DockWindowMode.AUTOHIDE) return;
			DrawTab(g, dockItems[selectedIndex]);
		}

		/// <summary>
		/// Fills the header with the active or inactive gradient. The gradient rectangle is one
		/// pixel smaller at the top and bottom than the filled area, via GetHeaderRect.
		/// </summary>
		void RenderTitleBar(Graphics g)
		{
			Rectangle rect = HeaderArea;
			if (rect.Width < 1 || rect.Height < 1) return;

			Color startColor = ContainsFocus ? DockControl.HeaderStartColor : DockControl.InactiveHeaderStartColor;
			Color endColor = ContainsFocus ? DockControl.HeaderEndColor : DockControl.InactiveHeaderEndColor;

			LinearGradientBrush gradbrush = new LinearGradientBrush(GetHeaderRect(rect, LinearGradientMode.Vertical),
				startColor, endColor, LinearGradientMode.Vertical);
			Pen borderPen = new Pen(DockControl.BorderColor, 1);

			g.FillRectangle(gradbrush, rect);
			g.DrawRectangle(borderPen, rect);
			gradbrush.Dispose();
			borderPen.Dispose();
		}

		/// <summary>
		/// Draws the selected item's header text in the title bar, indented 4 pixels and trimmed
		/// with an ellipsis to the width left of AllButtonArea less 4 pixels.
		/// </summary>
		void RenderSelectedTabHeader(Graphics e)
		{
			if (selectedIndex == -1 || selectedIndex >= dockItems.Count) return;

			Rectangle rect = HeaderArea;
			rect.Width = Math.Min(rect.Width, AllButtonArea.X - 4);
			if (rect.Height <= 0 || rect.Width <= 0) return;

			Brush brushText = ContainsFocus ? new SolidBrush(DockControl.ForeColor) :
				new SolidBrush(DockControl.InactiveForeColor);

			rect.X += 4;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            format.FormatFlags = StringFormatFlags.NoWrap;

			e.DrawString(dockItems[selectedIndex].Header, DockControl.Font, brushText, rect, format);

			format.Dispose();
			brushText.Dispose();
		}

		/// <summary>
		/// Pushed wins over hover because it is assigned last. ButtonState.Checked stands for hover
		/// here, and GenerateBrush and GeneratePen turn it into hover colours.
		/// </summary>
		ButtonState GetState(TitleBarButton button)
		{
			ButtonState state = ButtonState.Normal;
			if (button == hoverButton) state = ButtonState.Checked;
			if (button == mouseDownButtonInstance) state = ButtonState.Pushed;

			return state;
		}

		void RenderWindowButtons(Graphics g)
		{
			Brush brushText = ContainsFocus && WindowMode != DockWindowMode.TABBED ? new SolidBrush(DockControl.ButtonForeColor) :
				new SolidBrush(DockControl.InactiveForeColor);
			Pen penText = ContainsFocus && WindowMode != DockWindowMode.TABBED ? new Pen(DockControl.ButtonForeColor, 2) :
				new Pen(DockControl.InactiveForeColor, 2);
			Pen awwpen = ContainsFocus && WindowMode != DockWindowMode.TABBED ? new Pen(DockControl.ButtonForeColor, 1) :
				new Pen(DockControl.InactiveForeColor, 1);

			List<TitleBarButton> buttons = WindowMode == DockWindowMode.TABBED ? DockControl.TabbedTitleBarButtons : DockControl.DockedTitleBarButtons;

			// Each button gets a background and outline chosen by its state, then paints its own
			// glyph through PaintButton on top.
			for (int i = 0; i < buttons.Count; i++)
			{
				var button = buttons[i];
				Rectangle r = GetButtonBounds(button, i);
				ButtonState state = GetState(button);

				using (Brush brush = GenerateBrush(state, r))
				{
					using (Pen pen = GeneratePen(state))
					{
						g.FillRectangle(brush, r);
						g.DrawRectangle(pen, r);
					}
				}

				button.PaintButton(this, g, r);
			}

			brushText.Dispose();
			penText.Dispose();
			awwpen.Dispose();
		}

		/// <summary>
		/// Right-aligns the buttons in the header, each followed by a 2 pixel gap, and centres them
		/// vertically. With a header right edge at 199, height 20 and two 16x16 buttons: len = 36,
		/// the first starts at 163, the second at 181, and both have top 10 - 8 = 2. Only a
		/// negative header height returns Empty.
		/// </summary>
		Rectangle GetButtonBounds(TitleBarButton button, int i)
		{
			Rectangle all = HeaderArea;
			if (all.Height < 0) return Rectangle.Empty;

			int top = (all.Y + all.Height / 2) - button.Height / 2;
			int len = 0;
			List<TitleBarButton> buttons = WindowMode == DockWindowMode.TABBED ? DockControl.TabbedTitleBarButtons : DockControl.DockedTitleBarButtons;
			for (int j = 0; j < buttons.Count; j++)
			{
				len += buttons[j].Width;
				len += 2; // small gap between buttons
			}

			int left = all.Right - len;
			for (int j = 0; j < i; j++)
			{
				left += buttons[j].Width;
				left += 2; // small gap between buttons
			}

			return new Rectangle(left, top, button.Width, button.Height);
		}

        /// <summary>
        /// Draws one tab from its rectangle in items: fill and outline chosen by selection, hover
        /// and mode, then the caption, the icon and, for the selected tab, the line that joins it
        /// to the content. Tabs hidden behind the buttons are skipped.
        /// </summary>
        void DrawTab(Graphics g, DockItem item)
		{
			Rectangle rect = items[item];
			if (!ItemIsVisible(rect)) return;

			int index = dockItems.IndexOf(item);

			// measurements and type check
			TabAlignment ta = ActualTabAlignment;
			bool horizontal = ta == TabAlignment.Bottom || ta == TabAlignment.Top;
			// Auto-hide tabs never draw as selected, and tabbed documents never show icons.
			bool isSelected = index == selectedIndex && WindowMode != DockWindowMode.AUTOHIDE;
			bool hasIcon = item.Icon != null && WindowMode != DockWindowMode.TABBED;

			LinearGradientMode gradMode = horizontal ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal;
			// This reads as (isSelected && ContainsFocus) || not tabbed, so every non-tabbed mode
			// uses the active text colour, while tabbed documents use it only for the selected tab
			// when focused.
			Brush headerText = isSelected && (ContainsFocus) || WindowMode != DockWindowMode.TABBED ?
				new SolidBrush(DockControl.ForeColor) :
				new SolidBrush(DockControl.InactiveForeColor);
			LinearGradientBrush headerBrush = null;
			Pen headerPen = null;
			Color startColor = Color.Empty, endColor = Color.Empty;

			// color generation based on state and mode
			if (isSelected)
			{
				// A selected docked or dialog tab uses the content colours so that it looks
				// continuous with the content area.
				if (WindowMode == DockWindowMode.DOCKED || WindowMode == DockWindowMode.DIALOG)
				{
					startColor = DockControl.ContentStartColor;
					endColor = DockControl.ContentEndColor;
					headerPen = new Pen(DockControl.BorderColor, 1);
				}
				if (WindowMode == DockWindowMode.TABBED)
				{
					headerPen = new Pen(DockControl.TabDocumentBorderColor, 1);
					if (ContainsFocus)
					{
						startColor = DockControl.TabDocumentStartColor;
						endColor = DockControl.TabDocumentEndColor;
					}
					else
					{
						startColor = DockControl.InactiveSelectedHeaderStartColor;
						endColor = DockControl.InactiveSelectedHeaderEndColor;
					}
				}
			}
			else if (index == hoverIndex)
			{
				startColor = DockControl.HoverStartColor;
				endColor = DockControl.HoverEndColor;
				headerPen = WindowMode == DockWindowMode.TABBED ?
					new Pen(DockControl.TabDocumentBorderColor, 1) :
					new Pen(DockControl.HoverBorderColor, 1);
			}
			else // not selected
			{
				if (WindowMode == DockWindowMode.TABBED)
				{
					startColor = DockControl.ComplexTabStartColor;
					endColor = DockControl.ComplexTabEndColor;
				}
				else
				{
					startColor = DockControl.TabStartColor;
					endColor = DockControl.TabEndColor;
				}
				headerPen = new Pen(DockControl.BorderColor, 1);
			}

			// Modern style lengthens the selected tab by 2 pixels along the strip and makes the
			// others 2 pixels thinner. For Top and Left strips the thinner tabs are shifted by 2,
			// so every tab keeps the edge that faces the content.
			if (DockControl.DocumentTabStyle == DocumentTabStyle.Modern_Visual_Studio)
			{
				if (isSelected)
				{
					if (horizontal) rect.Width += 2;
					else rect.Height += 2;
				}
				else if (WindowMode != DockWindowMode.AUTOHIDE)
				{
					if (horizontal) rect.Height -= 2;
					else rect.Width -= 2;

					if (ta == TabAlignment.Top)
						rect.Y += 2;

					if (ta == TabAlignment.Left)
						rect.X += 2;
				}
			}

			// The gradient is reversed for Left and Top strips, so the start colour always lies on
			// the edge that faces the content.
			if (ta == TabAlignment.Left || ta == TabAlignment.Top) // flip colors
			{
				headerBrush = new LinearGradientBrush(rect, endColor, startColor, gradMode);
			}
			else
			{
				headerBrush = new LinearGradientBrush(rect, startColor, endColor, gradMode);
			}

			// rendering
			if (WindowMode == DockWindowMode.TABBED)
			{
				if (DockControl.DocumentTabStyle == DocumentTabStyle.Modern_Visual_Studio)
				{
					// Builds a document tab with a slanted leading edge that starts ARC_WIDTH
					// pixels (2 more when selected) before the rectangle and rises to just past
					// rect.Left + 7, with corners clipped by 2 to 3 pixels. Each branch mirrors
					// the shape for its alignment.
					using (GraphicsPath path = new GraphicsPath())
					{
						if (ta == TabAlignment.Top)
						{
							int left = rect.Left - ARC_WIDTH; if (isSelected) left -= 2;
							int diag = rect.Left + 7;
							path.AddLine(new Point(left, rect.Bottom), new Point(diag - 3, rect.Top + 3));
							path.AddLine(new Point(diag + 3, rect.Top), new Point(rect.Right - 2, rect.Top));
							path.AddLine(new Point(rect.Right, rect.Top + 2), new Point(rect.Right, rect.Bottom));
							path.AddLine(new Point(rect.Right, rect.Bottom), new Point(left, rect.Bottom));
						}

						if (ta == TabAlignment.Bottom)
						{
							int left = rect.Left - ARC_WIDTH; if (isSelected) left -= 2;
							int diag = rect.Left + 7;
							path.AddLine(new Point(left, rect.Top), new Point(diag - 3, rect.Bottom - 3));
							path.AddLine(new Point(diag + 3, rect.Bottom), new Point(rect.Right - 2, rect.Bottom));
							path.AddLine(new Point(rect.Right, rect.Bottom - 2), new Point(rect.Right, rect.Top));
							path.AddLine(new Point(rect.Right, rect.Top), new Point(left, rect.Top));
						}

						if (ta == TabAlignment.Left)
						{
							int top = rect.Top - ARC_WIDTH; if (isSelected) top -= 2;
							int diag = rect.Top + 7;
							path.AddLine(new Point(rect.Right, top), new Point(rect.Left + 3, diag - 3));
							path.AddLine(new Point(rect.Left, diag + 3), new Point(rect.Left, rect.Bottom - 2));
							path.AddLine(new Point(rect.Left + 2, rect.Bottom), new Point(rect.Right, rect.Bottom));
							path.AddLine(new Point(rect.Right, rect.Bottom), new Point(rect.Right, top));
						}

						if (ta == TabAlignment.Right)
						{
							int top = rect.Top - ARC_WIDTH; if (isSelected) top -= 2;
							int diag = rect.Top + 7;
							path.AddLine(new Point(rect.Left, top), new Point(rect.Right - 3, diag - 3));
							path.AddLine(new Point(rect.Right, diag + 3), new Point(rect.Right, rect.Bottom - 2));
							path.AddLine(new Point(rect.Right - 2, rect.Bottom), new Point(rect.Left, rect.Bottom));
							path.AddLine(new Point(rect.Left, rect.Bottom), new Point(rect.Left, top));
						}

						g.FillPath(headerBrush, path);
						g.DrawPath(headerPen, path);
					}
				}
				else
				{
					g.FillRectangle(headerBrush, rect);
				}
			}
			else
			{
				if (WindowMode == DockWindowMode.AUTOHIDE)
				{
					// Auto-hide tabs are filled one pixel inside the outline, so the border drawn
					// next stays visible around the fill.
					g.FillRectangle(headerBrush, GetContentRect(rect, 1f, 1f));
				}
				else
				{
					g.FillRectangle(headerBrush, rect);
				}
				g.DrawRectangle(headerPen, rect);
			}

			// space taken by the icon
			float occupiedSpace = !hasIcon ? 0 : item.IconSize + 4;

			// draw text
			RectangleF crop = rect;
			// The caption area is inset 4 pixels on each side and, when an icon shows, starts a
			// further IconSize + 4 pixels in.
			crop.Inflate(-4, 0);
			crop.X += occupiedSpace;
			crop.Width -= occupiedSpace;
			if (horizontal)
			{
				g.DrawString(item.Header, DockControl.Font, headerText, crop, DockControl.StringFormat);
			}
			else
			{
				// Vertical tabs add DirectionVertical to a copy of the shared format, which leaves
				// the DockControl's StringFormat unchanged.
				using (StringFormat verticalStringformat = new StringFormat(DockControl.StringFormat))
				{
					verticalStringformat.FormatFlags |= StringFormatFlags.DirectionVertical;
					crop.X += 1;
					g.DrawString(item.Header, DockControl.Font, headerText, crop, verticalStringformat);
				}
			}

			// measuring, basically scaling in case of a vertical tab
			if (hasIcon)
			{
				// The icon is centred in a square based on the tab's short side, with 4 pixels
				// added along the strip. For an 80x20 horizontal tab with IconSize 16: measure is
				// 24x20, x = X + 13 - 8 = X + 5, and y = Y + 11 - 8 = Y + 3.
				float shortest = Math.Min(rect.Width, rect.Height);
				SizeF measure = horizontal ?
					new SizeF(shortest + 4, shortest) :
					new SizeF(shortest, shortest + 4);

				float size = item.IconSize;
				var x = rect.X + (measure.Width / 2 + 1) - (size / 2);
				var y = rect.Y + (measure.Height / 2 + 1) - (size / 2);

				g.DrawImage(item.Icon, new Rectangle((int)x, (int)y, (int)size, (int)size));
			}

			if (isSelected)
			{
				Pen pen = new Pen(startColor);
				Point p1 = Point.Empty, p2 = Point.Empty;

				// Draws a line in the tab's start colour over the edge that faces the content,
				// erasing the border between them. In modern tabbed style it starts ARC_WIDTH + 2
				// pixels earlier to cover the slanted part.
				int offset = (DockControl.DocumentTabStyle ==
					DocumentTabStyle.Modern_Visual_Studio ?
					WindowMode == DockWindowMode.TABBED ? ARC_WIDTH + 2 : 0 : 0);

				if (ta == TabAlignment.Bottom)
				{
					p1 = new Point(rect.Left - offset, rect.Top);
					p2 = new Point(rect.Right, rect.Top);
				}

				if (ta == TabAlignment.Top)
				{
					p1 = new Point(rect.Left - offset, rect.Bottom);
					p2 = new Point(rect.Right, rect.Bottom);
				}

				if (ta == TabAlignment.Left)
				{
					p1 = new Point(rect.Right, rect.Top - offset);
					p2 = new Point(rect.Right, rect.Bottom);
				}

				if (ta == TabAlignment.Right)
				{
					p1 = new Point(rect.Left, rect.Top - offset);
					p2 = new Point(rect.Left, rect.Bottom);
				}

				// The last item sits first in the strip, so its line starts one pixel later.
				if (index == dockItems.Count - 1)
				{
					if (horizontal) p1.X += 1;
					else p1.Y += 1;
				}

				g.DrawLine(pen, p1, p2);

				// Tabbed documents get a second line one pixel further toward the content area,
				// covering the content frame's border there as well.
				if (WindowMode == DockWindowMode.TABBED)
				{
					if (ta == TabAlignment.Bottom)
					{
						p1.Y -= 1;
						p2.Y -= 1;
					}

					if (ta == TabAlignment.Top)
					{
						p1.Y += 1;
						p2.Y += 1;
					}

					if (ta == TabAlignment.Left)
					{
						p1.X += 1;
						p2.X += 1;
					}

					if (ta == TabAlignment.Right)
					{
						p1.X -= 1;
						p2.X -= 1;
					}
					g.DrawLine(pen, p1, p2);
				}
				pen.Dispose();
			}

			headerBrush.Dispose();
			headerPen.Dispose();
			headerText.Dispose();
		}

		#region rendering
		/// <summary>
		/// In auto-hide mode the hovered tab is drawn last so it lies on top. Other modes skip the
		/// selected tab here because RenderSelectedTab draws it afterwards.
		/// </summary>
		void RenderAllTabs(Graphics g)
		{
			if (!TabsVisible) return;

			if (WindowMode == DockWindowMode.AUTOHIDE)
			{
				for (int i = 0; i < dockItems.Count; i++)
				{
					if (i != hoverIndex) DrawTab(g, dockItems[i]);
				}

				if (hoverIndex > -1 && hoverIndex < dockItems.Count)
				{
					DrawTab(g, dockItems[hoverIndex]);
				}
			}
			else
			{
				for (int i = 0; i < dockItems.Count; i++)
				{
					if (i != selectedIndex) DrawTab(g, dockItems[i]);
				}
			}
		}

		/// <summary>
		/// Docked and dialog windows get a gradient fill with a plain border. Tabbed windows get
		/// either the modern rounded frame or a flat fill that changes with focus.
		/// </summary>
		void RenderContent(Graphics g)
		{
			Rectangle rect = ContentArea;
			if (rect.Width < 1 || rect.Height < 1) return;

			if (WindowMode == DockWindowMode.DOCKED || WindowMode == DockWindowMode.DIALOG)
			{
				using (LinearGradientBrush gradbrush = new LinearGradientBrush(rect,
					DockControl.ContentStartColor, DockControl.ContentEndColor,
					LinearGradientMode.Vertical))
				{
					g.FillRectangle(gradbrush, rect);
				}

				using (Pen matchTheOutherBorder = new Pen(DockControl.BorderColor, 1))
				{
					g.DrawRectangle(matchTheOutherBorder, rect);
				}
			}
			if (WindowMode == DockWindowMode.TABBED)
			{
				if (DockControl.DocumentTabStyle == DocumentTabStyle.Modern_Visual_Studio)
				{
					var borderpen = new Pen(DockControl.TabDocumentBorderColor, 1);
					var bk = new SolidBrush(DockControl.TabDocumentStartColor);
					var frame = new SolidBrush(DockControl.TabDocumentEndColor);

					// The rounded frame is built from four 6 pixel corner ellipses and two
					// crossing rectangles, filled inside at a 1.5 pixel inset, then outlined with
					// quarter arcs, straight edges and an inner rectangle inset 4 pixels.
					int edge = 6, half = edge / 2;
					Rectangle cornerRect = new Rectangle(rect.X + 4, rect.Y + 4, rect.Width - 8, rect.Height - 8);
					Rectangle topLeft = new Rectangle(new Point(rect.Left, rect.Top), new Size(edge, edge));
					Rectangle topRight = new Rectangle(new Point(rect.Right - edge, rect.Top), new Size(edge, edge));
					Rectangle bottomRight = new Rectangle(new Point(rect.Right - edge, rect.Bottom - edge), new Size(edge, edge));
					Rectangle bottomLeft = new Rectangle(new Point(rect.Left, rect.Bottom - edge), new Size(edge, edge));
					float inf = 1.5f;

					g.FillEllipse(frame, topLeft);
					g.FillEllipse(frame, topRight);
					g.FillEllipse(frame, bottomRight);
					g.FillEllipse(frame, bottomLeft);
					g.FillRectangle(frame, new Rectangle(rect.Left + half, rect.Top, rect.Width - edge, rect.Height));
					g.FillRectangle(frame, new Rectangle(rect.Left, rect.Top + half, rect.Width, rect.Height - edge));

					g.FillRectangle(bk, GetContentRect(rect, inf, inf));

					g.DrawArc(borderpen, topLeft, 180, 90);
					g.DrawArc(borderpen, topRight, 270, 90);
					g.DrawArc(borderpen, bottomRight, 0, 90);
					g.DrawArc(borderpen, bottomLeft, 90, 90);

					g.DrawLine(borderpen, new Point(rect.Left + half, rect.Top), new Point(rect.Right - half, rect.Top));
					g.DrawLine(borderpen, new Point(rect.Left + half, rect.Bottom), new Point(rect.Right - half, rect.Bottom));
					g.DrawLine(borderpen, new Point(rect.Left, rect.Top + half), new Point(rect.Left, rect.Bottom - half));
					g.DrawLine(borderpen, new Point(rect.Right, rect.Top + half), new Point(rect.Right, rect.Bottom - half));

					g.DrawRectangle(borderpen, cornerRect);

					borderpen.Dispose();
					frame.Dispose();
					bk.Dispose();
				}
				else
				{
					var bk = new SolidBrush(ContainsFocus ? DockControl.TabDocumentStartColor : DockControl.InactiveHeaderStartColor);
					g.FillRectangle(bk, rect);
					bk.Dispose();
				}
			}
		}

		void RenderTail(Graphics g)
		{
			// Covers a 40 pixel strip at the right end of the tab row, the same width
			// ItemIsVisible reserves for the buttons. It returns early when that strip starts past
			// the right edge of the last item's tab.
			Rectangle rect = new Rectangle(Width - 40, 0, Width - 1, headerSize + 2);
			if (rect.X > items[dockItems[dockItems.Count - 1]].Right) return;

			// Falls back to a light grey when both the DockControl and its parent have a
			// transparent background.
			Color back = Color.FromArgb(255, 227, 227, 227);
			if (DockControl.BackColor != Color.Transparent)
				back = DockControl.BackColor;
			else if (DockControl.Parent.BackColor != Color.Transparent)
				back = DockControl.Parent.BackColor;

			SolidBrush brush = new SolidBrush(back);
			g.FillRectangle(brush, rect);
			brush.Dispose();
		}

		#endregion

		#region helper methods

		/// <summary>
		/// Empty in auto-hide and full-document modes and on a DockForm; otherwise a strip
		/// headerSize tall. It is one pixel narrower than the window so that DrawRectangle's
		/// outline, which covers Width + 1 pixels, stays inside.
		/// </summary>
		Rectangle HeaderArea
		{
			get
			{
				if (WindowMode == DockWindowMode.AUTOHIDE || WindowMode == DockWindowMode.FULLDOCUMENT || Parent is DockForm)
					return Rectangle.Empty;

				return new Rectangle(0, 0, Width - 1, headerSize);
			}
		}

		/// <summary>
		/// The header height is reserved only where a title bar is drawn. Example: Width 200,
		/// Height 150, headerSize 20 and bottom tabs 24 high give (0, 20, 199, 105). The content
		/// bottom is then 125, and the tabs placed there end at 149.
		/// </summary>
		Rectangle ContentArea
		{
			get
			{
				TabAlignment align = tabAlignment;
				Rectangle rect = Rectangle.Empty;
				Size tabs = GetTabStripSize();
				int top = WindowMode == DockWindowMode.TABBED || WindowMode == DockWindowMode.AUTOHIDE ||
					WindowMode == DockWindowMode.FULLDOCUMENT || Parent is DockForm ? 0 : headerSize;

				if (TabsVisible)
				{
					if (align == TabAlignment.Bottom)
						rect = new Rectangle(0, top, Width - 1, Height - top - tabs.Height - 1);

					if (align == TabAlignment.Top)
						rect = new Rectangle(0, top + tabs.Height, Width - 1, Height - top - tabs.Height - 1);

					if (align == TabAlignment.Left)
						rect = new Rectangle(tabs.Width, top, Width - tabs.Width - 1, Height - top - 1);

					if (align == TabAlignment.Right)
						rect = new Rectangle(0, top, Width - tabs.Width - 1, Height - top - 1);
				}
				else
				{
					rect = new Rectangle(0, top, Width - 1, Height - top - 1);
				}

				return rect;
			}
		}

		/// <summary>
		/// A 16x16 square 38 pixels (tabbed) or 56 pixels from the header's right edge, centred
		/// vertically. Here it only limits the width of the title text.
		/// </summary>
		Rectangle AllButtonArea
		{
			get
			{
				Rectangle header = HeaderArea;
				if (header.Height <= 0) return Rectangle.Empty;

				int width = 16;
				int height = 16;
				int left = WindowMode == DockWindowMode.TABBED ? header.Right - 38 : header.Right - 56;
				int top = header.Y + header.Height / 2 - height / 2;
				return new Rectangle(left, top, width, height);
			}
		}

		/// <summary>
		/// Shrinks the rectangle by one pixel at each end along the gradient direction.
		/// </summary>
		Rectangle GetHeaderRect(Rectangle rect, LinearGradientMode flip)
		{
			Rectangle rectHeader = rect;

			if (flip == LinearGradientMode.Vertical)
			{
				rectHeader.Y += 1;
				rectHeader.Height -= 2;
			}
			else if (flip == LinearGradientMode.Horizontal)
			{
				rectHeader.X += 1;
				rectHeader.Width -= 2;
			}

			return rectHeader;
		}

		/// <summary>
		/// Insets by the offsets on every side; for example (0, 0, 100, 20) with 1 and 1 gives (1,
		/// 1, 98, 18).
		/// </summary>
		RectangleF GetContentRect(Rectangle rect, float offsetX, float offsetY)
		{
			return new RectangleF(new PointF(rect.Left + offsetX, rect.Top + offsetY), 
				new SizeF(rect.Width - (offsetX * 2), rect.Height - (offsetY * 2)));
		}

		/// <summary>
		/// Covers only the three states GetState produces; Normal draws fully transparent.
		/// </summary>
		Brush GenerateBrush(ButtonState state, Rectangle rect)
		{
			Brush brush = null;
			if (state == ButtonState.Normal)
				brush = new LinearGradientBrush(rect, Color.Transparent, Color.Transparent, LinearGradientMode.Vertical);

			if (state == ButtonState.Checked)
				brush = new LinearGradientBrush(rect, DockControl.HoverStartColor, DockControl.HoverEndColor, LinearGradientMode.Vertical);

			if (state == ButtonState.Pushed)
				brush = new LinearGradientBrush(rect, DockControl.ContentStartColor, DockControl.ContentEndColor, LinearGradientMode.Vertical);

			return brush;
		}

		Pen GeneratePen(ButtonState state)
		{
			Pen pen = null;
			if (state == ButtonState.Normal)
				pen = new Pen(Color.Transparent);

			if (state == ButtonState.Checked)
				pen = new Pen(DockControl.HoverBorderColor);

			if (state == ButtonState.Pushed)
				pen = new Pen(DockControl.BorderColor);

			return pen;
		}

		#endregion

		#region gui-html tab parameter calculation

		/// <summary>
		/// Calculates the size of the window's tab bar based on the tab alignment.
		/// </summary>
		internal Size GetTabStripSize()
		{
			// Measures only the first item, so every tab is taken to share its thickness.
			// TabOffset is added across the strip, plus one extra pixel in auto-hide mode. Returns
			// zero size when tabs are hidden.
			TabAlignment align = ActualTabAlignment;
			if (!TabsVisible) return new Size(0, 0);

			bool stringFormat = WindowMode != DockWindowMode.TABBED;
			Size result = dockItems[0].MeasureTabSize(Font, align, stringFormat);
			int offset = WindowMode == DockWindowMode.AUTOHIDE ? DockControl.TabOffset + 1 : DockControl.TabOffset;
			if (align == TabAlignment.Top || align == TabAlignment.Bottom)
			{
				result.Height += offset;
			}
			else
			{
				result.Width += offset;
			}

			return result;
		}

		TabAlignment ActualTabAlignment
		{
			get
			{
				// Outside auto-hide the stored alignment applies. Auto-hide strips follow the dock
				// edge, and Fill or None falls back to the stored value.
				if (WindowMode != DockWindowMode.AUTOHIDE)
					return tabAlignment;

				if (DockStyle == DockStyle.Left) return TabAlignment.Left;
				if (DockStyle == DockStyle.Top) return TabAlignment.Top;
				if (DockStyle == DockStyle.Right) return TabAlignment.Right;
				if (DockStyle == DockStyle.Bottom) return TabAlignment.Bottom;

				return tabAlignment;
			}
		}

		/// <summary>
		/// Retrieves a reference to the currently selected content control.
		/// If no control is selected, returns null.
		/// </summary>
		Control GetSelectedContent()
		{
			if (selectedIndex != -1)
			{
				if (selectedIndex < dockItems.Count && dockItems[selectedIndex].Content != null)
				{
					return dockItems[selectedIndex].Content;
				}
			}
			return null;
		}

		bool TabsVisible
		{
			get
			{
				// Docked and dialog windows show tabs only with two or more items, auto-hide and
				// tabbed windows with any item, and full-document windows never.
				if(WindowMode == DockWindowMode.DOCKED || WindowMode == DockWindowMode.DIALOG)
					return dockItems.Count > 1;
				
				if(WindowMode == DockWindowMode.AUTOHIDE || WindowMode == DockWindowMode.TABBED)
					return dockItems.Count > 0;

				return false;
			}
		}

		/// <summary>
		/// Outside tabbed mode every tab counts as visible. In tabbed mode the last item, which
		/// sits first in the strip, always shows; any other tab must end at least 40 pixels before
		/// the header's right edge.
		/// </summary>
		bool ItemIsVisible(Rectangle rect)
		{
			Rectangle headerArea = HeaderArea;
			if (WindowMode != DockWindowMode.TABBED || rect == items[dockItems[dockItems.Count - 1]])
			{
				return true;
			}

			return rect.Right <= headerArea.Right - 40;
		}

		#endregion

		void ClearMouseDownData()
		{
			mouseDownTab = false;
			mouseDownButton = false;
			mouseDownTitlebar = false;
			mouseDownButtonInstance = null;
			hoverButton = null;
		}

		#region layout recalculation

		/// <summary>
		/// Does nothing while the DockControl suspends layout. The order matters: the window size
		/// feeds ContentArea, which RecalculateTabs and RecalculateContent both read.
		/// </summary>
		internal override void RecalculateLayout()
		{
			if (DockControl.SuspendLayout) return;

			RecalculateWindowSize();
			RecalculateTabs();
			RecalculateContent();

			Invalidate();
		}

		void RecalculateWindowSize()
		{
			// Only auto-hide windows size themselves: the length is the sum of all tab lengths
			// plus one, and the thickness is the first tab's plus TabOffset, along the axis of the
			// dock edge.
			if (WindowMode == DockWindowMode.AUTOHIDE)
			{
				int length = 0;
				TabAlignment align = ActualTabAlignment;
				if (DockStyle == DockStyle.Bottom || DockStyle == DockStyle.Top)
				{
					for (int i = 0; i < dockItems.Count; i++)
					{
						length += dockItems[i].MeasureTabSize(DockControl.Font, align, true).Width;
					}
					Size = new Size(length + 1, dockItems[0].MeasureTabSize(DockControl.Font, align, true).Height + DockControl.TabOffset);
				}
				else if (DockStyle == DockStyle.Left || DockStyle == DockStyle.Right)
				{
					for (int i = 0; i < dockItems.Count; i++)
					{
						length += dockItems[i].MeasureTabSize(DockControl.Font, align, true).Height;
					}
					Size = new Size(dockItems[0].MeasureTabSize(DockControl.Font, align, true).Width + DockControl.TabOffset, length + 1);
				}
			}
		}

		void RecalculateTabs()
		{
			items.Clear();
			if (!TabsVisible)
				return;

            Rectangle rect = Rectangle.Empty;
			TabAlignment align = ActualTabAlignment;
			int offset = 0;

			if (DockControl.DocumentTabStyle == DocumentTabStyle.Modern_Visual_Studio && WindowMode == DockWindowMode.TABBED)
            {
				// Modern document tabs start ARC_WIDTH + 4 = 16 pixels in, leaving room for the
				// first tab's slanted edge.
				offset = ARC_WIDTH + 4;
			}

            // Runs from the last item to the first, so tabs are placed in reverse collection
            // order. Each item may appear only once, because Dictionary.Add throws on a duplicate
            // key.
            for (int i = dockItems.Count - 1; i >= 0; i--)
            {
				DockItem item = dockItems[i];
				bool stringFormat = WindowMode != DockWindowMode.TABBED;
				Size size = item.MeasureTabSize(Font, align, stringFormat);

				if (WindowMode == DockWindowMode.TABBED)
				{
					if (align == TabAlignment.Top || align == TabAlignment.Bottom)
					{
						// Document tabs get 4 extra pixels along the strip and are then capped at
						// MaxDocumentTabSize when that is not zero.
						size.Width += 4;
					}
					else
					{
						size.Height += 4;
					}

					if (DockControl.MaxDocumentTabSize != 0)
					{
						if (align == TabAlignment.Top || align == TabAlignment.Bottom)
						{
							size.Width = Math.Min(size.Width, DockControl.MaxDocumentTabSize);
						}
						else
						{
							size.Height = Math.Min(size.Height, DockControl.MaxDocumentTabSize);
						}
					}
				}

				// Tabs are laid edge to edge against the content area, each one advancing the
				// offset by its length. For example, bottom-aligned modern tabs 60 and 70 wide for
				// items 1 and 0 start at x = 16 and x = 76.
				if (WindowMode == DockWindowMode.DOCKED || WindowMode == DockWindowMode.TABBED || WindowMode == DockWindowMode.DIALOG)
				{
					Rectangle content = ContentArea;

					if (align == TabAlignment.Bottom)
					{
						rect = new Rectangle(new Point(offset, content.Bottom), size);
						offset += rect.Width;
					}

					if (align == TabAlignment.Top)
					{
						rect = new Rectangle(new Point(offset, content.Top - size.Height), size);
						offset += rect.Width;
					}

					if (align == TabAlignment.Left)
					{
						rect = new Rectangle(new Point(content.Left - size.Width, content.Top + offset), size);
						offset += rect.Height;
					}

					if (align == TabAlignment.Right)
					{
						rect = new Rectangle(new Point(content.Right, content.Top + offset), size);
						offset += rect.Height;
					}
				}
				else if (WindowMode == DockWindowMode.AUTOHIDE)
				{
					// Auto-hide tabs sit at 0 for Top and Left docking and are shifted by
					// TabOffset for Bottom and Right docking.
					if (DockStyle == DockStyle.Top)
					{
						rect = new Rectangle(new Point(offset, 0), size);
						offset += rect.Width;
					}

					if (DockStyle == DockStyle.Bottom)
					{
						rect = new Rectangle(new Point(offset, DockControl.TabOffset), size);
						offset += rect.Width;
					}

					if (DockStyle == DockStyle.Left)
					{
						rect = new Rectangle(new Point(0, offset), size);
						offset += rect.Height;
					}

					if (DockStyle == DockStyle.Right)
					{
						rect = new Rectangle(new Point(DockControl.TabOffset, offset), size);
						offset += rect.Height;
					}
				}

				items.Add(item, rect);
            }
		}
        /// <summary>
        /// Places the selected item's content control and makes it this window's only child.
        /// Auto-hide mode and an empty selection instead remove any hosted control.
        /// </summary>
        void RecalculateContent()
        {
            Rectangle content = ContentArea;
            Control ctrl = GetSelectedContent();

            if (ctrl != null)
            {
                if (WindowMode != DockWindowMode.AUTOHIDE)
                {
                    // The inset of one pixel keeps the control inside the frame's border; tabbed
                    // padding and the control's own Margin are taken off after that.
                    content.X += 1;
                    content.Y += 1;
                    content.Size -= new Size(1, 1);

					if (WindowMode == DockWindowMode.TABBED)
					{
						content.X += DockControl.TabbedDocumentPadding.Left;
						content.Width -= DockControl.TabbedDocumentPadding.Left + DockControl.TabbedDocumentPadding.Right;

						content.Y += DockControl.TabbedDocumentPadding.Top;
						content.Height -= DockControl.TabbedDocumentPadding.Top + DockControl.TabbedDocumentPadding.Bottom;
					}

					content.X += ctrl.Margin.Left;
					content.Width -= ctrl.Margin.Left;

					content.Y += ctrl.Margin.Top;
					content.Height -= ctrl.Margin.Top;

					content.Width -= ctrl.Margin.Right;
					content.Height -= ctrl.Margin.Bottom;

					// A rectangle with no positive width or height is replaced by Empty, so the
					// control is hidden rather than given a negative size.
					if (content.Width > 0 && content.Height > 0)
						ctrl.Bounds = content;
					else
						ctrl.Bounds = Rectangle.Empty;

                    if (!Controls.Contains(ctrl))
                    {
                        // Before clearing, the previous control's forwarded handlers are removed
                        // so that it stops driving this window.
                        if (Controls.Count > 0)
                        {
                            Control prevActive = Controls[0];
                            SuspendContentControlMouse(prevActive);
                            Controls.Clear();
                        }
                        if (ctrl.Parent != null)
                        {
							// Removing this window's handlers before adding them again keeps them
							// from being registered twice.
							SuspendContentControlMouse(ctrl);
                            ctrl.Parent.Controls.Remove(ctrl);
                        }

                        // Dock is reset so that the Bounds set above take effect.
                        ctrl.Dock = DockStyle.None;
                        IncludeContentControlMouse(ctrl);
                        Controls.Add(ctrl);
                    }
                }
                else
                {
                    if (Controls.Count > 0)
                    {
                        Control prevActive = Controls[0];
                        SuspendContentControlMouse(prevActive);
                        Controls.Clear();
                    }
                }
            }
            else
            {
                if (Controls.Count > 0)
                {
                    Control prevActive = Controls[0];
                    SuspendContentControlMouse(prevActive);
                    Controls.Clear();
                }
            }
        }

		/// <summary>
		/// Includes the mouse down event of the content control, for when the user clicks on the controls area, it focuses the dock control
		/// </summary>
		private void IncludeContentControlMouse(Control control) {

			control.MouseDown += OnMouseDown;
			control.MouseUp += OnMouseUp;
			control.LostFocus += OnControlLostFocus;
			control.GotFocus += OnControlGotFocus;

		}

		/// <summary>
		/// Only delegates bound to this window are removed; handlers added by any other window stay
		/// in place.
		/// </summary>
		private void SuspendContentControlMouse(Control control)
		{

			control.MouseDown -= OnMouseDown;
			control.MouseUp -= OnMouseUp;
			control.LostFocus -= OnControlLostFocus;
			control.GotFocus -= OnControlGotFocus;

		}

		#endregion

		#region context menu

		/// <summary>
		/// A null strip means the main menu. The tabbed menu is rebuilt each time, listing items
		/// from the last to the first and marking the selected one.
		/// </summary>
		internal void ShowContextMenu(ContextMenuStrip strip, Point point)
		{
			if (strip == null)
				strip = this.mainContextMenu;

			if (strip == this.tabbedContextMenu)
			{
				strip.Items.Clear();
				for (int i = dockItems.Count - 1; i >= 0; i--)
				{
					DockItem item = dockItems[i];
					strip.Items.Add(item.Header);
					if (selectedIndex == i)
					{
						strip.Items[strip.Items.Count - 1].Image = checkedMark;
					}
				}
				strip.Show(this, point);
				return;
			}

			// Moves the check mark from the entry recorded in its Tag to the entry for the current
			// mode. A docked window on an auto-hide form falls through to entry 3.
			int oldIndex = (int)checkedMark.Tag;
			int newIndex = -1;

			bool inAutoHideForm = FindForm() is AutoHideForm;
			if (this.WindowMode == DockWindowMode.DIALOG) newIndex = 0;
			else if (this.WindowMode == DockWindowMode.DOCKED && !inAutoHideForm) newIndex = 1;
			else if (this.WindowMode == DockWindowMode.TABBED) newIndex = 2;
			else if (this.WindowMode == DockWindowMode.AUTOHIDE) newIndex = 3;
			else if (this.WindowMode == DockWindowMode.FULLDOCUMENT) newIndex = 4;
			else newIndex = 3;

			// The first three entries are disabled on an auto-hide form. Entry 3 is disabled on a
			// DockForm and in tabbed mode.
			strip.Items[0].Enabled = !inAutoHideForm;
			strip.Items[1].Enabled = !inAutoHideForm;
			strip.Items[2].Enabled = !inAutoHideForm;
			strip.Items[3].Enabled = !(FindForm() is DockForm) && !(WindowMode == DockWindowMode.TABBED);

			strip.Items[oldIndex].Image = null;
			strip.Items[newIndex].Image = checkedMark;
			checkedMark.Tag = newIndex;
            strip.Show(this, point);
		}

		#endregion

		internal override void OnLayoutRefresh()
		{
			RecalculateLayout();
		}

		internal override void OnDisplayReset()
		{
		}

		/// <summary>
		/// Clears the focused flag so the next focus gain reports activation again. Deactivation is
		/// reported even when the flag was already clear.
		/// </summary>
		internal void DeactivateItem(DockItem item)
		{
			if (focused)
				focused = false;
			DockControl.OnItemDeactivated(item);
		}

		public ObservableCollection<DockItem> Items { get { return dockItems; } }
		/// <summary>
		/// The setter does not check the range. While the window holds focus it reports the old
		/// item as deactivated and the new one as activated, passing null for an index past the
		/// end. Going from 0 to 1 with focus reports item 0 deactivated and item 1 activated, then
		/// relays out.
		/// </summary>
		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				if (selectedIndex == value) return;

				int cachedIndex = selectedIndex;
				selectedIndex = value;
				if (ContainsFocus)
				{
					if(cachedIndex != -1)
					{
						if (cachedIndex < dockItems.Count)
						{
							DockControl.OnItemDeactivated(dockItems[cachedIndex]);
						}
						else
						{
							DockControl.OnItemDeactivated(null);
						}
					}
					if(!focused) focused = true;
					if (selectedIndex < dockItems.Count)
					{
						DockControl.OnItemActivated(dockItems[selectedIndex]);
					}
					else
					{
						DockControl.OnItemActivated(null);
					}
				}
				RecalculateLayout();
			}
		}
		public int HoverIndex { get { return hoverIndex; } }
		public int AutoHideIndex { get { return autoHideIndex; } }
		public int HeaderSize
		{
			get { return headerSize; }
			set
			{
				if (headerSize == value) return;
				headerSize = value;
				RecalculateLayout();
			}
		}
		public TabAlignment TabAlignment
		{
			get { return tabAlignment; }
			set
			{
				if (tabAlignment == value) return;
				tabAlignment = value;
				RecalculateLayout();
			}
		}
		/// <summary>
		/// Taken from the selected item, so selectedIndex must be valid whenever there are items.
		/// Inside an AutoHideForm, and with no items, it is always DOCKED.
		/// </summary>
		internal DockWindowMode WindowMode
		{
			get
			{
				if (dockItems.Count > 0)
				{
					return !(Parent is AutoHideForm) ? dockItems[selectedIndex].WindowMode : DockWindowMode.DOCKED;
				}
				return DockWindowMode.DOCKED;
			}
		}
		/// <summary>
		/// Only stores the value; nothing in this class reads it for layout or drawing.
		/// </summary>
		public Point Center
		{
			get { return center; }
			set
			{
				if (center == value) return;
				center = value;
			}
		}
        internal ContextMenuStrip MainContextMenu { get => mainContextMenu; set => mainContextMenu = value; }
        internal ContextMenuStrip TabbedContextMenu { get => tabbedContextMenu; set => tabbedContextMenu = value; }
    }
}
