using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Collections;
using System.Windows.Media;
using System.Reflection;
using IxvoTran.Diagramming.Wpf.Visitors;

namespace IxvoTran.Diagramming.Wpf
{
	// a special container for DiagramItems, without startup animation, etc.
	// a TranslateTransform is applied to the container.
	internal class TranslateLayer : FrameworkElement
	{
		internal TranslateLayer(Diagram diagram)
		{
			this.diagram = diagram;
			visualZOrderComparer = new VisualZOrderComparer(diagram);
			assignVisualZIndexMCV = new MethodCallVisitor(new VisitOperation(AssignVisualZIndex));

			if (!diagram.IsLicensed && !diagram.IsDesignMode)
				AddVisual(trialText);
		}

		internal void RemoveVisual(Visual v)
		{
			visualChildren.Remove(v);
			RemoveVisualChild(v);
		}

		internal void AddVisual(Visual v)
		{
			visualChildren.Add(v);
			AddVisualChild(v);

			// the item should appear on the diagram right away (not in the next MeasureOverride/ArrangeOverride).
			UIElement ui = v as UIElement;
			// While loading, items are not parented or laid out one by one; the next layout pass
			// handles them.
			if (ui != null && (diagram.NowLoading==false))
			{
				DiagramItem item = ui as DiagramItem;
				if ((item != null) && 
					(item.Parent == null))
					item.SetParent(diagram);
				ui.Measure(diagram.Bounds.Size);
				// Arranged at its desired size at the origin so a new item shows before the next
				// layout pass.
				ui.Arrange(new Rect(ui.DesiredSize));
			}
		}

		internal bool Contains(Visual v)
		{
			return visualChildren.Contains(v);
		}

		/// <summary>
		/// Removes every child from the visual tree before clearing the list, so none stays
		/// attached.
		/// </summary>
		internal void Clear()
		{
			foreach (Visual vis in visualChildren)
				RemoveVisualChild(vis);

			visualChildren.Clear();
		}

		/// <summary>
		/// Each call hands out the next higher number, so items handled later draw above earlier
		/// ones.
		/// </summary>
		private void AssignVisualZIndexNoRecursion(DiagramItem i)
		{
			i.ZIndexPass = currentPass;
			i.VisualZIndex = ++nextVisualZIndex;
		}

		private void AssignVisualZIndex(DiagramItem i)
		{
			// In the first pass top-level items number their whole z-order chain, so children
			// follow their parent.
			if (currentPass == ZIndexPass.Collection)
			{
				// recursively call AssignVisualZIndex for each item.
				if (i.TopLevel)
				{
					i.VisitZOrder(new VisitItem(AssignVisualZIndexNoRecursion));
				}
			}
			else
			{
				AssignVisualZIndexNoRecursion(i);
			}

			// assign z-indexes to containees
			if (currentPass >= ZIndexPass.Selection)
			{
				// Sorting containees by their Z order puts groups in Z order instead of visit
				// order.
				if (diagram.SortGroupsByZ)
				{
					MethodCallVisitor mcv = new MethodCallVisitor(new VisitOperation(AddToSortedList));
					i.VisitHierarchy(mcv);
					foreach (DiagramItem item in sortedByZ.Keys)
						AssignVisualZIndexNoRecursion(item);
					sortedByZ.Clear();
				}
				else
				{
					i.VisitHierarchy(assignVisualZIndexMCV);
				}
			}
		}

		/// <summary>
		/// Items are reset to -1 first; later passes renumber selected and active items so they end
		/// up above all others.
		/// </summary>
		private void AssignVisualZIndexes()
		{
			nextVisualZIndex = 0;

			DiagramItemCollection items = diagram.Items;
			foreach (DiagramItem item in items)
			{
				item.VisualZIndex=-1;
				item.ZIndexPass=ZIndexPass.Init;
			}

			// assign smallest zindex to all items.
			currentPass = ZIndexPass.Collection;
			// A count is used instead of foreach so the collection is read by index.
			for (int i=0, coll = items.Count; i<coll; i++)
				AssignVisualZIndex(items[i]);

			// This section moves selected items and their ancestors to the top of the Z-Order
			if (diagram.SelectionOnTop)
			{
				currentPass = ZIndexPass.PopSelectedAncestors;
				foreach (DiagramItem item in diagram.Selection.Items)
					PopSelectedAncestors(item, null);
				currentPass = ZIndexPass.Selection;
				foreach (DiagramItem item in diagram.Selection.Items)
					AssignVisualZIndex(item);
				currentPass = ZIndexPass.PopActiveAncestors;
				if (diagram.ActiveItem != null)
					PopSelectedAncestors(diagram.ActiveItem, null);

				currentPass = ZIndexPass.Active;
				if (diagram.ActiveItem != null)
					AssignVisualZIndex(diagram.ActiveItem);
			}
		}

		/// <summary>
		/// Numbers the ancestors first and the item last, so the item ends up above its master; the
		/// processed list stops cycles in the master chain.
		/// </summary>
		void PopSelectedAncestors(DiagramItem i, System.Collections.Generic.List<DiagramItem> processedItems)
		{
			if (i == null)
				return;

			if (processedItems == null)
				processedItems = new System.Collections.Generic.List<DiagramItem>();

			if (processedItems.Contains(i))
				return;

			processedItems.Add(i);

			PopSelectedAncestors(GetParentItem(i), processedItems);
			AssignVisualZIndex(i);
		}

