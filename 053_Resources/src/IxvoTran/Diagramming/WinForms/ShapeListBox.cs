using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Represents a list box with IxvoTran.Diagramming.Shape objects.
	/// </summary>
	[Description("Represents a list box with IxvoTran.Diagramming.Shape objects.")]
	[ToolboxBitmap(typeof(ShapeListBox), "ShapeListBox")]
	public class ShapeListBox : ListBox
	{
		public ShapeListBox()
		{
			renderOptions = new RenderOptions();

			// OwnerDrawVariable makes the list call OnMeasureItem for each item, so row height
			// follows IconSize. It is set on base because the DrawMode override below ignores
			// writes.
			base.DrawMode = DrawMode.OwnerDrawVariable;

			IconMargin = InitialIconMargin;
			IconSize = InitialIconSize;
			DefaultNodeSize = InitialNodeSize;
			
			// The fill colour is set before the shapes are added so CreateItem gives new nodes the
			// Cyan brush.
			ShapeFillColor = InitialShapeFillColor;

			// Arrowhead shapes are left out of the built-in set only. Shapes passed to AddShapes
			// are all added.
			AddShapeCollection(Shape.Shapes, true);
		}

		#region Attributes

		private static readonly SizeF InitialNodeSize = new SizeF(20, 20);
		private static readonly Size InitialIconMargin = new Size(5, 5);
		private static readonly Size InitialIconSize = new Size(32, 32);
		private static readonly Color InitialShapeFillColor = Color.Cyan;

		#endregion

		#region Events

		/// <summary>
		/// Raised when the user selects a Shape in the ListBox
		/// </summary>
		[Description("Raised when the user selects a Shape in the ListBox")]
		public event EventHandler<ShapeEventArgs> ShapeSelected;

		/// <summary>
		/// Raised when the user renames a Shape in the ListBox
		/// </summary>
		[Description("Raised when the user renames a Shape in the ListBox")]
		public event EventHandler<ShapeEventArgs> ShapeRenamed;

		/// <summary>
		/// Raised when the user removes a Shape from the ListBox
		/// </summary>
		[Description("Raised when the user removes a Shape from the ListBox")]
		public event EventHandler<ShapeEventArgs> ShapeRemoved;
		
		#endregion

		#region Overrides of ListBox

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			e.ItemHeight = IconSize.Height;
			base.OnMeasureItem(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			base.OnDrawItem(e);

			if (e.Index < 0 || e.Index >= this.ShapeCount) 
				return;

			e.DrawBackground();

			ShapeNode sn = (ShapeNode)base.Items[e.Index];
			// The node is repositioned on every paint because the row rectangle moves as the list
			// scrolls.
			sn.SetRect(
				GetIconRectangle(e.Index),
				false);

			IxvoTran.Drawing.IGraphics ig = new IxvoTran.Drawing.GdiGraphics(e.Graphics);
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			// Clipping to the row stops the shadow or shape from painting over neighbouring rows.
			e.Graphics.SetClip(e.Bounds);
			sn.DrawShadow(ig, renderOptions);
			sn.Draw(ig, renderOptions);

			RectangleF rf = e.Bounds;
			rf.X += IconSize.Width;
			// Centres the text against the icon. With an icon height of 32 and FontHeight 14, the
			// text starts 9 pixels down.
			rf.Y += (IconSize.Height - this.FontHeight) / 2;

			using (SolidBrush sb = new SolidBrush(e.ForeColor))
			using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
				e.Graphics.DrawString(
					sn.Shape.DisplayName,
					e.Font,
					sb,
					rf,
					sf);

			e.DrawFocusRectangle();
		}		

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (SelectedIndex == -1) 
				return;

			if (e.KeyCode == Keys.F2)
			{
				if (allowRename)
					StartInlineEdit();
			}
			else if (e.KeyCode == Keys.Delete)
			{
				if (allowRemove)
				{
					// Index and shape are captured before RemoveShapeAt, which changes both the
					// items and SelectedIndex.
					var index = SelectedIndex;

					var shape = GetShapeAt(index);
					RemoveShapeAt(index);
					OnShapeRemoved(new ShapeEventArgs(shape, index));				
				}
			}
		}

		#endregion

		#region ListBox Methods related

		private Rectangle GetIconRectangle(int index)
		{
			Rectangle result = GetItemRectangle(index);

			// Example: a row at (0,64) with margin 5 and icon 32 gives an icon rectangle of
			// (5,69,22,22).
			return new Rectangle(
				result.X + IconMargin.Width,
				result.Y + IconMargin.Height,
				IconSize.Width - 2 * IconMargin.Width,
				IconSize.Height - 2 * IconMargin.Height);
		}
		private Rectangle GetTextRectangle(int index)
		{
			Rectangle b = GetItemRectangle(index);

			int left = b.Right;
			b.X += IconSize.Width;
			b.Y += (IconSize.Height - this.FontHeight) / 2;
			// left holds the row's right edge. The width is the row's Right minus the icon column
			// minus one pixel.
			b.Width = left - IconSize.Width - 1;

			return b; 
		}

		#endregion

		#region Hidden Properties from ListBox

		/// <summary>
		/// Specifies the DrawMode of the ListBox.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override DrawMode DrawMode 
		{ 
			get { return base.DrawMode; }
			// Writes are ignored so neither the designer nor callers can turn off the owner
			// drawing that OnDrawItem and OnMeasureItem depend on.
			set {}
		}

		#endregion

		#region Own Properties

		/// <summary>
		/// Specifies the horizontal and vertical margin of the shape icon in the ListBox.
		/// </summary>
		[Category("Layout")]
		[Description("Specifies the horizontal and vertical margin of the shape icon in the ListBox")]
		[DefaultValue(typeof(Size), "5,5")]
		public Size IconMargin
		{
			get { return iconMargin; }
			set
			{
				iconMargin = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Specifies the size of the shape icon in the ListBox.
		/// </summary>
		[Category("Layout")]
		[Description("Specifies the size of the shape icon in the ListBox")]
		[DefaultValue(typeof(Size), "32,32")]
		public Size IconSize
		{
			get { return iconSize; }
			set
			{
				iconSize = value;
				for (int i = 0, count = ShapeCount; i < count; i++)
					base.Items[i] = base.Items[i];
			}
		}

		/// <summary>
		/// Specifies the size of the shape that is created by dragging ListBox items.
		/// </summary>
		[Category("Layout")]
		[Description("Specifies the size of the shape that is created by dragging ListBox items")]
		public SizeF DefaultNodeSize
		{
			get { return defaultNodeSize; }
			set { defaultNodeSize = value; }
		}

		private bool ShouldSerializeDefaultNodeSize()
		{
			// The designer writes DefaultNodeSize only when it differs from 20x20, and Reset
			// restores that size.
			return !InitialNodeSize.Equals(defaultNodeSize);
		}

		private void ResetDefaultNodeSize()
		{
			DefaultNodeSize = InitialNodeSize;
		}

		/// <summary>
		/// Specifies the fill color of the shapes in the ListBox.
		/// </summary>
		[Category("Appearance")]
		[Description("Specifies the fill color of the shapes in the ListBox")]
		[DefaultValue(typeof(Color), "Cyan")]
		public Color ShapeFillColor
		{
			get { return shapeFillColor; }
			set
			{
				if (shapeFillColor != value)
				{
					shapeFillColor = value;
					// Existing nodes, shown or filtered out, get a new brush here; nodes created
					// later take ShapeFillColor in CreateItem.
					foreach (ShapeNode sn in allItems)
						sn.Brush = new IxvoTran.Drawing.SolidBrush(value);
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the ids of shapes that should be displayed in the listbox.
		/// </summary>
		[Description("Specifies the ids of shapes that should be displayed in the listbox.")]
		[DefaultValue(null)]
		[Editor("StringArrayEditor", "UITypeEditor")]
		[TypeConverter("ArrayConverter")]
		public string[] ShapeFilter
		{
			get { return shapeFilter; }
			set
			{				
				shapeFilter = value;

				if (shapeFilter == null)
					filterIds = null;
				else
				{
					// Duplicate ids in ShapeFilter make Hashtable.Add throw ArgumentException.
					filterIds = new Hashtable();					
					foreach (string sh in shapeFilter)
						filterIds.Add(sh, null);
				}

				ApplyFilter();
			}
		}

		private void ApplyFilter()
		{
			this.SuspendLayout();

			base.Items.Clear();

			// allItems holds every added shape whatever the filter. A null filter shows all of
			// them and an empty array shows none.
			if (ShapeFilter == null)
				base.Items.AddRange(allItems.ToArray());
			else
				foreach (var t in allItems)
				{
					var sh = GetItemShape(t);
					// Matching is by Shape.Id. Rows keep allItems order, not the order of the
					// filter array.
					if (filterIds.Contains(sh.Id))
						base.Items.Add(t);
				}

			this.ResumeLayout(true);
		}

		/// <summary>
		/// Gets an object representing the collection of items contained in this ListBox.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ListBox.ObjectCollection Items
		{
			// Items cannot be read, so callers go through the shape methods, which keep allItems
			// and the displayed list together.
			get { throw new InvalidOperationException(Resources.StringTable.ReadPrefixedString(1)); }
			set {}
		}

		/// <summary>
		/// Inserts a Shape in the ListBox at the end of the list.
		/// </summary>
		public void AddShape(IxvoTran.Diagramming.Shape t)
		{
			var a = CreateItem(t);
			allItems.Add(a);
			base.Items.Add(a);
		}
		/// <summary>
		/// Inserts an array of Shapes in the ListBox at the end of the list.
		/// </summary>
		public void AddShapes(IxvoTran.Diagramming.Shape[] shapes)
		{
			this.SuspendLayout();
			foreach (IxvoTran.Diagramming.Shape s in shapes)
				AddShape(s);
			this.ResumeLayout();
		}
		/// <summary>
		/// Inserts the shapes of a ShapeCollection in the ListBox at the end of the list.
		/// </summary>
		public void AddShapes(IxvoTran.Diagramming.ShapeCollection shapes)
		{
			AddShapeCollection(shapes, false);
		}
		private void AddShapeCollection(IxvoTran.Diagramming.ShapeCollection shapes, bool skipArrowheads)
		{
			this.SuspendLayout();
			foreach (IxvoTran.Diagramming.Shape s in shapes)
				if (!skipArrowheads || !(s.IsArrowhead))				
					AddShape(s);
			this.ResumeLayout();
		}

		/// <summary>
		/// Inserts a Shape in the ListBox at the index specified.
		/// </summary>
		public void InsertShape(int i, IxvoTran.Diagramming.Shape s)
		{
			var a = CreateItem(s);
			allItems.Insert(i, a);			
			base.Items.Insert(i, a);
			this.Invalidate();
		}

		/// <summary>
		/// Gets the Shape object at a specific index in the ListBox.
		/// </summary>
		public Shape GetShapeAt(int index)
		{
			return GetItemShape(base.Items[index]);
		}
		/// <summary>
		/// Sets a Shape in the ListBox at a specific index.
		/// </summary>
		public void SetShapeAt(int index, Shape shape)
		{
			var a = CreateItem(shape);
			allItems[allItems.IndexOf(base.Items[index])] = a;
			base.Items[index] = a;
		}

		/// <summary>
		/// Gets the number of Shapes in the ListBox.
		/// </summary>
		public int ShapeCount 
		{
			get { return base.Items.Count; }
		}

		/// <summary>
		/// Deletes the Shape item at the specified index.
		/// </summary>
		public void RemoveShapeAt(int i)
		{
			// -1 is the no-selection index, so removing it does nothing.
			if (i == -1) 
				return;

			// If the removed row was selected, selection moves to the row that took its place, or
			// to the new last row. Once the list is empty, ShapeCount - 1 is -1, which clears the
			// selection.
			bool isSelectedIndex = (i) == this.SelectedIndex;
			int selectedIndex = this.SelectedIndex;

			var b = base.Items[i];
			allItems.Remove(b);
			base.Items.RemoveAt(i);

			if (isSelectedIndex)
			{
				selectedIndex = Math.Min(selectedIndex, this.ShapeCount - 1);
				SelectedIndex = selectedIndex;				
			}
		}

		/// <summary>
		/// Deletes all Shape items from the ListBox.
		/// </summary>
		public void ClearShapes()
		{
			base.Items.Clear();
			allItems.Clear();
			allItems.TrimToSize();
		}

		private Shape GetItemShape(object item)
		{
			return ((ShapeNode)item).Shape;					
		}
		private object CreateItem(Shape shape)
		{
			// Every node belongs to this one private Diagram.
			ShapeNode node = new ShapeNode(diagram);
			node.Shape = shape;
			node.Brush = new IxvoTran.Drawing.SolidBrush(ShapeFillColor);
			node.ShadowBrush = 
				new IxvoTran.Drawing.SolidBrush(Color.FromArgb(40, Color.Black));
			node.ShadowOffsetX = (float)shadowOffset;
			node.ShadowOffsetY = (float)shadowOffset;
			return node;
		}
		private static int shadowOffset = 1;

		/// <summary>
		/// Invalidates the rectangle area of the item at the specified index.
		/// </summary>		
		public void InvalidateShapeAt(int i)
		{
			ShapeNode sn = (ShapeNode)base.Items[i];
			sn.Shape = sn.Shape;
			this.Invalidate(GetItemRectangle(i), false);
		}

		/// <summary>
		/// Gets the Shapes contained in this ListBox.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Shape[] Shapes
		{
			get
			{
				Shape[] shape = new Shape[ShapeCount];
				for (int i = 0; i < ShapeCount; i++)
				{
					shape[i] = GetShapeAt(i);
				}
				return shape;
			}
			set
			{
				ClearShapes();
				AddShapes(value);			
			}
		}

		/// <summary>
		/// Determines whether the user can activate an inline edit on the selected item.
		/// The inline edit displays a TextBox where the user can edit the shape display name.
		/// </summary>
		[Category("Behaviour")]
		[Description(
			"Allow inline renaming of listbox items. " + 
			"Currently listbox displays shape ids as names")]
		[DefaultValue(false)]
		public bool AllowRename
		{
			get { return allowRename; }
			set { allowRename = value; }
		}

		/// <summary>
		/// Determines whether the user can remove a ListBox item by pressing Delete.
		/// Note that only the ListBox Item is removed, the original Shape remains unchanged.
		/// </summary>
		[Category("Behaviour")]
		[Description("Allow removing of listbox items by pressing Del. " +
			"Only listbox items are removed - not the source of shapes.")]
		[DefaultValue(false)]
		public bool AllowRemove
		{
			get { return allowRemove; }
			set { allowRemove = value; }
		}
		private bool allowRename = false;
		private bool allowRemove = false;

		#endregion

		#region Own Methods

		/// <summary>
		/// Raises the ShapeSelected event.
		/// </summary>
		/// <param name="e">Provides event data</param>
		protected virtual void OnShapeSelected(ShapeEventArgs e)
		{
			if (ShapeSelected != null)
				ShapeSelected(this, e);
		}

		/// <summary>
		/// Raises the ShapeRenamed event.
		/// </summary>
		/// <param name="e">Provides event data</param>
		protected virtual void OnShapeRenamed(ShapeEventArgs e)
		{
			if (ShapeRenamed != null)
			{				
				ShapeRenamed(this, e);
			}
		}

		/// <summary>
		/// Raises the ShapeRemoved event.
		/// </summary>
		/// <param name="e">Provides event data</param>
		protected virtual void OnShapeRemoved(ShapeEventArgs e)
		{
			if (ShapeRemoved != null)
				ShapeRemoved(this, e);
		}

		#endregion

		#region Overrides of ListBox

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);

			// The event is raised even when the selection is cleared, with a null shape and index
			// -1.
			var shape = this.SelectedIndex == -1 ? null : GetShapeAt(this.SelectedIndex);
			
			OnShapeSelected(new ShapeEventArgs(shape, this.SelectedIndex));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// The box is centred on the press point and is the system drag-threshold size.
				// Leaving it starts a drag.
				dragBox = new Rectangle(
					e.X - SystemInformation.DragSize.Width / 2,
					e.Y - SystemInformation.DragSize.Height / 2, 
					SystemInformation.DragSize.Width,
					SystemInformation.DragSize.Height);
			}

			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{			
			// An empty dragBox means there is no pending left press, or a drag has just ended.
			bool noDrag = 
				this.SelectedIndex == -1
				|| dragBox == Rectangle.Empty
				|| (e.Button & MouseButtons.Left) == 0
				|| dragBox.Contains(e.X, e.Y);

			if (!noDrag)
			{				
				ShapeNode sn = (ShapeNode)base.Items[this.SelectedIndex];
				// Only the shape Id and DefaultNodeSize are handed to the drop target, not the
				// list's own node.
				DraggedShape a = new DraggedShape(sn.Shape.Id, DefaultNodeSize);
				DragDropEffects dde = DoDragDrop(a, DragDropEffects.Copy);
			
				// DoDragDrop returns after the drop ends. Clearing the box stops further moves
				// from starting another drag until the next press.
				dragBox = Rectangle.Empty;
			}

			base.OnMouseMove(e);
		}				

		#endregion

		#region Inline Edit

		/// <summary>
		/// Allows the user the display a TextBox control to edit the currently selected item.
		/// </summary>
		public void StartInlineEdit()
		{
			TextBox c = new TextBox();

			// The editor is a child of the list, so the text rectangle is already in list client
			// coordinates.
			c.Bounds = GetTextRectangle(this.SelectedIndex);
			c.Text = GetShapeAt(this.SelectedIndex).DisplayName;

			c.KeyPress += new KeyPressEventHandler(OnEditorKeyPress);
			c.Leave += new EventHandler(OnEditorLeave);

			Controls.Add(c);
			c.Focus();
		}		
		private void OnEditorKeyPress(object sender, KeyPressEventArgs e)
		{
			bool b1 = e.KeyChar == '\r';
			bool b2 = e.KeyChar == (char)Keys.Escape;
			
			// Escape closes the editor without renaming. Every other key is left to the TextBox.
			if (!(b1 | b2)) return;

			var shape = GetShapeAt(this.SelectedIndex);

			if (b1)
			{
				var oldName = shape.DisplayName;
				// Renaming changes the Shape object itself, not just this entry. The old name is
				// passed so handlers can compare.
				shape.DisplayName = ((TextBox)sender).Text;				
				OnShapeRenamed(new ShapeEventArgs(GetShapeAt(this.SelectedIndex), this.SelectedIndex, oldName));
			}

			CloseEditor(sender);
		}
		private void OnEditorLeave(object sender, EventArgs e)
		{
			CloseEditor(sender);
		}
		private static void CloseEditor(object sender)
		{
			TextBox tx = (TextBox)sender;
			tx.Dispose();
		}

		#endregion

		#region Fields

		private Size iconMargin;
		private Size iconSize;
		private SizeF defaultNodeSize;
		private Color shapeFillColor;
		private string[] shapeFilter;
		private RenderOptions renderOptions;
		private Diagram diagram = new Diagram();
		
		private Rectangle dragBox = Rectangle.Empty;
		private ArrayList allItems = new ArrayList();
		private Hashtable filterIds = new Hashtable();
	
		#endregion
	}
}
