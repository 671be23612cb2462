/*
 * Records which planner visuals were found at a point: an item presenter and framework elements
 * stored as cell, resize, header and Item4 (the last backed by connectElement). GetCell maps any
 * element back to its Cell through the element's Tag. A Tag that is not a Cell yields null, and a
 * null element throws.
 */
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling
{
	internal delegate void ResourceEventHandler(object sender, ResourceEventArgs e);
}

namespace IxvoTran.Scheduling.Silverlight
{
		internal class PlannerHitTestResult
		{
			#region Fields

            ItemPresenter itemElement;
			FrameworkElement cellElement;
			FrameworkElement resizeElement;
			FrameworkElement headerElement;
			FrameworkElement connectElement;
            #endregion

			#region Properties

			internal ItemPresenter ItemElement
			{
				get { return itemElement; }
				set { itemElement = value; }
			}

			internal FrameworkElement CellElement
			{
				get { return cellElement; }
				set { cellElement = value; }
			}

			internal FrameworkElement ResizeElement
			{
				get { return resizeElement; }
				set { resizeElement = value; }
			}

			internal FrameworkElement HeaderElement
			{
				get { return headerElement; }
				set { headerElement = value; }
			}

            internal FrameworkElement Item4
			{
                get { return connectElement; }
                set { connectElement = value; }
			}

			internal Cell GetCell(FrameworkElement element)
			{
                return element.Tag as Cell;
			}

			#endregion
		}
}
