using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The strip of worksheet tabs under (or beside) the sheet. It draws the tabs, selects one on a
	/// click, scrolls them with the navigation buttons, creates a tab through the "+" tab, closes
	/// one through its close button, renames one on a double click and reorders them by dragging.
	/// Changes made by the user raise the Tab* events; changes made through Tabs raise none but
	/// SelectedIndexChanged. Written from its caller, WorkbookView.
	/// </summary>
	internal class TabControl : Control
	{
		const int NavigationButtonSize = 18;
		const int CloseButtonSize = 10;
		const int TabPadding = 8;

		readonly TabCollection tabs;
		int selectedIndex = -1;
		int firstVisibleTab;
		TabAlignment tabAlignment = TabAlignment.Bottom;
		bool showCloseButtons;
		bool showNavigationButtons = true;
		bool showCreateNewTab;
		bool allowReorder;
		bool allowEdit;

		Tab dragTab;
		Point dragStart;
		bool dragging;
		TextBox renameBox;
		Tab renamedTab;

		public event EventHandler SelectedIndexChanged;
		public event EventHandler<TabEventArgs> TabAdding;
		public event EventHandler<TabEventArgs> TabAdded;
		public event EventHandler<TabValidationEventArgs> TabRemoving;
		public event EventHandler<TabEventArgs> TabRemoved;
		public event EventHandler<TabMovedEventArgs> TabMoved;
		public event EventHandler<TabNameValidationEventArgs> TabRenaming;
		public event EventHandler<TabEventArgs> TabRenamed;
		public event EventHandler<TabMouseEventArgs> TabClicked;

		public TabControl()
		{
			tabs = new TabCollection(this);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			BackColor = SystemColors.Control;
		}

		#region Properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Collection<Tab> Tabs
		{
			get { return tabs; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				if (value < -1 || value >= tabs.Count)
					throw new ArgumentOutOfRangeException("value");
				if (selectedIndex == value)
					return;
				selectedIndex = value;
				EnsureTabVisible(selectedIndex);
				Invalidate();
				OnSelectedIndexChanged(EventArgs.Empty);
			}
		}

		[DefaultValue(TabAlignment.Bottom)]
		public TabAlignment TabAlignment
		{
			get { return tabAlignment; }
			set { tabAlignment = value; Invalidate(); }
		}

		[DefaultValue(false)]
		public bool ShowCloseButtons
		{
			get { return showCloseButtons; }
			set { showCloseButtons = value; Invalidate(); }
		}

		[DefaultValue(true)]
		public bool ShowNavigationButtons
		{
			get { return showNavigationButtons; }
			set { showNavigationButtons = value; Invalidate(); }
		}

		[DefaultValue(false)]
		public bool ShowCreateNewTab
		{
			get { return showCreateNewTab; }
			set { showCreateNewTab = value; Invalidate(); }
		}

		[DefaultValue(false)]
		public bool AllowReorder
		{
			get { return allowReorder; }
			set { allowReorder = value; }
		}

		[DefaultValue(false)]
		public bool AllowEdit
		{
			get { return allowEdit; }
			set { allowEdit = value; }
		}

		bool IsVertical
		{
			get { return tabAlignment == TabAlignment.Left || tabAlignment == TabAlignment.Right; }
		}

		#endregion

		#region Event raisers

		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(this, e);
		}

		void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
		{
			if (handler != null)
				handler(this, e);
		}

		#endregion

		#region Collection changes

		internal void OnTabInserted(int index)
		{
			if (selectedIndex == -1)
			{
				selectedIndex = 0;
				Invalidate();
				OnSelectedIndexChanged(EventArgs.Empty);
				return;
			}
			if (index <= selectedIndex)
				selectedIndex++;
			Invalidate();
		}

		internal void OnTabRemoved(int index)
		{
			if (firstVisibleTab > 0 && firstVisibleTab >= tabs.Count)
				firstVisibleTab = tabs.Count - 1;
			if (index < selectedIndex)
			{
				selectedIndex--;
			}
			else if (index == selectedIndex)
			{
				selectedIndex = Math.Min(selectedIndex, tabs.Count - 1);
				Invalidate();
				OnSelectedIndexChanged(EventArgs.Empty);
				return;
			}
			Invalidate();
		}

		internal void OnTabsCleared()
		{
			firstVisibleTab = 0;
			bool changed = selectedIndex != -1;
			selectedIndex = -1;
			Invalidate();
			if (changed)
				OnSelectedIndexChanged(EventArgs.Empty);
		}

		#endregion

		#region Layout

		Rectangle[] GetNavigationButtons()
		{
			if (!showNavigationButtons)
				return new Rectangle[0];
			if (IsVertical)
				return new[]
				{
					new Rectangle(0, 0, Width, NavigationButtonSize),
					new Rectangle(0, NavigationButtonSize, Width, NavigationButtonSize)
				};
			return new[]
			{
				new Rectangle(0, 0, NavigationButtonSize, Height),
				new Rectangle(NavigationButtonSize, 0, NavigationButtonSize, Height)
			};
		}

		/// <summary>
		/// Lays the tabs out from the first visible one; the bounds are kept in Tab.Bounds, tabs
		/// before the first visible one get empty bounds. Returns the "+" tab's rectangle.
		/// </summary>
		Rectangle LayoutTabs(Graphics g)
		{
			int offset = showNavigationButtons ? 2 * NavigationButtonSize + 2 : 2;
			for (int i = 0; i < tabs.Count; i++)
			{
				Tab tab = tabs[i];
				if (i < firstVisibleTab)
				{
					tab.Bounds = Rectangle.Empty;
					continue;
				}
				Size textSize = TextRenderer.MeasureText(g, tab.Title ?? string.Empty, Font);
				int length = textSize.Width + 2 * TabPadding + (showCloseButtons ? CloseButtonSize + 4 : 0);
				if (tab.Icon != null)
					length += tab.Icon.Width + 2;
				tab.DesiredSize = new Size(length, textSize.Height);
				tab.Bounds = IsVertical
					? new Rectangle(0, offset, Width, Math.Max(textSize.Height + 8, 20))
					: new Rectangle(offset, 0, length, Height);
				offset += IsVertical ? tab.Bounds.Height : tab.Bounds.Width;
			}
			if (!showCreateNewTab)
				return Rectangle.Empty;
			return IsVertical ? new Rectangle(0, offset, Width, 20) : new Rectangle(offset, 0, 24, Height);
		}

		Rectangle GetCloseButton(Tab tab)
		{
			Rectangle b = tab.Bounds;
			return new Rectangle(b.Right - CloseButtonSize - 4, b.Top + (b.Height - CloseButtonSize) / 2, CloseButtonSize, CloseButtonSize);
		}

		int TabAt(Point p)
		{
			for (int i = firstVisibleTab; i < tabs.Count; i++)
				if (tabs[i].Bounds.Contains(p))
					return i;
			return -1;
		}

		void EnsureTabVisible(int index)
		{
			if (index >= 0 && index < firstVisibleTab)
				firstVisibleTab = index;
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			Rectangle newTab = LayoutTabs(g);

			using (var border = new Pen(SystemColors.ControlDark))
			{
				foreach (Rectangle button in GetNavigationButtons())
				{
					ControlPaint.DrawButton(g, button, Enabled ? ButtonState.Normal : ButtonState.Inactive);
				}
				Rectangle[] nav = GetNavigationButtons();
				if (nav.Length == 2)
				{
					DrawArrow(g, nav[0], false);
					DrawArrow(g, nav[1], true);
				}

				for (int i = firstVisibleTab; i < tabs.Count; i++)
				{
					Tab tab = tabs[i];
					Rectangle b = tab.Bounds;
					if (b.IsEmpty)
						continue;
					bool selected = i == selectedIndex;
					using (var back = new SolidBrush(selected ? SystemColors.Window : SystemColors.Control))
						g.FillRectangle(back, b);
					g.DrawRectangle(border, b.X, b.Y, b.Width - 1, b.Height - 1);

					int x = b.Left + TabPadding;
					if (tab.Icon != null)
					{
						g.DrawImage(tab.Icon, x, b.Top + (b.Height - tab.Icon.Height) / 2);
						x += tab.Icon.Width + 2;
					}
					Rectangle textBounds = Rectangle.FromLTRB(x, b.Top, b.Right - (showCloseButtons ? CloseButtonSize + 4 : 0), b.Bottom);
					var font = selected ? new Font(Font, FontStyle.Bold) : Font;
					TextRenderer.DrawText(g, tab.Title ?? string.Empty, font, textBounds, tab.TitleColor,
						TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
					if (selected)
						font.Dispose();

					if (showCloseButtons)
					{
						Rectangle close = GetCloseButton(tab);
						g.DrawLine(Pens.DimGray, close.Left + 2, close.Top + 2, close.Right - 2, close.Bottom - 2);
						g.DrawLine(Pens.DimGray, close.Right - 2, close.Top + 2, close.Left + 2, close.Bottom - 2);
					}
				}

				if (!newTab.IsEmpty)
				{
					g.DrawRectangle(border, newTab.X, newTab.Y, newTab.Width - 1, newTab.Height - 1);
					TextRenderer.DrawText(g, "+", Font, newTab, ForeColor,
						TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
				}
			}
		}

		static void DrawArrow(Graphics g, Rectangle r, bool forward)
		{
			int cx = r.Left + r.Width / 2;
			int cy = r.Top + r.Height / 2;
			Point[] points = forward
				? new[] { new Point(cx - 2, cy - 4), new Point(cx + 2, cy), new Point(cx - 2, cy + 4) }
				: new[] { new Point(cx + 2, cy - 4), new Point(cx - 2, cy), new Point(cx + 2, cy + 4) };
			g.FillPolygon(Brushes.Black, points);
		}

		#endregion

		#region Mouse

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			EndRename(true);
			if (!Enabled)
				return;

			Rectangle[] nav = GetNavigationButtons();
			if (nav.Length == 2)
			{
				if (nav[0].Contains(e.Location))
				{
					if (firstVisibleTab > 0)
					{
						firstVisibleTab--;
						Invalidate();
					}
					return;
				}
				if (nav[1].Contains(e.Location))
				{
					if (firstVisibleTab < tabs.Count - 1)
					{
						firstVisibleTab++;
						Invalidate();
					}
					return;
				}
			}

			Rectangle newTab;
			using (Graphics g = CreateGraphics())
				newTab = LayoutTabs(g);
			if (!newTab.IsEmpty && newTab.Contains(e.Location) && e.Button == MouseButtons.Left)
			{
				AddNewTab();
				return;
			}

			int index = TabAt(e.Location);
			if (index == -1)
				return;
			Tab tab = tabs[index];

			if (showCloseButtons && e.Button == MouseButtons.Left && GetCloseButton(tab).Contains(e.Location))
			{
				CloseTab(tab);
				return;
			}

			SelectedIndex = index;
			Raise(TabClicked, new TabMouseEventArgs(tab, e.Button, e.X, e.Y, e.Clicks));

			if (e.Button == MouseButtons.Left)
			{
				if (e.Clicks >= 2 && allowEdit)
				{
					BeginRename(tab);
					return;
				}
				dragTab = tab;
				dragStart = e.Location;
				dragging = false;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragTab == null || !allowReorder)
				return;
			if (!dragging && (Math.Abs(e.X - dragStart.X) > 4 || Math.Abs(e.Y - dragStart.Y) > 4))
				dragging = true;
			Cursor = dragging ? Cursors.SizeWE : Cursors.Default;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Tab tab = dragTab;
			bool wasDragging = dragging;
			dragTab = null;
			dragging = false;
			Cursor = Cursors.Default;
			if (tab == null || !wasDragging || !allowReorder)
				return;

			int to = TabAt(e.Location);
			int from = tabs.IndexOf(tab);
			if (to == -1 || from == -1 || to == from)
				return;
			MoveTab(tab, from, to);
		}

		#endregion

		#region User actions

		internal void AddNewTab()
		{
			var tab = new Tab();
			Raise(TabAdding, new TabEventArgs(tab));
			tabs.Add(tab);
			Raise(TabAdded, new TabEventArgs(tab));
		}

		internal void CloseTab(Tab tab)
		{
			var args = new TabValidationEventArgs(tab);
			Raise(TabRemoving, args);
			if (args.Cancel)
				return;
			tabs.Remove(tab);
			Raise(TabRemoved, new TabEventArgs(tab));
		}

		internal void MoveTab(Tab tab, int from, int to)
		{
			bool wasSelected = from == selectedIndex;
			tabs.RemoveAt(from);
			tabs.Insert(to, tab);
			if (wasSelected)
			{
				selectedIndex = to;
				Invalidate();
			}
			Raise(TabMoved, new TabMovedEventArgs(tab, from, to));
		}

		internal bool RenameTab(Tab tab, string newName)
		{
			var args = new TabNameValidationEventArgs(tab, newName);
			Raise(TabRenaming, args);
			if (args.Cancel)
				return false;
			tab.Title = newName;
			Invalidate();
			Raise(TabRenamed, new TabEventArgs(tab));
			return true;
		}

		void BeginRename(Tab tab)
		{
			EndRename(false);
			renamedTab = tab;
			renameBox = new TextBox();
			renameBox.BorderStyle = BorderStyle.FixedSingle;
			renameBox.Text = tab.Title;
			renameBox.Bounds = tab.Bounds;
			renameBox.KeyDown += RenameBoxKeyDown;
			renameBox.LostFocus += RenameBoxLostFocus;
			Controls.Add(renameBox);
			renameBox.SelectAll();
			renameBox.Focus();
		}

		void RenameBoxKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				e.Handled = e.SuppressKeyPress = true;
				EndRename(true);
			}
			else if (e.KeyCode == Keys.Escape)
			{
				e.Handled = e.SuppressKeyPress = true;
				EndRename(false);
			}
		}

		void RenameBoxLostFocus(object sender, EventArgs e)
		{
			EndRename(true);
		}

		void EndRename(bool accept)
		{
			if (renameBox == null)
				return;
			TextBox box = renameBox;
			Tab tab = renamedTab;
			renameBox = null;
			renamedTab = null;
			box.KeyDown -= RenameBoxKeyDown;
			box.LostFocus -= RenameBoxLostFocus;
			Controls.Remove(box);
			string name = box.Text;
			box.Dispose();
			if (accept && tab != null && name != tab.Title && !string.IsNullOrEmpty(name))
				RenameTab(tab, name);
		}

		#endregion

		/// <summary>
		/// The tab list; keeps the selected index in step with insertions and removals.
		/// </summary>
		sealed class TabCollection : Collection<Tab>
		{
			readonly TabControl owner;

			public TabCollection(TabControl owner)
			{
				this.owner = owner;
			}

			protected override void InsertItem(int index, Tab item)
			{
				base.InsertItem(index, item);
				item.PropertyChanged += ItemPropertyChanged;
				owner.OnTabInserted(index);
			}

			protected override void RemoveItem(int index)
			{
				this[index].PropertyChanged -= ItemPropertyChanged;
				base.RemoveItem(index);
				owner.OnTabRemoved(index);
			}

			protected override void SetItem(int index, Tab item)
			{
				this[index].PropertyChanged -= ItemPropertyChanged;
				base.SetItem(index, item);
				item.PropertyChanged += ItemPropertyChanged;
				owner.Invalidate();
			}

			protected override void ClearItems()
			{
				foreach (Tab tab in this)
					tab.PropertyChanged -= ItemPropertyChanged;
				base.ClearItems();
				owner.OnTabsCleared();
			}

			void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				owner.Invalidate();
			}
		}
	}
}
