/*
 * Hosts a container node's child visuals as a FrameworkElement, keeping its own list O as the sole
 * source for visual-child indexing and count. J and K add or remove a visual in both O and the
 * visual tree, so the two stay in step. Unless child layout is suppressed, measuring passes the
 * full available size to each UIElement child and arranging hands each one to DiagramItem.HFO. The
 * final size always comes from the container's local content rectangle rather than from the
 * offered size.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;

namespace A
{
	class ContainerChildHost : FrameworkElement
	{
		private ContainerNode container;
		private bool suppressChildLayout;

		/// <summary>
		/// GetVisualChild indexes this list directly, so any change to it must be matched by
		/// AddVisualChild or RemoveVisualChild, as J and K do.
		/// </summary>
		internal List<Visual> O = new List<Visual>();

		internal ContainerChildHost(ContainerNode container, bool suppressChildLayout)
		{
			this.container = container;
			this.suppressChildLayout = suppressChildLayout;
		}

		public void J(Visual visual)
		{
			O.Add(visual);
			AddVisualChild(visual);
		}

		public void K(Visual visual)
		{
			O.Remove(visual);
			RemoveVisualChild(visual);
		}

		protected override Visual GetVisualChild(int index)
		{
			return O[index];
		}

		protected override int VisualChildrenCount
		{
			get
			{
				return O.Count;
			}
		}

		/// <summary>
		/// Calls a non-public instance method by name through reflection; if the call throws for
		/// any reason, it falls back to rebuilding the visual children in list order.
		/// </summary>
		internal void P()
		{
			try
			{
				typeof(ContainerChildHost).InvokeMember(YXO.I(27428),
					System.Reflection.BindingFlags.InvokeMethod |
					System.Reflection.BindingFlags.NonPublic |
					System.Reflection.BindingFlags.Instance,
					null, this, null);
			}
			catch
			{
				// Fallback: detach and reattach each visual, in O's order, so the visual tree is
				// refreshed without changing the list.
				for (int i = 0, ln = O.Count; i < ln; i++)
				{
					Visual visual = O[i];
					this.RemoveVisualChild(visual);
					this.AddVisualChild(visual);
				}
			}
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			if (!suppressChildLayout)
				foreach (Visual visual in O)
				{
					UIElement element = visual as UIElement;
					if (element != null)
						element.Measure(availableSize);
				}

			// The host reports the base desired size, whatever the children measured.
			return base.MeasureOverride(availableSize);
		}

		protected override Size ArrangeOverride(Size arrangeSize)
		{
			if (!suppressChildLayout)
				foreach (Visual visual in O)
				{
					UIElement element = visual as UIElement;
					if (element != null)
						DiagramItem.HFO(element);
				}

			// arrangeSize is ignored; the host takes exactly the size of the container's local
			// content rectangle.
			return container.ContentRectLocal.Size;
		}
	}
}
