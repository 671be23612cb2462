/*
 * Holds an ordered list of child report items and recurses into it for each container operation:
 * saving and loading to XML, drawing, actions, layout, ownership and runs. Drawing fills the
 * background, draws each child in a rectangle built from its own location and size, then draws the
 * border over them. Run makes a new container with the same appearance, fills it with each child's
 * run result and sorts that list with ReportItemComparer. For layout the children either join a
 * ContinuousNode parent directly or are placed under a new ItemContainerNode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;

using IxvoTran.Drawing;
using Brush = IxvoTran.Drawing.Brush;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Serves as a base class for report items which can
	/// contain other child items, such as panels, tables, etc.
	/// </summary>
	[ToolboxItem(false)]	
	[Designer(@"IxvoTran.Reporting.Design.ItemContainerDesigner, IxvoTran.Reporting.Design")]
	[ToolboxItemFilter(@"IxvoTran.Reporting.Design", ToolboxItemFilterType.Prevent)]		
	public class ItemContainer : ReportItem
	{
		/// <summary>
		/// Sorts only when the list is a List&lt;ReportItem&gt;, because Items can be set to
		/// another IList, which is then left in its order. Each item's current index is recorded
		/// first so the comparer can break ties by it; List.Sort is not stable, and those indexes
		/// keep tied items in their prior order.
		/// </summary>
		internal void SortItems()
		{
			List<ReportItem> items = _items as List<ReportItem>;
			if (items == null)
				return;

			Hashtable orders = new Hashtable();
			for (int i = 0; i < items.Count; i++)
				orders[ items[ i ] ] = i;

			items.Sort(new ReportItemComparer(items, orders));
		}

		private IList<ReportItem> _items;
		private RectangleF _bounds;
		private Border _border;		
		private Brush _background;
		private bool _isPageHeader;
		private Margins _padding;

		public ItemContainer()
			: this(false)
		{
		}

		/// <summary>
		/// The page-header flag is passed on to the ItemContainerNode that CreateVisibleWrapper
		/// builds.
		/// </summary>
		internal ItemContainer(bool isPageHeader)
		{
			_isPageHeader = isPageHeader;
			_items = new List<ReportItem>();
			_bounds = RectangleF.Empty;
			_border = new Border();
			_background = null;
			_padding = new Margins();
		}

		/// <summary>
		/// Copies appearance but starts with an empty item list, which Run then fills with the
		/// children's run results.
		/// </summary>
		internal ItemContainer(ItemContainer clone)
			: base(clone)
		{
			_items = new List<ReportItem>();
			_bounds = clone._bounds;
			_border = clone._border;
			_background = clone._background;
			_padding = clone._padding;
		}

		internal override void SaveProperties(XmlElement elem, XmlSerializationContext context)
		{
			base.SaveProperties(elem, context);

			// Border and background are written only when ShouldSerializeProperty allows it, but
			// the items element is always written.
			if (Utilities2.ShouldSerializeProperty(this, @"Border"))
				context.WriteBorder(this.Border, @"border", elem);

			if (Utilities2.ShouldSerializeProperty(this, @"Background"))
				context.WriteBrush(this.Background, @"background", elem);

			context.WriteReportItems(this.Items, @"items", elem);
		}

		internal override void LoadProperties(XmlElement elem, XmlSerializationContext context)
		{
			base.LoadProperties(elem, context);	
			
			// Missing border or background elements keep the values the constructor set; Items is
			// replaced by whatever is read.
			if (Utilities2.SelectSingleElement(elem, @"border") != null)
                this.Border = context.ReadBorder(@"border", elem);

			if (Utilities2.SelectSingleElement(elem, @"background") != null)
                this.Background = context.ReadBrush(@"background", elem);

			this.Items = context.ReadReportItems(@"items", elem);	
		}

		internal override void DrawCore(IxvoTran.Drawing.IGraphics g, RectangleF bounds, DrawContext cx)
		{
			// The background goes down first and the border last, so the border is drawn over any
			// child that reaches the edge.
			Painter.FillBackground(_background, g, bounds);

			if (cx.DrawChildren)
				foreach (ReportItem item in _items)
				{					
					// A child with no size of its own uses the report's default size; its
					// rectangle comes from its own Location, not from the bounds passed in.
					Dimension itemSize = item.Size ?? cx.Report.DefaultItemSize;
					RectangleF r = new RectangleF((PointF)item.Location, (SizeF)itemSize);
					item.DrawCore(g, r, cx);
				}

			Painter.DrawBorder(_border, g, bounds);
		}

		internal override void ApplyAction(Action<ReportItem> action)
		{
			// The container gets the action before its children, giving a depth-first,
			// parent-first walk of the tree.
			base.ApplyAction(action);
			foreach (ReportItem item in _items)
				item.ApplyAction(action);
		}

		internal override ReportItem Run(Report source)
		{
			var clone = new ItemContainer(this);

			foreach (ReportItem item in _items)
				clone.Items.Add(item.Run(source));

			// Sorting after the children are added puts the run output into the order that
			// ReportItemComparer defines.
			clone.SortItems();

			return clone;
		}

		internal override LayoutNode CreateVisibleWrapper(LayoutNode parent)
		{
			// An invisible container adds nothing and returns null.
			if (!Visible)
				return null;

			else if (parent is ContinuousNode)
			{
				// Under a ContinuousNode the container adds no node of its own: each child is
				// wrapped directly under the parent, with the last child flagged, and the parent
				// is returned.
				for (int i = 0; i < _items.Count; ++i)
				{
					ReportItem item = _items[i];
					LayoutNode wrapper = new ReportItemNode2(item, parent, i == (_items.Count - 1));
					item.CreateVisibleWrapper(wrapper);
				}

				return parent;
			}

			else
			{
				LayoutNode wrapper = new ItemContainerNode(this, parent, _isPageHeader);
				PrepareLayout(wrapper);
				return wrapper;
			}
		}

		internal override void PrepareLayout(LayoutNode obj)
		{
			base.PrepareLayout(obj);
			foreach (ReportItem item in _items)
				item.CreateVisibleWrapper(obj);
		}

		internal override void ResetLayout()
		{
			// Children are reset before the container's own state.
			foreach (ReportItem item in _items)
				item.ResetLayout();

			base.ResetLayout();
		}

		internal override void SetOwners(Report report, ReportItem parent)
		{
			// Children record this container as their parent, while the container itself takes the
			// parent it was given.
			foreach (ReportItem item in _items)
				item.SetOwners(report, this);

			base.SetOwners(report, parent);
		}

		/// <summary>
		/// Gets the upper-left coordinates of the rectangle.
		/// </summary>          
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignOnly(true)]
		public override Location Location
		{
			get { return base.Location; }
			set { base.Location = value; }
		}

		/// <summary>
		/// The report items contained within this container.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public IList<ReportItem> Items
		{
			get { return _items; }
			set { _items = value; }
		}

		/// <summary>
		/// The output, in points, of the container.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RectangleF Bounds
		{
			get { return _bounds; }
		}

		/// <summary>
		/// The border of the container.
		/// </summary>
		[Browsable(true), Category(@"Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Border Border
		{
			get { return _border; }
			set { _border = value; }
		}

		/// <summary>
		/// ShouldSerialize and Reset methods named after Border are the pattern the component model
		/// uses to decide persistence and to reset the property.
		/// </summary>
		private bool ShouldSerializeBorder()
		{
			return !_border.IsEmpty;
		}

		private void ResetBorder()
		{
			_border.MakeEmpty();
		}

		/// <summary>
		/// Gets or sets the brush that will be used to fill the container's background.
		/// </summary>
		[Category(@"Appearance")]
		[Description(@"The brush that will be used to fill the container's background.")]
		[DefaultValue(null)]
		public Brush Background
		{
			get { return _background; }
			set { _background = value; }
		}

		internal Margins Padding
		{
			get { return _padding; }
			set { _padding = value; }
		}
	}
}
