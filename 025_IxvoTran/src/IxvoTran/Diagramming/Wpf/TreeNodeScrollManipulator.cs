/*
 * Acts as a manipulator for a diagram item that claims hits only inside a TreeViewNode's vertical
 * scroll bar region, while drawing nothing and adding nothing to the repaint area.
 */
namespace IxvoTran.Diagramming.Wpf
{
	class TreeNodeScrollManipulator : Manipulator
	{
		System.Windows.Controls.Primitives.ScrollBar hScrollBar;

		public TreeNodeScrollManipulator(DiagramItem item, System.Windows.Controls.Primitives.ScrollBar hScroll)
			: base(item)
		{
			this.hScrollBar = hScroll;
		}

		/// <summary>
		/// Empty on purpose: the manipulator has no visual of its own and only takes part in hit
		/// testing.
		/// </summary>
		public override void Draw(System.Windows.Media.DrawingContext dc)
		{ }

		public override void AddToRepaintRect(ref System.Windows.Rect rect)
		{ }

		public override void OnClick(System.Windows.Point pos)
		{
			// Maps the click from diagram coordinates into the item's own coordinate space.
			System.Windows.Point loc = Item.TransformDiagramToItem(pos);

			TreeViewNode tree = Item as TreeViewNode;
			if (tree != null)
			{
				tree.GetVScrollBarRect().Contains(loc);
			}
		}

		/// <summary>
		/// Returns true only when Item is a TreeViewNode whose GetVScrollBarRect() region contains
		/// pos. Any other item type yields false.
		/// </summary>
		public override bool HitTest(System.Windows.Point pos)
		{
			TreeViewNode tree = Item as TreeViewNode;
			if (tree != null)
			{
				if (tree.GetVScrollBarRect().Contains(pos))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Returns false, so this manipulator reports that it does not support clipping.
		/// </summary>
		public override bool SupportClipping()
		{
			return false;
		}
	}
}
