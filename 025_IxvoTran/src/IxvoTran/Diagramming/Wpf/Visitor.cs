using System;
using System.Collections;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Sorts diagram items in ascending runtime-index order.
	/// </summary>
    internal class ZOrderComparer : IComparer
    {
        /// <summary>
        /// Compares two objects and determines whether the first one is
		/// lower in runtime-index order.
        /// </summary>
        /// <param name="x">The first object to compare to.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>
        /// <para>Less than zero, if <paramref name="x"/> appears before <paramref name="y"/></para> 
        /// <para>zero, if <paramref name="x"/> equals <paramref name="y"/></para>
        /// <para>greater than zero, if <paramref name="x"/> follows after <paramref name="y"/></para> 
        /// </returns>
        public int Compare(Object x, Object y)
        {
			DiagramItem firstarg = x as DiagramItem;
			DiagramItem secondarg = y as DiagramItem;
            return firstarg.RuntimeIndex - secondarg.RuntimeIndex;
        }
    }

	/// <summary>
	/// Sorts diagram items in visual z-order.
	/// </summary>
	internal class VisualZOrderComparer : IComparer
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="VisualZOrderComparer"/> class.
        /// </summary>
        /// <param name="diagram">The diagram.</param>
        internal VisualZOrderComparer(Diagram diagram)
        {
            this.diagram = diagram;
        }

        public int Compare(Object x, Object y)
		{
			return this.Compare1(x, y);
		}

        private static bool CheckNodes(object x, object y)
        {
            if (x == y)
                return false;

            return CheckNode(x) && CheckNode(y);
        }

        private static bool CheckNode(object o)
        {
            return o is ShapeNode;
        }

        internal static string Format(object o)
        {
            DiagramItem item = o as DiagramItem;
            string text = item == null ? null : item.GetText();

            if (text == null)
            {
                AdornerVisual av = o as AdornerVisual;
                if (av != null)
                {
                    text = av.Item.GetText();
                }
            }

            return o.GetType().Name + " " + (text != null ? text : "");
        }
        
		private int Compare1( Object x, Object y ) 
        {
            // items are equal
            if (x == y)
                return 0;

            // prevent trial message from getting on top
            if (!licensed && !diagram.IsDesignMode)
            {
                object trial = ((TranslateLayer)diagram.DocumentPlane).trialText;
                if (x == trial) return 1;
                if (y == trial) return -1;
            }

            // find items
            DiagramItem firstItem = x as DiagramItem ?? Diagram.GetDiagramItem(x as DependencyObject);
            DiagramItem secondItem = y as DiagramItem ?? Diagram.GetDiagramItem(y as DependencyObject);

            // both items belong to the same diagram item
            if (firstItem == secondItem && firstItem != null)
            {
                // keep interaction layer always on top of its items
                if (x is AdornerVisual)
                    return 1;
                else
                    if (y is AdornerVisual)
                    return -1;

                // keep visual copies below everything else
                DependencyObject fromDo = x as DependencyObject;
                if (fromDo != null && (bool)fromDo.GetValue(Diagram.IsVisualCopyProperty))
                    return -1;

                // keep visual copies below everything else
                DependencyObject toDo = y as DependencyObject;
                if (toDo != null && (bool)toDo.GetValue(Diagram.IsVisualCopyProperty))
                    return 1;

                // keep real diagram items above their visual copies
                if (firstItem != x)
                    return secondItem == y ? 1 : 0;
                else
                    return -1;
            }

            // keep selection always on top of diagram items
            if (firstItem is Selection)
                return 1;
            else
            if (secondItem is Selection)
                return -1;

            if (firstItem == null && secondItem == null)
                return 0;
            else if (firstItem == null)
                return 1;
            else if (secondItem == null)
                return -1;

            return firstItem.VisualZIndex - secondItem.VisualZIndex;
        }

		// Checks if the child item is in the same tree as the first node
		private bool CheckZOrderParent(DiagramItem child, DiagramNode parent)
		{
			// Link, visit both nodes
			DiagramLink l = child as DiagramLink;
			if (l != null)
				return CheckZOrderParent(l.Origin, parent) ||
					CheckZOrderParent(l.Destination, parent) ||
					Compare1(l.Origin, parent) == 1 || // item visually after parent 
					Compare1(l.Destination, parent) == 1;
			
			return CheckZOrderParent(child as DiagramNode, parent);
		}

		// Checks if the child item is in the same tree as the first node
		private bool CheckZOrderParent(DiagramNode child, DiagramNode parent)
		{
            if ((child == parent) ||
                (child != null &&
                 child.MasterGroup != null &&
                 child.MasterGroup != parent.MasterGroup &&
                 CheckZOrderParent(child.MasterGroup.MainItem, parent)))
            {
                return true;
            }

		    return false;
		}
        
        internal bool licensed;
		Diagram diagram;
	}
}
