using System;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Provides a default implementation for scrollbar manipulator.
	/// </summary>
	internal class ContainerScrollManipulator : Manipulator
	{
		ScrollBar scrollbar;
		bool vertical;

		/// <summary>
		/// Constructs a new instance of ContainerScrollManipulator.
		/// </summary>
		public ContainerScrollManipulator(DiagramItem item, ScrollBar scrollbar, bool vertical)
			: base(item)
		{
			this.scrollbar = scrollbar;
			this.vertical = vertical;
		}

		/// <summary>
		/// Draws the manipulator to the specified graphics context.
		/// </summary>
		public override void Draw(System.Windows.Media.DrawingContext graphics)
		{
			// Nothing is drawn; the scrollbar draws itself and this manipulator only captures
			// hits.
			return;
		}

		/// <summary>
		/// Called by diagram when manipulator is selected and a mouse over event occurs.
		/// </summary>
		public override void AddToRepaintRect(ref Rect rect)
		{
			return;
		}

		public override void OnClick(Point point)
		{
			return;
		}

		/// <summary>
		/// Determines whether manipulator is hit by a point.
		/// </summary>
		public override bool HitTest(Point point)
		{
			ContainerNode node = Item as ContainerNode;
			// Folded containers have no visible scrollbars, so they never report a hit.
			if (node != null && !node.Folded && node.VScrollBar != null)
			{
				if (vertical && node.VScrollBar.Visibility == Visibility.Visible)
				{
					if (node.GetVScrollBarRect().Contains(point))
						return true;
				}

				// HScrollBar is not null-checked; only VScrollBar's presence is tested above.
				if (!vertical && node.HScrollBar.Visibility == Visibility.Visible)
				{
					if (node.GetHScrollBarRect().Contains(point))
						return true;
				}
			}
			return false;
		}

		public override bool SupportClipping()
		{
			return false;
		}
	}
}
