/*
 * Hosts an owner-drawn ListBox whose entries are DraggedItem objects, each pairing a DiagramItem
 * with a label and the size that dropped copies get. Rows are measured and painted here. Each row
 * is IconSize tall after conversion from MeasureUnit to pixels, with the item drawn into a
 * margin-inset box and its label to the right. Hovering a row arms a one-second timer that shows
 * the item's tooltip. Dragging with the left button past the system threshold starts a drag of the
 * selected DraggedItem. Selection changes raise ItemSelected, and Delete removes the selected row
 * and raises ItemRemoved when AllowRemove is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.WinForms
{
	using DrawItemEventArgs = System.Windows.Forms.DrawItemEventArgs;
	using DrawItemEventHandler = System.Windows.Forms.DrawItemEventHandler;
	using SolidBrush = System.Drawing.SolidBrush;

	/// <summary>
	/// A list view control that hosts DiagramItems and supports drag-and-drop to DiagramView.
	/// </summary>
	[DefaultEvent("ItemSelected")]
	[ToolboxBitmap(typeof(ItemListView), "ItemListView.bmp"), Description("A list view control that hosts DiagramItems and supports drag-and-drop to DiagramView.")]
	public class ItemListView : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the ItemListView class.
		/// </summary>
		public ItemListView()
		{
			// InitializeComponent creates listBox, so it must run before the listBox event
			// subscriptions below.
			InitializeComponent();

			// The hover tooltip is delayed by this timer rather than by the ToolTip's own delays.
			// Mouse moves restart it, and its tick shows the text.
			toolTipTimer = new Timer();
			toolTipTimer.Interval = 1000;
			toolTipTimer.Enabled = false;
			toolTipTimer.Tick += new EventHandler(OnToolTipTimer);

			toolTipTimerX = toolTipTimerY = 0;
			toolTipTimerString = "";
			// These delays govern automatic display only; per-item text is shown explicitly by
			// OnToolTipTimer through Show.
			toolTip = new ToolTip();
			toolTip.AutoPopDelay = 5000;
			toolTip.InitialDelay = 1000;
			toolTip.ReshowDelay = 500;
			toolTip.ShowAlways = true;

			// Shared by every row: OnDrawItem passes it to both DrawShadow and Draw.
			renderOptions = new RenderOptions();
			renderOptions.PaintControls = true;

			measureUnit = MeasureUnit.Millimeter;

			listBox.MeasureItem += new MeasureItemEventHandler(OnMeasureItem);
			listBox.DrawItem += new DrawItemEventHandler(OnDrawItem);
			listBox.KeyDown += new KeyEventHandler(OnKeyDown);
			// SelectedIndexChanged, not Click, feeds OnClick, so ItemSelected also fires for
			// keyboard and programmatic selection changes.
			listBox.SelectedIndexChanged +=	new EventHandler(OnClick);
			listBox.MouseEnter += new EventHandler(OnListBoxMouseEnter);
			listBox.MouseDown += new MouseEventHandler(OnListBoxMouseDown);
			listBox.MouseMove += new MouseEventHandler(OnListBoxMouseMove);
			listBox.MouseLeave += new EventHandler(OnListBoxMouseLeave);
			// Hooked on this control rather than listBox because DoDragDrop is called on this
			// control.
			GiveFeedback += new GiveFeedbackEventHandler(OnGiveFeedback);
		}

		private Size spacingMargin = new Size(5, 5);
		private Size iconSize = new Size(20, 20);
		/// <summary>
		/// Passed into each DraggedItem when it is added; changing it later leaves existing rows
		/// unchanged.
		/// </summary>
		private SizeF newInstanceSize = new SizeF(20.0f, 20.0f);
		private MeasureUnit measureUnit;
		private bool allowRemove = false;
		private RenderOptions renderOptions;
		/// <summary>
		/// Press position, compared against SystemInformation.DragSize to decide when a drag
		/// starts.
		/// </summary>
		private Point pointMouseDown;
		/// <summary>
		/// Cached for one press: cleared on mouse down and filled on the first left-button move.
		/// </summary>
		private DraggedItem dragItem;
		private bool autoConnectLinks = true;
		private float autoConnectDistance = 5.0f;

		/// <summary>
		/// Specifies the unit of measure used when drawing items.
		/// </summary>
		[Description("Specifies the unit of measure used when drawing items.")]
		public MeasureUnit MeasureUnit
		{
			get { return measureUnit; }
			set 
			{
				// Null and Percent are silently ignored, keeping the previous unit.
				if (value == null) return;
				if (value == MeasureUnit.Percent) return;

				measureUnit = value; 
			}
		}

		/// <summary>
		/// Designer pairs: the property grid writes the value only when it differs from Millimeter,
		/// and Reset restores it.
		/// </summary>
		private bool ShouldSerializeMeasureUnit()
		{
			return !measureUnit.Equals(MeasureUnit.Millimeter);
		}

		private void ResetMeasureUnit()
		{
			measureUnit = MeasureUnit.Millimeter;
		}

		/// <summary>
		/// Specifies the size of the items displayed in the view.
		/// </summary>
		[Category("Layout"), DefaultValue(typeof(Size), "20,20"), Description("Specifies the size of the items displayed in the view.")]
		public Size IconSize
		{
			get { return iconSize; }
			set { iconSize = value; }
		}

		private bool ShouldSerializeIconSize()
		{
			return !iconSize.Equals(new Size(20, 20));
		}

		private void ResetIconSize()
		{
			iconSize = new Size(20, 20);
		}

		/// <summary>
		/// Specifies the horizontal and vertical margins around the items.
		/// </summary>
		[Category("Layout"), DefaultValue(typeof(Size), "5,5"), Description("Specifies the horizontal and vertical margins around the items.")]
		public Size IconMargin
		{
			get { return spacingMargin; }
			set { spacingMargin = value; }
		}

		private bool ShouldSerializeIconMargin()
		{
			return !spacingMargin.Equals(new Size(5, 5));
		}

		private void ResetIconMargin()
		{
			spacingMargin = new Size(5, 5);
		}

		/// <summary>
		/// Specifies the default size with which items dragged onto a diagram will be created.
		/// </summary>
		[Category("Layout"), DefaultValue(typeof(SizeF), "20,20"), Description("Specifies the default size with which items dragged onto a diagram will be created.")]
		public SizeF NewInstanceSize
		{
			get { return newInstanceSize; }
			set { newInstanceSize = value; }
		}

		private bool ShouldSerializeNewInstanceSize()
		{
			return !newInstanceSize.Equals(new SizeF(20.0f, 20.0f));
		}

		private void ResetNewInstanceSize()
		{
			newInstanceSize = new SizeF(20.0f, 20.0f);
		}

		/// <summary>
		/// Allow removing of items by pressing Del.
		/// </summary>
		[Category("Behavior"), DefaultValue(false), Description("Allow removing of items by pressing Del.")]
		public bool AllowRemove
		{
			get { return allowRemove; }
			set { allowRemove = value; }
		}

		/// <summary>
		/// Specifies whether to automatically connect links to nearby nodes.
		/// </summary>
		[Category("Behavior"), DefaultValue(true), Description("Specifies whether to automatically connect links to nearby nodes.")]
		public bool AutoConnectLinks
		{
			get { return autoConnectLinks; }
			set { autoConnectLinks = value; }
		}

		/// <summary>
		/// Specifies the maximum distance for auto-connecting links.
		/// </summary>
		[Category("Behavior"), DefaultValue(5.0f), Description("Specifies the maximum distance for auto-connecting links.")]
		public float AutoConnectDistance
		{
			get { return autoConnectDistance; }
			set { autoConnectDistance = value; }
		}

		// Methods

		public void AddItem(DiagramItem item)
		{
			// An empty label leaves the row showing only the icon.
			AddItem(item, "");
		}

		public void AddItem(DiagramItem item, string label)
		{
			listBox.Items.Add(new DraggedItem(item, NewInstanceSize, label));
		}

		public void AddItems(DiagramItemCollection items)
		{
			this.SuspendLayout();
			foreach (DiagramItem item in items)
				AddItem(item);
			this.ResumeLayout();
		}

		public void AddItems(DiagramItemCollection items,string[] labels)
		{
			this.SuspendLayout();
			for (int i = 0; i < items.Count; ++i)
			{
				// Labels may be shorter than items. With 3 items and 2 labels, the third item gets
				// an empty label.
				if (i < labels.Length)
					AddItem(items[i], labels[i]);
				else
					AddItem(items[i]);
			}
			this.ResumeLayout();
		}

		public void AddItems(DiagramItem[] items, string[] labels)
		{
			this.SuspendLayout();
			for (int i = 0; i < items.Length; ++i)
			{
				if (i < labels.Length)
					AddItem(items[i], labels[i]);
				else
					AddItem(items[i]);
			}
			this.ResumeLayout();
		}
		
		public void InsertItem(int index, DiagramItem item)
		{
			listBox.Items.Insert(index, new DraggedItem(item, NewInstanceSize));
		}

		public void InsertItem(int index, DiagramItem item, string label)
		{
			listBox.Items.Insert(index, new DraggedItem(item, NewInstanceSize, label));
		}

		public void RemoveItemAt(int index)
		{
			if (index < 0 || index >= listBox.Items.Count)
				return;

			// The selection is captured before removal because RemoveAt shifts the indices.
			bool indexRemoved = index == listBox.SelectedIndex;
			int oldSelected = listBox.SelectedIndex;

			listBox.Items.RemoveAt(index);
			if (indexRemoved)
			{
				// Keeps the selection at the same position, clamped to the new end. With 3 rows
				// and index 2 removed, the count becomes 2 and 2 clamps to 1. Emptying the list
				// yields -1, which clears the selection. Either way ItemSelected fires through
				// SelectedIndexChanged.
				oldSelected = Math.Min(oldSelected, listBox.Items.Count - 1);
				listBox.SelectedIndex = oldSelected;
			}
		}

		public void RemoveItem(DiagramItem item)
		{
			for (int i = 0; i < listBox.Items.Count; ++i)
			{
				// Compares by reference, and only the first matching row is removed.
				if (((DraggedItem)(listBox.Items[i])).Item == item)
				{
					RemoveItemAt(i);
					break;
				}
			}
		}

		public void ClearItems()
		{
			listBox.Items.Clear();
		}

		public DiagramItem GetItemAt(int index)
		{
			// Unlike RemoveItemAt, this does not check bounds, so a bad index fails in the ListBox
			// indexer.
			return ((DraggedItem)(listBox.Items[index])).Item;
		}

		public int ItemsCount
		{
			get { return listBox.Items.Count; }
		}

		// Overrides

		public override Size GetPreferredSize(Size proposedSize)
		{
			int h = 0; 
			if (listBox.Items.Count > 0)
			{
				// Uses the same row height as OnMeasureItem, so the preferred height fits all
				// rows. An empty list yields height 0.
				float listItemHeight = IconSize.Height / Constants.GetPixel(MeasureUnit);
				h = ((int)(listBox.Items.Count * listItemHeight)) + 4;
			}

			return new Size(proposedSize.Width > 0 ? proposedSize.Width : DefaultSize.Width, h);
		}

		// Private methods

		private RectangleF ItemRectangle(int index)
		{
			// Multiplying by GetPixel reverses OnMeasureItem's division, turning pixel row
			// coordinates into MeasureUnit coordinates. The rectangle is then inset by IconMargin
			// on every side, so IconSize 20×20 with margin 5×5 gives a 10×10 box.
			Rectangle rc = listBox.GetItemRectangle(index);

			float Unit = Constants.GetPixel(MeasureUnit);
			return new RectangleF(
				rc.X * Unit + IconMargin.Width, 
				rc.Y * Unit + IconMargin.Height, 
				IconSize.Width - 2 * IconMargin.Width, 
				IconSize.Height - 2 * IconMargin.Height);
		}

		// Event handlers

		private void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			// DropTarget is the DiagramView currently under the drag.
			DiagramView view = DiagramView.DropTarget;
			if (view?.DragIndicator == DragIndicator.Item)
				e.UseDefaultCursors = e.Effect != DragDropEffects.Copy;
		}
		private void OnMeasureItem(object sender, MeasureItemEventArgs e)
		{
			// Every row gets the same height, truncated to whole pixels.
			e.ItemHeight = (int)(IconSize.Height / Constants.GetPixel(MeasureUnit));
		}

		private void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			// Draw requests can arrive with index -1, for example while the list is empty.
			if (e.Index < 0 || e.Index >= listBox.Items.Count)
				return;
			e.DrawBackground();

			DraggedItem listItem = (DraggedItem)(listBox.Items[e.Index]);
			DiagramItem diagramItem = listItem.Item;
			RectangleF rect = ItemRectangle(e.Index);

			// x and y are the icon box in pixels. Icon drawing is clipped to it, and the label
			// starts at x.
			int x = (int)(IconSize.Width / Constants.GetPixel(MeasureUnit));
			int y = (int)(IconSize.Height / Constants.GetPixel(MeasureUnit));
			Rectangle clip = new Rectangle(e.Bounds.X, e.Bounds.Y, x, y);
			e.Graphics.SetClip(clip);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			GdiGraphics graphics = new GdiGraphics(e.Graphics);
			GraphicsState state = graphics.Save();

			// scale by Dpi
			float zoomFactor = 96.0f / DeviceDpi;
			// For example, at 144 DPI the factor is 0.667, undoing the DPI scaling of the
			// pixel-based layout.
			graphics.ScaleTransform(zoomFactor, zoomFactor);

			// scale by MeasureUnit
			MeasureUnit.ApplyTo(graphics);

			DiagramNode node = diagramItem as DiagramNode;
			if (node != null)
			{
				// The same node instance is repositioned into this row's rectangle on every paint.
				node.SetRect(rect, false);

				// set ControlNode dims so that the control is properly displayed
				if (diagramItem is ControlNode cnode)
					cnode.Control.Size = new System.Drawing.Size(x, y);
			}

			DiagramLink link = diagramItem as DiagramLink;
			if (link != null)
			{
				// Links are fitted into the row box and centered. Bounds 40×20 in a 10×10 box give
				// factor 0.25 and a 10×5 drawing offset 2.5 down. A zero width or height skips the
				// fitting, avoiding division by zero.
				RectangleF listBounds = link.GetBounds();
				if (listBounds.Width > 0 && listBounds.Height > 0)
				{
					float factor = Math.Min(
						rect.Width / listBounds.Width, 
						rect.Height / listBounds.Height);

					float ofsX = rect.Left + (rect.Width - listBounds.Width * factor) / 2;
					float ofsY = rect.Top  + (rect.Height - listBounds.Height * factor) / 2;

					// Order matters: move to the centered origin, scale, then shift the link's
					// top-left to that origin.
					graphics.TranslateTransform(ofsX, ofsY);
					graphics.ScaleTransform(factor, factor);
					graphics.TranslateTransform(-listBounds.Left, -listBounds.Top);
				}
			}

			diagramItem.DrawShadow(graphics, renderOptions);
			diagramItem.Draw(graphics, renderOptions);

			// Restoring drops the DPI, unit and link transforms so the label is drawn in plain
			// pixels.
			graphics.Restore(state);

			// draw string
			e.Graphics.ResetClip();
			Rectangle clipArea = e.Bounds;
			clipArea.X += x;
			// Centers the text vertically in the icon row. With y 40 and FontHeight 13, the offset
			// is 13 by integer division.
			clipArea.Y += (y - FontHeight) / 2;
			using (System.Drawing.Brush brush = new SolidBrush(e.ForeColor))
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				e.Graphics.DrawString(listItem.Label, e.Font, brush, clipArea,
				format);
			}

			e.DrawFocusRectangle();
		}

		private void OnListBoxMouseDown(object sender, MouseEventArgs e)
		{
			pointMouseDown = new Point(e.X, e.Y);
			// Each press starts a new potential drag.
			dragItem = null;
		}

		private void OnListBoxMouseEnter(object sender, EventArgs e)
		{
			OnMouseEnter(e);
		}

		private void OnListBoxMouseMove(object sender, MouseEventArgs e)
		{
			OnMouseMove(e);

			// Any movement cancels a pending tooltip, so the text below is re-armed and the timer
			// restarted. Once the tooltip has shown, the timer is stopped and moves within the
			// same row leave it alone.
			if (toolTipTimer.Enabled)
			{
				toolTipTimer.Stop();
				toolTipTimerString = "";
			}

			int index = listBox.IndexFromPoint(e.Location);
			if (index >= 0 && index < listBox.Items.Count)
			{
				DiagramItem item = ((DraggedItem)(listBox.Items[index])).Item;
				if (toolTipTimerString != item.ToolTip)
				{
					// The tooltip is placed 12 pixels right of and below the cursor, in listBox
					// client coordinates.
					toolTipTimerX = e.Location.X + 12;
					toolTipTimerY = e.Location.Y + 12;
					toolTip.Hide(listBox);
					toolTipTimerString = item.ToolTip;
					toolTipTimer.Start();
				}
			}
			else
			{
				// Off any row, the tooltip is cleared and no tooltip stays pending.
				toolTip.SetToolTip(listBox, "");
				toolTipTimer.Enabled = false;
			}

			if (listBox.SelectedIndex == -1)
				return;

			if (e.Button == MouseButtons.Left)
			{
				if (dragItem == null)
				{
					// The AutoConnect settings are copied when the drag begins, so later property
					// changes do not affect an item already being dragged.
					dragItem = (DraggedItem)(listBox.Items[listBox.SelectedIndex]);
					dragItem.AutoConnectLinks = AutoConnectLinks;
					dragItem.AutoConnectDistance = AutoConnectDistance;
				}

				// The drag begins only after the pointer moves past the system drag rectangle,
				// which keeps ordinary clicks from starting drags.
				if (Math.Abs(pointMouseDown.X - e.X) > SystemInformation.DragSize.Width ||
					Math.Abs(pointMouseDown.Y - e.Y) > SystemInformation.DragSize.Height)
					DoDragDrop(dragItem, DragDropEffects.All);
			}
		}

		private void OnListBoxMouseLeave(object sender, EventArgs e)
		{
			OnMouseLeave(e);		
		}

		private void OnToolTipTimer(object sender, EventArgs e)
		{
			// Stopping makes the timer one-shot for each hover.
			toolTipTimer.Stop();
			toolTip.Show(toolTipTimerString, listBox, toolTipTimerX, toolTipTimerY);
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// Keys are ignored while nothing is selected.
			if (listBox.SelectedIndex == -1)
				return;

			if (e.KeyCode == Keys.Delete)
			{
				// remove the selected item when "Del" key is pressed
				if (allowRemove)
				{
					int index = listBox.SelectedIndex;
					// Item and index are captured before removal, because RemoveItemAt changes
					// both the list and the selection.
					DiagramItem item = ((DraggedItem)(listBox.Items[index])).Item;

					RemoveItemAt(index);
					OnItemRemoved(new ListItemEventArgs(item, index));
				}
			}
		}

		private void OnClick(object sender, EventArgs e)
		{
			int index = listBox.SelectedIndex;
			// No selection is reported as a null item with index -1.
			if (index < 0)
			{
				OnItemSelected(
					new ListItemEventArgs(null, -1));
				return;
			}

			DraggedItem listItem = (DraggedItem)(listBox.Items[index]);
			DiagramItem diagramItem = index == -1 ? null : listItem.Item;
			OnItemSelected(new ListItemEventArgs(diagramItem, index));
		}

		// Events

		/// <summary>
		/// Raised when the user selects an item in the list view.
		/// </summary>
		[Description("Raised when the user selects an item in the list view.")]
		public event EventHandler<ListItemEventArgs> ItemSelected;

		/// <summary>
		/// Called when the user selects an item in the list view.
		/// </summary>
		protected virtual void OnItemSelected(ListItemEventArgs e)
		{
			// Derived classes that override this without calling base suppress the event.
			if (ItemSelected != null)
				ItemSelected(this, e);
		}

		/// <summary>
		/// Raised when the user removes an item from the list view.
		/// </summary>
		[Description("Raised when the user removes an item from the list view.")]
		public event EventHandler<ListItemEventArgs> ItemRemoved;

		/// <summary>
		/// Called when the user removes an item from the list view.
		/// </summary>
		protected virtual void OnItemRemoved(ListItemEventArgs e)
		{
			if (ItemRemoved != null)
				ItemRemoved(this, e);
		}

		// Control overrides

		protected override void Dispose(bool disposing)
		{
			// The timer and tooltip are not added to components, so they are disposed explicitly.
			if (disposing)
			{
				if (components != null)
					components.Dispose();
				toolTipTimer?.Stop();
				toolTipTimer?.Dispose();
				toolTip?.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// OwnerDrawVariable is required for the MeasureItem and DrawItem handlers to be used.
		/// IntegralHeight off lets the docked list fill the control exactly.
		/// </summary>
		private void InitializeComponent()
		{
			this.listBox = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// listBox
			//
			this.listBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.listBox.FormattingEnabled = true;
			this.listBox.IntegralHeight = false;
			this.listBox.Location = new System.Drawing.Point(0, 0);
			this.listBox.Name = "listBox";
			this.listBox.Size = new System.Drawing.Size(150, 150);
			this.listBox.TabIndex = 0;
			// 
			// ItemListView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.listBox);
			this.Name = "ItemListView";
			this.ResumeLayout(false);

		}

        // Fields

        private Timer toolTipTimer;

        private int toolTipTimerX;

        private int toolTipTimerY;

        /// <summary>
        /// Text of the pending or shown tooltip. An empty string means none is pending, which
        /// forces the next hovered row to arm the timer.
        /// </summary>
        private string toolTipTimerString;

        private ToolTip toolTip;

        /// <summary>
        /// May be null; Dispose checks before disposing it.
        /// </summary>
        private IContainer components;

        private ListBox listBox;
    }
}