		private static DiagramItem GetParentItem(DiagramItem item)
		{
			DiagramNode node = item as DiagramNode;
			if (node != null)
			{
				return node.MasterItem;
			}
			return null;
		}

		void AddToSortedList(DiagramItem item)
		{
			sortedByZ[item] = null;
		}

		/// <summary>
		/// Updates diagram items z-order.
		/// </summary>
		internal void UpdateVisualZOrder()
		{
			// Runtime indices are refreshed first because the z-index assignment depends on them.
			diagram.UpdateRuntimeIndices();

			AssignVisualZIndexes();
			visualZOrderComparer.licensed = diagram.IsLicensed;

			// The comparer reads the visual z-indexes just set; sorting before assigning them
			// would use stale numbers.
			visualChildren.Sort(0, visualChildren.Count, visualZOrderComparer);

			// let the base class sort the items.
			// Unfortunately, it does not have a public method that does this. 
			try
			{
				// Calls a non-public framework method by reflection so WPF rebuilds its child
				// order from the sorted list.
				typeof(TranslateLayer).InvokeMember("InvalidateZOrder", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, this, null);
			}
			catch
			{
				// if this fails, then try to do at least something good.
				// remove and add back again our visual children.
				for (int i=0, coll = visualChildren.Count; i<coll; i++)
				{
					Visual vis = visualChildren[i] as Visual;
					RemoveVisualChild(vis);
					AddVisualChild(vis);
				}
			}
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			Size desiredSize = Size.Empty;

			// With no visual parent the layer skips child layout and just reports the diagram
			// size.
			if (VisualTreeHelper.GetParent(diagram) == null)
			{
				// The control is not in the same visual tree
				// but it may be positioned in a canvas or another
				// container. This is still a valid scenario.
				desiredSize = diagram.Bounds.Size;
			}
			else
			{
				// Adorners are added during measure; this works only because the returned size
				// does not depend on the child visuals.
				diagram.standaloneControl = true;

				// Ensure that ControlAdorners are added as soon as
				// the diagram is added to the visual tree. 
				// Note: We can do the operation in MeasureOverride
				// only because we are returning the size required
				// for the diagram visuals to display. Adding/removing
				// child visuals will not invalidate the layout.
				DiagramItemCollection items = diagram.Items;
				for (int i = 0, coll = items.Count; i < coll; i++)
					items[i].EnsureAdorner();

				Size availSize = availableSize;

				// standard measure.
				foreach (Visual vis in visualChildren)
				{
					UIElement ui = vis as UIElement;
					if (ui != null)
						ui.Measure(availSize);
				}

				// The trial text is removed once the diagram is licensed at measure time.
				if (diagram.IsLicensed && visualChildren.Contains(trialText))
					RemoveVisual(trialText);

				desiredSize = diagram.Bounds.Size;
			}

			return desiredSize;
		}

		protected override Size ArrangeOverride(Size arrangeSize)
		{
			Size finalSize = Size.Empty;

			if (VisualTreeHelper.GetParent(diagram) == null)
			{
				// The control is not in the same visual tree
				// but it may be positioned in a canvas or another
				// container. This is still a valid scenario.
				finalSize = diagram.Bounds.Size;
			}
			else
			{
				diagram.PreArrange();

				foreach (Visual vis in visualChildren)
				{
					UIElement ui = vis as UIElement;
					if (ui != null)
					{
						// The trial text sits at the diagram's top-left corner at its own size;
						// every other child arranges itself.
						if (!diagram.IsLicensed && !diagram.IsDesignMode && ui == trialText)
							ui.Arrange(new Rect(diagram.Bounds.TopLeft, trialText.DesiredSize));
						else
							DiagramItem.ArrangeItem(ui);

					}
				}

				finalSize = diagram.Bounds.Size;
			}

			return finalSize;
		}

		protected override Visual GetVisualChild(int index)
		{
			return visualChildren[index] as Visual;
		}

		protected override int VisualChildrenCount
		{
			get { return visualChildren.Count; }
		}

		/// <summary>
		/// Empty mouse handlers keep the layer from acting on mouse buttons itself.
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

		/// <summary>
		/// Shared state of the z-index passes; nextVisualZIndex is reset on each update.
		/// </summary>
		ZIndexPass currentPass = ZIndexPass.Collection;
		int nextVisualZIndex = -1;
		SortedList sortedByZ = new SortedList(new ZOrderComparer());
		MethodCallVisitor assignVisualZIndexMCV;

		VisualZOrderComparer visualZOrderComparer;
		Diagram diagram;
		ArrayList visualChildren = new ArrayList();

		readonly internal TrialText trialText = new TrialText();

		internal void OnUnitChanged()
		{
			if (!diagram.IsLicensed && !diagram.IsDesignMode)
				trialText.InvalidateVisual();
		}

		internal Diagram Diagram
		{
			get { return diagram;}
		}
	}
}
