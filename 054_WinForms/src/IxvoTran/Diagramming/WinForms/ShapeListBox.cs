using System;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Represents a list box with shapes.
	/// </summary>
	[ToolboxBitmap(typeof(ShapeListBox), "ShapeListBox")]
	[Description("Represents a list box with IxvoTran.Diagramming.Shape objects.")]
	public class ShapeListBox : System.Windows.Forms.ListBox
	{
		static private readonly SizeF defaultNodeSize = new SizeF(20, 20);

		static private readonly Size defaultIconMargin = new Size(5, 5);

		static private readonly Size defaultIconSize = new Size(32, 32);

		static private readonly Color defaultShapeFillColor = Color.Cyan;

		static int offsetShadow = 1;

		private Size iconMargin;
		private Size iconSize;
		private SizeF nodeSize;
		private Color shapeFillColor;
		private string[] shapeFilter;
		private RenderOptions renderOptions;
		private Diagram diagram = new Diagram();
		private Rectangle dragStart = Rectangle.Empty;
		private ArrayList shapes = new ArrayList();
		private Hashtable shapeFilterTable = new Hashtable();

		public ShapeListBox()
		{
			renderOptions = new RenderOptions();

			// Set through base because the DrawMode override ignores writes. Owner drawing is
			// required, because items are ShapeNode objects that have no text of their own to
			// show.
			base.DrawMode = DrawMode.OwnerDrawVariable;
			this.IconMargin = defaultIconMargin;
			this.IconSize = defaultIconSize;
			this.DefaultNodeSize = defaultNodeSize;
			this.ShapeFillColor = defaultShapeFillColor;

			// Arrowhead shapes are left out of the default list. Only the private overload can
			// skip them.
			AddShapes(new ShapeCollection(Shape.Shapes), true);
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			e.ItemHeight = this.IconSize.Height;
			base.OnMeasureItem (e);
		}

		protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
		{
			base.OnDrawItem (e);

			// Windows Forms can ask to draw index -1 when the list is empty. Such requests get
			// only the default handling from base.
			if (e.Index < 0 || e.Index >= this.ShapeCount)
				return;

			e.DrawBackground();

			ShapeNode shape = (ShapeNode)base.Items[e.Index];

			// The same ShapeNode instances are laid out again on every paint, at the icon
			// rectangle of the row being drawn. Their stored rectangle is only valid during that
			// draw call.
			shape.SetRect(GetIconRectangle(e.Index), false);
				
			IxvoTran.Drawing.IGraphics gfx = new IxvoTran.Drawing.GdiGraphics(e.Graphics);

			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			e.Graphics.SetClip(e.Bounds);

			shape.DrawShadow(gfx, renderOptions);
			shape.Draw(gfx, renderOptions);

			// draw the name

			RectangleF nameRect = e.Bounds;
			nameRect.X += this.IconSize.Width;
			nameRect.Y += (this.IconSize.Height - this.FontHeight)/2;

			using (SolidBrush brush = new SolidBrush(e.ForeColor))
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				e.Graphics.DrawString(
					shape.Shape.DisplayName, e.Font, 
					brush, nameRect, 
					format);
			}

			e.DrawFocusRectangle();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);

			if(this.SelectedIndex == -1)
				return;

			if(e.KeyCode == Keys.F2)
			{
				if(allowRename)
					this.StartInlineEdit();
			}
			else if(e.KeyCode == Keys.Delete)
			{
				if(allowRemove)
				{
					// The shape is read before removal, because afterwards the index refers to a
					// different item.
					int index = this.SelectedIndex;
					Shape shape = this.GetShapeAt(index);
					this.RemoveShapeAt(index);
					this.OnShapeRemoved(new ShapeEventArgs(shape, index));
				}
			}
		}

		private Rectangle GetIconRectangle(int index)
		{
			Rectangle itemBounds = this.GetItemRectangle(index);
			// The icon is inset by the margin on every side. For example, a 32x32 icon with a 5,5
			// margin gives a 22x22 shape drawn at X+5, Y+5 within the row.
			return new Rectangle(
				itemBounds.X + this.IconMargin.Width, itemBounds.Y + this.IconMargin.Height,
				this.IconSize.Width - 2*this.IconMargin.Width, this.IconSize.Height - 2*this.IconMargin.Height);
		}

		private Rectangle GetTextRectangle(int index)
		{
			Rectangle itemBounds = this.GetItemRectangle(index);
			int right = itemBounds.Right;

			// The text starts right after the icon cell and is centred vertically in the icon
			// height. The same offsets are used when drawing the name in OnDrawItem, so the edit
			// box lines up with the painted text.
			itemBounds.X += this.IconSize.Width;
			itemBounds.Y += (this.IconSize.Height - this.FontHeight)/2;
			itemBounds.Width = right - this.IconSize.Width - 1;

			return itemBounds;
		}

		/// <summary>
		/// Render mode is fixed to OwnerDraw and it cannot be changed by the user.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override DrawMode DrawMode
		{
			get { return base.DrawMode; }
			set { }
		}

		[Category("Layout")]
		[Description("Specifies the horizontal and vertical margin of the shape icon in the ListBox")]
		[DefaultValue(typeof(Size), "5,5")]
		public Size IconMargin
		{
			get { return this.iconMargin; }
			set 
			{ 
				this.iconMargin = value;
				this.Invalidate();
			}
		}

		[Category("Layout")]
		[Description("Specifies the size of the shape icon in the ListBox")]
		[DefaultValue(typeof(Size), "32,32")]
		public Size IconSize
		{
			get { return this.iconSize; }
			set 
			{ 
				this.iconSize = value;

				// Reassigning each item to itself makes the owner-drawn list box measure its items
				// again, so the new icon height is used as the row height. Without this loop, rows
				// keep the old height until the items are re-added.
				for(int i = 0, n = this.ShapeCount; i < n; ++i)
					base.Items[i] = base.Items[i];
			}
		}

		[Category("Layout")]
		[Description("Specifies the size of the shape that is created by dragging ListBox items")]
		public SizeF DefaultNodeSize
		{
			get { return this.nodeSize; }
			set { this.nodeSize = value; }
		}

		private bool ShouldSerializeDefaultNodeSize()
		{
			return !ShapeListBox.defaultNodeSize.Equals(this.nodeSize);
		}

		private void ResetDefaultNodeSize()
		{
			this.DefaultNodeSize = ShapeListBox.defaultNodeSize;
		}

		[Category("Appearance")]
		[Description("Specifies the fill color of the shapes in the ListBox")]
		[DefaultValue(typeof(Color), "Cyan")]
		public Color ShapeFillColor
		{
			get { return this.shapeFillColor; }
			set
			{
				if(this.shapeFillColor != value)
				{
					this.shapeFillColor = value;

					// The stored wrappers and the wrappers currently shown get the new brush. Any
					// new wrapper reads ShapeFillColor in WrapShape.
					foreach(ShapeNode shape in this.shapes)
						shape.Brush = new IxvoTran.Drawing.SolidBrush(value);
					foreach(ShapeNode shape in base.Items)
						shape.Brush = new IxvoTran.Drawing.SolidBrush(value);

					this.Invalidate();
				}
			}
		}

		[Description("Specifies the ids of shapes that should be displayed in the listbox.")]		
		[Editor("StringArrayEditor", "UITypeEditor")]
		[TypeConverter("ArrayConverter")]
		[DefaultValue(null)]
		public string[] ShapeFilter
		{
			get
			{
				return this.shapeFilter;
			}
			set
			{
				this.shapeFilter = value;
				
				if(this.shapeFilter == null)
					this.shapeFilterTable = null;
				else
				{
					this.shapeFilterTable = new Hashtable();

					// Hashtable.Add throws on a duplicate key, so a filter that lists the same id
					// twice fails here before the items are rebuilt.
					foreach(string id in this.shapeFilter)
						this.shapeFilterTable.Add(id, null);
				}

				this.UpdateItems();
			}
		}

		private void UpdateItems()
		{
			base.SuspendLayout();

			base.Items.Clear();
			
			// With no filter, the stored wrappers are added as they are. With a filter, new
			// wrappers are made for the matching ids, so the items no longer share instances with
			// the shapes list.
			if(this.ShapeFilter == null)
				base.Items.AddRange(this.shapes.ToArray());
			else
			{
				foreach(object obj in this.shapes)
				{
					Shape shape = TypeCast(obj);

					// Only ids from the ShapeFilter table pass. A filter with an empty array shows
					// no shapes.
					if(this.shapeFilterTable.Contains(shape.Id))
						base.Items.Add(WrapShape(shape));
				}
			}
	
			base.ResumeLayout(true);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ObjectCollection Items
		{
			get 
			{ 
				// Direct access to the inherited item collection is blocked, so that items are
				// always ShapeNode wrappers added through the shape methods.
				throw new InvalidOperationException(StringResolver.ResolveString(13921));
			}
			set { }
		}

		public void AddShape(Shape shape)
		{
			object wrapShape = WrapShape(shape);
			this.shapes.Add(wrapShape);

			base.Items.Add(wrapShape);
		}

		/// <summary>
		/// Adds the given array of shapes to the ListBox.
		/// </summary>
		/// <param name="shapes">The array of Shape instances to add.</param>
		public void AddShapes(Shape[] shapes)
		{
			this.SuspendLayout();
			
			foreach(Shape shape in shapes)
				this.AddShape(shape);

			this.ResumeLayout();
		}

		/// <summary>
		/// Adds shapes from the given collection to the ListBox.
		/// </summary>
		/// <param name="shapes">A collection of Shape instances.</param>
		public void AddShapes(ShapeCollection shapes)
		{
			this.AddShapes(shapes, false);
		}

		private void AddShapes(ShapeCollection shapes, bool skipArrowheads)
		{
			this.SuspendLayout();

			foreach(Shape shape in shapes)
				if(!skipArrowheads || !shape.IsArrowhead)
					this.AddShape(shape);

			this.ResumeLayout();
		}

		/// <summary>
		/// Inserts a shape at the specified location.
		/// </summary>
		/// <param name="i">The index where the shape should be inserted.</param>
		/// <param name="shape">The shape to insert.</param>
		public void InsertShape(int i, Shape shape)
		{
			object wrapShape = WrapShape(shape);
			this.shapes.Insert(i, wrapShape);

			base.Items.Insert(i, wrapShape);
			this.Invalidate();
		}

		/// <summary>
		/// Returns the shape at the given location.
		/// </summary>
		/// <param name="index">The index of the shape to return.</param>
		/// <returns>The desired shape.</returns>
		public Shape GetShapeAt(int index)
		{
			return TypeCast(base.Items[index]);
		}

		/// <summary>
		/// Sets the shape at the given location.
		/// </summary>
		/// <param name="index">The index of the shape in the ListBox.</param>
		/// <param name="shape">The new shape.</param>
		public void SetShapeAt(int index, Shape shape)
		{
			object wrapShape = WrapShape(shape);
			int stored = IndexOfStored(base.Items[index]);
			if(stored != -1)
				this.shapes[stored] = wrapShape;
			base.Items[index] = wrapShape;
		}

		private int IndexOfStored(object item)
		{
			int stored = this.shapes.IndexOf(item);
			if(stored != -1)
				return stored;

			Shape shape = TypeCast(item);
			for(int i = 0; i < this.shapes.Count; ++i)
				if(TypeCast(this.shapes[i]) == shape)
					return i;

			return -1;
		}

		/// <summary>
		/// Returns the number of shapes in the ListBox.
		/// </summary>
		public int ShapeCount
		{
			get { return base.Items.Count; }
		}

		/// <summary>
		/// Removes the shape at the specified location from the listbox.
		/// </summary>
		/// <param name="i">The index of the shape to remove.</param>
		public void RemoveShapeAt(int i)
		{
			// An index of -1 is what SelectedIndex reports when nothing is selected, so it is
			// treated as a no-op rather than an error.
			if(i == -1)
				return;

			bool removeSelected = i == this.SelectedIndex;

			int selectIndex = this.SelectedIndex;

			object shape = base.Items[i];
			
			// Items rebuilt by the filter are different wrappers from those in the shapes list, so
			// in that case the stored wrapper is found by its shape.
			int stored = IndexOfStored(shape);
			if(stored != -1)
				this.shapes.RemoveAt(stored);
			
			base.Items.RemoveAt(i);

			if(removeSelected)
			{
				// Keeps a selection after removing the selected row: the same index if one is
				// still there, otherwise the new last row. With an empty list this yields -1,
				// which clears the selection.
				selectIndex = Math.Min(selectIndex, this.ShapeCount - 1);
				this.SelectedIndex = selectIndex;
			}
		}

		/// <summary>
		/// Removes all shapes from the ListBox.
		/// </summary>
		public void ClearShapes()
		{
			base.Items.Clear();

			this.shapes.Clear();
			this.shapes.TrimToSize();
		}

		private Shape TypeCast(object obj)
		{
			return ((ShapeNode)obj).Shape; 
		}

		/// <summary>
		/// Each shape is shown through a ShapeNode of a private diagram that exists only for
		/// drawing. The shadow uses a translucent black offset of 1 pixel.
		/// </summary>
		private object WrapShape(Shape shape)
		{
			ShapeNode node = new ShapeNode(this.diagram);
			node.Shape = shape;
			node.Brush = new IxvoTran.Drawing.SolidBrush(this.ShapeFillColor);
			node.ShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(40, Color.Black));
			node.ShadowOffsetX = ShapeListBox.offsetShadow;
			node.ShadowOffsetY = ShapeListBox.offsetShadow;
			return node;
		}

		/// <summary>
		/// Invalidates the rectangular area occupied by the shape.
		/// </summary>
		/// <param name="i">The index of the shape.</param>
		public void InvalidateShapeAt(int i)
		{
			ShapeNode node = (ShapeNode)base.Items[i];
			// Assigning the shape to itself makes the node pick up changes made to the shape, such
			// as a new name, before its row is repainted.
			node.Shape = node.Shape;

			this.Invalidate(this.GetItemRectangle(i), false);
		}

		/// <summary>
		/// Returns all shapes in the ListBox.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Shape[] Shapes
		{
			get
			{
				Shape[] result = new Shape[this.ShapeCount];

				for(int i = 0; i < this.ShapeCount; ++i)
					result[i] = this.GetShapeAt(i);

				return result;
			}

			set
			{
				// Replacing the whole set also clears the stored list, so the filter is then
				// applied against only the new shapes.
				this.ClearShapes();
				this.AddShapes(value);
			}
		}

		#region In place listbox editing

		/// <summary>
		/// whether to allow inline renaming of listbox shapes
		/// </summary>
		private bool allowRename = false;
		[Category("Behaviour")]
		[DefaultValue(false)]
		[Description("Allow inline renaming of listbox items. Currently listbox displays shape ids as names")]
		public bool AllowRename
		{
			get
			{
				return allowRename;
			}
			set
			{
				allowRename = value;
			}
		}
		/// <summary>
		/// whether to allow removing of listbox entries - not the source shape
		/// </summary>
		bool allowRemove = false;
		[Category("Behaviour")]
		[DefaultValue(false)]
		[Description("Allow removing of listbox items by pressing Del. Only listbox items are removed - not the source of shapes.")]
		public bool AllowRemove
		{
			get
			{
				return allowRemove;
			}
			set
			{
				allowRemove = value;
			}
		}

		#endregion

		[Description("Raised when the user selects a Shape in the ListBox")]
		public event EventHandler<ShapeEventArgs> ShapeSelected;

		[Description("Raised when the user renames a Shape in the ListBox")]
		public event EventHandler<ShapeEventArgs> ShapeRenamed;

		[Description("Raised when the user removes a Shape from the ListBox")]
		public event EventHandler<ShapeEventArgs> ShapeRemoved;

		/// <summary>
		/// Raises the ShapeSelected event.
		/// </summary>
		/// <param name="e">An instance of ShapeEventArgs containing the event data.</param>
		protected virtual void OnShapeSelected(ShapeEventArgs e)
		{
			if(ShapeSelected != null)
				ShapeSelected(this, e);
		}

		/// <summary>
		/// Raises the ShapeRenamed event.
		/// </summary>
		/// <param name="e">An instance of ShapeEventArgs containing the event data.</param>
		protected virtual void OnShapeRenamed(ShapeEventArgs e)
		{
			if(ShapeRenamed != null)
				ShapeRenamed(this, e);
		}

		/// <summary>
		/// Raises the ShapeRemoved event.
		/// </summary>
		/// <param name="e">An instance of ShapeEventArgs containing the event data.</param>
		protected virtual void OnShapeRemoved(ShapeEventArgs e)
		{
			if(ShapeRemoved != null)
				ShapeRemoved(this, e);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged (e);

			Shape shape = this.SelectedIndex == -1 ? null : this.GetShapeAt(this.SelectedIndex);
			this.OnShapeSelected(new ShapeEventArgs(shape, this.SelectedIndex));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if(e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// A rectangle of the system drag size, centred on the press point. A drag starts
				// only after the pointer leaves it, so small movements during a click do not start
				// one.
				this.dragStart = new Rectangle(
					e.X - SystemInformation.DragSize.Width/2, e.Y - SystemInformation.DragSize.Height/2, 
					SystemInformation.DragSize.Width, SystemInformation.DragSize.Height);
			}

			base.OnMouseDown (e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if(this.SelectedIndex != -1)
			{
				if((e.Button & System.Windows.Forms.MouseButtons.Left) != 0 && this.dragStart != Rectangle.Empty && !this.dragStart.Contains(e.X, e.Y))
				{
					// The drag data carries the shape id and the node size. The drop target
					// creates the node from these, not from the wrapper node in the list.
					DraggedShape dragged = new DraggedShape(
						((ShapeNode)base.Items[this.SelectedIndex]).Shape.Id,
						DefaultNodeSize);  
					
					this.DoDragDrop(dragged, DragDropEffects.Move);

					// Cleared after DoDragDrop returns, so a single press starts at most one drag.
					// The next left button press arms it again.
					this.dragStart = Rectangle.Empty;
				}
			}

			base.OnMouseMove (e);
		}

		/// <summary>
		/// Starts inline editing of the selected ListBox item.
		/// </summary>
		public void StartInlineEdit()
		{
			TextBox textBox = new TextBox();

			// The editor is a child control placed over the text of the selected row. The caller
			// must make sure a row is selected, because F2 only calls this when SelectedIndex is
			// not -1.
			textBox.Bounds = this.GetTextRectangle(this.SelectedIndex);
			textBox.Text = this.GetShapeAt(this.SelectedIndex).DisplayName;
			
			textBox.KeyPress += new KeyPressEventHandler(this.inlineKeyPress);
			textBox.Leave += new EventHandler(this.inlineLeave);

			base.Controls.Add(textBox);
			textBox.Focus();
		}

		private void inlineKeyPress(object sender, KeyPressEventArgs kpe)
		{
			// Enter (13) commits and Escape (27) cancels. Every other key goes through to the text
			// box.
			bool isDone = kpe.KeyChar == 13;
			bool isCancelled = kpe.KeyChar == 27;

			if(!isDone && !isCancelled)
				return;

			Shape shape = this.GetShapeAt(this.SelectedIndex);

			if(isDone)
			{
				string oldName = shape.DisplayName;
				shape.DisplayName = ((TextBox)sender).Text;
				// The old name is captured before the assignment, so handlers receive both the old
				// and the new DisplayName.
				this.OnShapeRenamed(new ShapeEventArgs(this.GetShapeAt(this.SelectedIndex), this.SelectedIndex, oldName));
			}

			// Both commit and cancel end the edit by disposing the editor, the same way as losing
			// focus.
			inlineLeave(sender, null);
		}

		private void inlineLeave(object sender, EventArgs dc)
		{
			((TextBox)sender).Dispose(); 
		}
	}
}
