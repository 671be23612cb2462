/*
 * Hosts a node's child visuals in its own list and reports them to WPF through VisualChildrenCount
 * and GetVisualChild, so the list order is the drawing order. AddElement and RemoveElement keep
 * the list and the visual tree in step. When externalLayout is false, it measures its UIElements
 * and arranges each one through DiagramItem.ArrangeItem; otherwise their layout is left to other
 * code.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;

using System.Reflection;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Container for visual elements contained within a diagram node.
	/// </summary>
	internal class ContentVisual : FrameworkElement
	{
		private ContainerNode container;
		private bool externalLayout;
		/// <summary>
		/// A visual's index in this list is its z index as WPF sees it. Reordering the list alone
		/// does not refresh rendering, which is what UpdateVisualZOrder is for.
		/// </summary>
		internal List<Visual> visualElements = new List<Visual>();

		internal ContentVisual(ContainerNode container, bool externalLayout)
		{
			this.container = container;
			this.externalLayout = externalLayout;
		}

		public void AddElement(Visual element)
		{
			visualElements.Add(element);
			AddVisualChild(element);
		}

		public void RemoveElement(Visual element)
		{
			visualElements.Remove(element);
			RemoveVisualChild(element);
		}

		protected override Visual GetVisualChild(int index)
		{
			return visualElements[index];
		}

		protected override int VisualChildrenCount
		{
			get
			{
				return visualElements.Count;
			}
		}

		// invoke InvalidateZOrder where available,
		// otherwise re-add the visual children in list order
		internal void UpdateVisualZOrder()
		{
			try
			{
				// Calls a non-public instance method named InvalidateZOrder by reflection. If that
				// call throws, for example because no such method exists, the catch removes and
				// re-adds every child in list order so the visual tree follows the list order.
				typeof(ContentVisual).InvokeMember(
					"InvalidateZOrder",
					BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Instance,
					null, this, null);

			}
			catch
			{
				for (int i = 0, count = visualElements.Count; i < count; i++)
				{
					Visual element = visualElements[i];
					RemoveVisualChild(element);
					AddVisualChild(element);
				}
			}
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			// should measure visuals?
			if (!externalLayout)
			{
                foreach (Visual element in visualElements)
				{
					UIElement visualElement = element as UIElement;
					if (visualElement != null)
						visualElement.Measure(availableSize);
				}
			}
			return base.MeasureOverride(availableSize);
		}

		protected override Size ArrangeOverride(Size arrangeSize)
		{
			// should arrange visuals?
			if (!externalLayout)
			{
                foreach (Visual element in visualElements)
				{
					UIElement visualElement = element as UIElement;
					if (visualElement != null)
						DiagramItem.ArrangeItem(visualElement);
				}
			}
			// Always reports the container's local content rectangle size, whatever arrangeSize
			// was passed in.
			return container.ContentRectLocal.Size;
		}
	}
}
