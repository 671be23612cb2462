/*
 * Orders the diagram's visuals for drawing. Each visual is mapped to its owning DiagramItem, which
 * is either the visual itself or the item found through Diagram.GetDiagramItem. Visuals of
 * different items follow VisualZIndex, with Selection and owner-less visuals placed last. Visuals
 * of the same item run in this order: visual copies, the item itself, its other visuals, then
 * adorners. Unless K is set or the diagram is in design mode, the document plane's P visual sorts
 * after everything.
 */
using System.Collections;
using System.Windows;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal class BQQ : IComparer
    {
        /// <summary>
        /// Read for IsDesignMode and DocumentPlane; the cast to ZQQ at the P check requires
        /// DocumentPlane to be a ZQQ.
        /// </summary>
        private IxvoTran.Diagramming.Wpf.Diagram diagram;

        /// <summary>
        /// When true, the special ordering of P is skipped; ZQQ.JQ copies diagram.IsLicensed into
        /// it before each sort.
        /// </summary>
        internal bool K;

        internal BQQ(Diagram diagram)
        {
            this.diagram = diagram;
        }

        public int Compare(object x, object y)
        {
            return CompareObjects(x, y);
        }

		/// <summary>
		/// The item text comes from INQ on a DiagramItem, or else from the Item of an
		/// AdornerVisual; it may stay null and is then appended as nothing after the type name and
		/// separator.
		/// </summary>
		internal static string GetObjectString(object obj)
		{
			DiagramItem diagramItem = obj as DiagramItem;
			string text = (diagramItem == null) ? null : diagramItem.INQ();
			if (text == null)
			{
				AdornerVisual adornerVisual = obj as AdornerVisual;
				if (adornerVisual != null)
				{
					text = adornerVisual.Item.INQ();
				}
			}
			return obj.GetType().Name + EZQ.K(28443) + text;
		}

		private int CompareObjects(object x, object y)
		{
			// Identical references return 0 here, so every later branch only compares distinct
			// objects.
			if (x == y)
			{
				return 0;
			}
			// Returning 1 for x puts P later in the child list, and later WPF visual children
			// render above earlier ones.
			if (!this.K && !diagram.IsDesignMode)
			{
				object visual = ((ZQQ)diagram.DocumentPlane).P;
				if (x == visual)
				{
					return 1;
				}
				if (y == visual)
				{
					return -1;
				}
			}
			DiagramItem itemX = x as DiagramItem;
			if (!(x is DiagramItem))
			{
				itemX = Diagram.GetDiagramItem(x as DependencyObject);
			}
			DiagramItem itemY = y as DiagramItem;
			if (!(y is DiagramItem))
			{
				itemY = Diagram.GetDiagramItem(y as DependencyObject);
			}
			if (itemX == itemY)
			{
				if (x is AdornerVisual)
				{
					return 1;
				}
				if (y is AdornerVisual)
				{
					return -1;
				}
				DependencyObject dependencyObject = x as DependencyObject;
				if (dependencyObject != null && (bool)dependencyObject.GetValue(Diagram.IsVisualCopyProperty))
				{
					return -1;
				}
				DependencyObject dependencyObject2 = y as DependencyObject;
				if (dependencyObject2 != null && (bool)dependencyObject2.GetValue(Diagram.IsVisualCopyProperty))
				{
					return 1;
				}
				if (itemX == null)
				{
					return 0;
				}
				if (itemX != x)
				{
					return itemY == y ? 1 : 0;
				}
				return -1;
			}
			else
			{
				// A Selection's visuals go after all other items, and visuals with no owning item
				// go after those with one.
				if (itemX is Selection)
				{
					return 1;
				}
				if (itemY is Selection)
				{
					return -1;
				}
				if (itemX == null && itemY == null)
				{
					return 0;
				}
				if (itemX == null)
				{
					return 1;
				}
				if (itemY == null)
				{
					return -1;
				}
				// Z-indices of 3 and 7 give -4, so the item with the lower index comes first and
				// is drawn underneath.
				return itemX.VisualZIndex - itemY.VisualZIndex;
			}
		}
	}
}
