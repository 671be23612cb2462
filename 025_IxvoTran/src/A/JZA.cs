using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace A
{
	/// <summary>
	/// This visual contains all diagram items to render.
	/// Diagram items are stored in insertion order.
	/// Each item knows about its calculated Z Order.
	/// When SelectionOnTop is set, selected items and the active item
	/// are placed above all other elements, together with their parent items.
	/// </summary>
    class JZA : FrameworkElement
    {

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		internal JZA(IxvoTran.Diagramming.Wpf.Diagram diagram)
		{
			// The watermark is added only when the diagram is unlicensed and not in design mode.
			// MeasureOverride removes it again once a license is present.
			diagram_ = diagram;
			vvorder_ = new OXA(diagram);
			uie_ = new CL(new KL(SetVisualZIndex));
			if (!diagram.IsLicensed)
			{
				if (!diagram.IsDesignMode)
					AA(licenseWatermark);
			}
		}

		/// <summary>
		/// Removes a Visual object from this VisualCollection.
		/// </summary>
		/// <param name="visual">The object to remove from the collection</param>
		internal void QA(Visual visual)
		{
			visuals_.Remove(visual);
			RemoveVisualChild(visual);
		}

		/// <summary>
		/// Adds a Visual object to this VisualCollection.
		/// </summary>
		/// <param name="visual">The object to add to the collection</param>
		internal void AA(Visual visual)
		{
			// Items added while the diagram is loading are neither attached nor measured here.
			// Otherwise each UIElement is measured against the diagram bounds and arranged at the
			// origin with its desired size.
			int index = visuals_.Add(visual);
			AddVisualChild(visual);
			UIElement e = visual as UIElement;
			if (e != null)
			{
				if (!diagram_.NowLoading)
				{
					if (e is IxvoTran.Diagramming.Wpf.DiagramItem)
					{
						// Only items without a parent get DT with this diagram. Items that already
						// have a parent keep it.
						if (((IxvoTran.Diagramming.Wpf.DiagramItem)e).Parent == null)
							((IxvoTran.Diagramming.Wpf.DiagramItem)e).DT(diagram_);
					}
					e.Measure(diagram_.Bounds.Size);
					e.Arrange(new Rect(e.DesiredSize));
				}
			}
		}

		/// <summary>
		/// Determines whether the specified visual collection contains a specific visual.
		/// </summary>
		/// <param name="visual">The visual object to locate</param>
		/// <returns>true if visual is a valid visual in the collection, otherwise false.</returns>
		internal bool ZA(Visual visual)
		{
			return visuals_.Contains(visual);
		}

		/// <summary>
		/// Removes all visuals from this VisualCollection.
		/// </summary>
		internal void XA()
		{
			// Each visual is detached as a child before the list is cleared, so no visual keeps
			// this element as its parent.
			foreach (Visual visual in visuals_)
				this.RemoveVisualChild(visual);
			visuals_.Clear();
		}

		private void SetGroupVisualZIndex(IxvoTran.Diagramming.Wpf.DiagramItem item)
		{
			// Each call takes the next z order, so the order of calls decides the stacking.
			// UpdateItems resets the counter to 0, so the first item numbered gets 1.
			item.ZIndexPass = ordering_;
			item.VisualZIndex = ++maxZOrder_;
		}

		private void SetVisualZIndex(IxvoTran.Diagramming.Wpf.DiagramItem item)
		{
			// In the first pass only top-level items are visited, and HS numbers the rest of their
			// group through them. Later passes number the given item directly.
			if (ordering_ == JT.U)
			{
				if (item.TopLevel)
					item.HS(new NN(SetGroupVisualZIndex));
			}
			else
				SetGroupVisualZIndex(item);

			// From the selection passes on, the item's related items are numbered as well, right
			// after the item itself.
			if (ordering_ >= JT.I)
			{
				if (diagram_.SortGroupsByZ)
				{
					// The related items are gathered into a list sorted by GXA and numbered in
					// that order. Assigning through the indexer keeps duplicates out, and clearing
					// leaves the list empty for the next call.
					CL cl = new CL(new KL(SaveItem));
					item.YS(cl);
					foreach (IxvoTran.Diagramming.Wpf.DiagramItem i in items_.Keys)
						SetGroupVisualZIndex(i);
					items_.Clear();
				}
				else
				{
					item.HT(uie_);
					item.YS(uie_);

				}
            }
        }

		private void UpdateItems()
        {
			// Every item is marked unnumbered (-1, pass O) first, so nothing keeps an index from
			// an earlier layout.
			maxZOrder_ = 0;

            // reset z indices before 
            IxvoTran.Diagramming.Wpf.DiagramItemCollection items = diagram_.Items;
			foreach (IxvoTran.Diagramming.Wpf.DiagramItem item in items)
			{
				item.VisualZIndex = -1;
				item.ZIndexPass = JT.O;
			}

            ordering_ = JT.U;
			int count = items.Count;
			for (int i = 0; i < count; ++i)
				SetVisualZIndex(items[i]);

			// The passes run in this order: parents of selected items, selected items, parents of
			// the active item, the active item. Later numbers are higher, so the active item ends
			// on top of the selection, and the selection ends on top of everything else.
			if (diagram_.SelectionOnTop)
            {
                ordering_ = JT.I;
				foreach (IxvoTran.Diagramming.Wpf.DiagramItem item in diagram_.Selection.Items)
				{
					EnsureParentItemVisible(item);
				}

                ordering_ = JT.J;
				foreach (IxvoTran.Diagramming.Wpf.DiagramItem item in diagram_.Selection.Items)
					SetVisualZIndex(item);
                
                ordering_ = JT.W;
				if (diagram_.ActiveItem != null)
					EnsureParentItemVisible(diagram_.ActiveItem);

                ordering_ = JT.V;
				if (diagram_.ActiveItem != null)
					SetVisualZIndex(diagram_.ActiveItem);
            }
        }

		/// <summary>
		/// Parents are numbered before the item, so a parent always stays below its child. The
		/// visited list stops the walk when parent links form a cycle.
		/// </summary>
		private void EnsureParentItemVisible(IxvoTran.Diagramming.Wpf.DiagramItem item, List<IxvoTran.Diagramming.Wpf.DiagramItem> visitedItems = null)
		{
			if (item == null) return;
			if (visitedItems == null)
			{
				visitedItems = new List<IxvoTran.Diagramming.Wpf.DiagramItem>();
			}
			if (visitedItems.Contains(item)) return; //Avoid possible infinite if the user have weird parent settings scenario that can lead to infinite recursion
			visitedItems.Add(item);
			EnsureParentItemVisible(GetParentItem(item), visitedItems);
			SetVisualZIndex(item);
		}

		/// <summary>
		/// Only a node that belongs to a master group has a parent here. Links and ungrouped nodes
		/// give null, which ends the walk.
		/// </summary>
		private static IxvoTran.Diagramming.Wpf.DiagramItem GetParentItem(IxvoTran.Diagramming.Wpf.DiagramItem item)
		{
			IxvoTran.Diagramming.Wpf.DiagramNode node = item as IxvoTran.Diagramming.Wpf.DiagramNode;
			if (node != null)
			{
				if (node.MasterGroup != null)
				{
					return node.MasterGroup.MainItem;
				}
			}
			return null;
		}

		
		private void SaveItem(IxvoTran.Diagramming.Wpf.DiagramItem item)
        {
			items_[item] = null;
        }
        #region Layout Process

		/// <summary>
		/// Runtime indices and z orders are recomputed, then the visuals are sorted by them. Child
		/// order is the drawing order, so this sort decides what is drawn on top.
		/// </summary>
		internal void BA()
		{
			diagram_.UpdateRuntimeIndices();
			UpdateItems();
			vvorder_.U = diagram_.IsLicensed;
			visuals_.Sort(0, visuals_.Count, vvorder_);

			try
			{
				object cc = typeof(JZA).InvokeMember(DXA.U(36796), System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, this, null);
			}
			catch
			{
                // When the invoked member throws, each child is removed and added again in sorted
                // order, so the visual tree takes on the new order.
                for (int v = 0, count = visuals_.Count; v < count; v++)
                {
                    Visual visual = (visuals_[v] as Visual);
                    RemoveVisualChild(visual);
                    AddVisualChild(visual);
                }
			}
			// Clearing SF keeps ArrangeOverride from running this again until the flag is set once
			// more.
			diagram_.SF = false;
			diagram_.NN();
		}
		#endregion

		#region Layout

		/// <summary>
		/// Measures the child elements of a IxvoTran.Diagramming.Wpf.Diagram in anticipation of arranging them during 
		/// the IxvoTran.Diagramming.Wpf.Diagram.ArrangeOverride(System.Windows.Size) pass.
		/// </summary>
		/// <param name="availableSize">The available size that this element can give to child elements. Indicates an upper limit that child elements should not exceed.</param>
		/// <returns>The size of the IxvoTran.Diagramming.Wpf.Diagram object, expressed as a 
		/// System.Windows.Size.</returns>
		protected override Size MeasureOverride(Size availableSize)
		{
            Size constraint = availableSize;
			foreach (Visual visual in visuals_)
			{
				UIElement child = visual as UIElement;
				if (child != null)
				{
					child.Measure(constraint);
				}
			}
			// The watermark is dropped only after every child has been measured, and only while it
			// is still in the list.
			if (diagram_.IsLicensed)
				if (visuals_.Contains(licenseWatermark))
					QA(licenseWatermark);

			return diagram_.Bounds.Size; 
		}

		/// <summary>
		/// Arranges the content of a IxvoTran.Diagramming.Wpf.Diagram element. 
		/// </summary>
		/// <param name="arrangeSize">The size that this element should use to arrange its child elements.</param>
		/// <returns>The actual size that is used after the element is arranged in layout.</returns>
		protected override Size ArrangeOverride(Size arrangeSize)
		{
			diagram_.TM();
			diagram_.DM();
			// The reordering happens inside arrange, and only when the diagram has flagged it.
			if (diagram_.SF)
				BA();
			diagram_.KC(diagram_.Bounds);

			foreach (Visual visual in visuals_)
			{
				UIElement e = visual as UIElement;
				if (e != null)
				{
					// The watermark is pinned to the top-left corner of the diagram bounds at its
					// desired size.
					if (!diagram_.IsLicensed && !diagram_.IsDesignMode &&e == licenseWatermark)
						e.Arrange(new Rect(diagram_.Bounds.TopLeft, licenseWatermark.DesiredSize));
					else
					{
					Size measureSize;
					var item = e as IxvoTran.Diagramming.Wpf.DiagramItem;
					var nodeAdapter = e as IxvoTran.Diagramming.Wpf.DiagramNodeAdapter;
					if (item == null) nodeAdapter = IxvoTran.Diagramming.Wpf.Diagram.GetDiagramItem(e) as IxvoTran.Diagramming.Wpf.DiagramNodeAdapter;
					// Sizing rules: a plain element uses its desired size. An item uses its own
					// Size, with 20 x 20 standing in for NaN parts. A node adapter uses either the
					// hosted element's desired size or the node size, depending on its sync mode.
					if (nodeAdapter == null)
					{
						if (item == null)
							arrangeSize = measureSize = e.DesiredSize;
						else
						{
							arrangeSize = item.Size;
							measureSize = new Size(20, 20);
						}
					}
					else 
					{
						measureSize = nodeAdapter.UIElement.DesiredSize;
						arrangeSize = nodeAdapter.SizeSyncMode == IxvoTran.Diagramming.Wpf.SizeSyncMode.Measure ? measureSize : nodeAdapter.Size;
					}


					// Each NaN dimension is filled separately. For example, an item of Size (NaN,
					// 40) is arranged at 20 x 40.
					if (double.IsNaN(arrangeSize.Width))
						arrangeSize.Width = measureSize.Width;
					if (double.IsNaN(arrangeSize.Height))
						arrangeSize.Height = measureSize.Height;

					e.Arrange(new Rect(arrangeSize));
					}
				}
			}
			return diagram_.Bounds.Size;
		}
		#endregion

		#region Collection

		protected override int VisualChildrenCount
		{
			get { return visuals_.Count; }
		}

		protected override Visual GetVisualChild(int index)
		{
			return visuals_[index] as Visual;
		}
		#endregion

		#region Prevent Hit Test

		/// <summary>
		/// These handlers are empty and never call the base implementation.
		/// </summary>
		protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
		{
		}

		protected override void OnMouseUp(System.Windows.Input.MouseButtonEventArgs e)
		{
		}

		protected override void OnPreviewMouseDown(System.Windows.Input.MouseButtonEventArgs e)
		{
		}

		protected override void OnPreviewMouseUp(System.Windows.Input.MouseButtonEventArgs e)
		{
		}
		#endregion

		internal void JA()
		{
			if (!diagram_.IsLicensed)
			{
				if (!diagram_.IsDesignMode)
					licenseWatermark.InvalidateVisual();
			}
		}

		internal IxvoTran.Diagramming.Wpf.Diagram Diagram { get { return diagram_; } }


		private int maxZOrder_ = -1;
		private JT ordering_;
		private CL uie_;
		private System.Collections.SortedList items_ = 
			new System.Collections.SortedList(new GXA());
		private IxvoTran.Diagramming.Wpf.Diagram diagram_;
		private OXA vvorder_;
		private System.Collections.ArrayList visuals_ = 
			new System.Collections.ArrayList();
        internal readonly KZA licenseWatermark = new KZA();
	}
}
