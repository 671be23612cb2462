using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// The layer of a diagram that holds the visuals an application adds with
	/// Diagram.AddElement, between the grid and the lane layer, and the view of a diagram
	/// placed by itself; it takes the size of its largest element. Written from its callers (the
	/// diagram's element methods, its visual children and its image export).
	/// </summary>
	internal class DocumentPlaneHost : FrameworkElement
	{
		/// <summary>Creates the layer.</summary>
		public DocumentPlaneHost()
		{
			elements = new VisualCollection(this);
		}

		/// <summary>Adds a visual to the layer.</summary>
		public void AddElement(Visual element)
		{
			if (element == null || elements.Contains(element))
				return;
			elements.Add(element);
			InvalidateMeasure();
		}

		/// <summary>Removes a visual from the layer.</summary>
		public void RemoveElement(Visual element)
		{
			if (element == null)
				return;
			elements.Remove(element);
			InvalidateMeasure();
		}

		/// <summary>Removes all visuals of the layer.</summary>
		public void ClearCachedElements()
		{
			elements.Clear();
			InvalidateMeasure();
		}

		/// <inheritdoc/>
		protected override int VisualChildrenCount
		{
			get { return elements.Count; }
		}

		/// <inheritdoc/>
		protected override Visual GetVisualChild(int index)
		{
			return elements[index];
		}

		/// <inheritdoc/>
		protected override Size MeasureOverride(Size availableSize)
		{
			Size size = new Size();
			foreach (Visual visual in elements)
			{
				UIElement element = visual as UIElement;
				if (element != null)
				{
					element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
					size.Width = Math.Max(size.Width, element.DesiredSize.Width);
					size.Height = Math.Max(size.Height, element.DesiredSize.Height);
				}
			}
			return size;
		}

		/// <inheritdoc/>
		protected override Size ArrangeOverride(Size finalSize)
		{
			foreach (Visual visual in elements)
			{
				UIElement element = visual as UIElement;
				if (element != null)
					element.Arrange(new Rect(element.DesiredSize));
			}
			return finalSize;
		}

		private readonly VisualCollection elements;
	}
}
