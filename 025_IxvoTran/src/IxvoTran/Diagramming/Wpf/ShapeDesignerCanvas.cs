using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	// Stands in no part; written from its callers: the element commands (ElementCommand.cs,
	// ChangeCommand), InteractiveElement (GetZoomFactor) and ShapeDesignerAdorner (DrawAdornments).
	/// <summary>
	/// The surface of the shape designer. The elements of its ShapeBuilder (anchors, outline,
	/// decorations, filled decorations and their outlines) are its visual children, in the order
	/// ShapeBuilder.GetVisual gives them; the handles of the selected element are drawn on its
	/// adorner. The element commands edit the shape through the methods below, which keep the
	/// builder's lists and the visual children in step.
	/// </summary>
	public class ShapeDesignerCanvas : FrameworkElement
	{
		private readonly ShapeBuilder shapeBuilder = new ShapeBuilder();
		private readonly ShapeDesignerAdorner adorner;

		public ShapeDesignerCanvas()
		{
			adorner = new ShapeDesignerAdorner(this);
			Loaded += delegate
			{
				AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
				if (layer != null && VisualTreeHelper.GetParent(adorner) == null)
					layer.Add(adorner);
			};
		}

		internal ShapeBuilder ShapeBuilder
		{
			get { return shapeBuilder; }
		}

		internal ShapeDesignerAdorner Adorner
		{
			get { return adorner; }
		}

		internal InteractiveElement SelectedElement { get; set; }

		/// <summary>
		/// The size of one pixel in the shape's coordinates: 1 over the scale of the canvas's layout
		/// transform (1 when it has none). The elements' default strokes, handle borders and
		/// highlights are as wide, so they keep their width on screen at any zoom.
		/// </summary>
		internal double GetZoomFactor()
		{
			return 1 / LayoutTransform.Value.M11;
		}

		/// <summary>
		/// Draws the handles of the selected element.
		/// </summary>
		internal void DrawAdornments(DrawingContext drawingContext)
		{
			if (SelectedElement != null)
				SelectedElement.DrawControlPoints(drawingContext, Brushes.White);
		}

		internal void ReplaceOutline(int index, ElementBuilder element, List<ElementBuilder> target)
		{
			RemoveVisualChild(target[index]);
			target[index] = element;
			Attach(element);
		}

		internal void InsertOutline(int index, ElementBuilder element, List<ElementBuilder> target)
		{
			target.Insert(index, element);
			Attach(element);
		}

		internal void RemoveOutline(int index, List<ElementBuilder> target)
		{
			RemoveVisualChild(target[index]);
			target.RemoveAt(index);
			InvalidateMeasure();
		}

		/// <summary>
		/// Removes the shape's outline and hands back its elements.
		/// </summary>
		internal ElementBuilder[] ClearOutline()
		{
			if (shapeBuilder.Outline == null)
				return new ElementBuilder[0];
			return Clear(shapeBuilder.Outline);
		}

		/// <summary>
		/// Removes the outline of a filled decoration and hands back its elements.
		/// </summary>
		internal ElementBuilder[] ClearOutline(FilledDecorationBuilder filledDecoration)
		{
			ElementBuilder[] old = Clear(filledDecoration.Outline);
			filledDecoration.InvalidateVisual();
			return old;
		}

		private ElementBuilder[] Clear(List<ElementBuilder> outline)
		{
			ElementBuilder[] old = outline.ToArray();
			outline.Clear();
			foreach (ElementBuilder element in old)
				RemoveVisualChild(element);
			InvalidateMeasure();
			return old;
		}

		internal void AppendOutline(ElementBuilder element)
		{
			shapeBuilder.AddToOutline(element);
			Attach(element);
		}

		internal void AppendOutline(ElementBuilder element, FilledDecorationBuilder filledDecoration)
		{
			filledDecoration.Outline.Add(element);
			Attach(element);
			filledDecoration.InvalidateVisual();
		}

		internal void AddFilledDecoration(FilledDecorationBuilder filledDecoration)
		{
			shapeBuilder.AddFilledDecoration(filledDecoration);
			Attach(filledDecoration);
			foreach (ElementBuilder element in filledDecoration.Outline)
				Attach(element);
		}

		internal void AddDecoration(ElementBuilder element)
		{
			shapeBuilder.AddDecoration(element);
			Attach(element);
		}

		/// <summary>
		/// Adds a decoration centred on the drop point.
		/// </summary>
		internal void AddDecoration(ElementBuilder element, Point dropLocation)
		{
			element.Offset(dropLocation - element.GetCenter());
			AddDecoration(element);
		}

		internal void AddAnchor(AnchorPointBuilder anchor)
		{
			shapeBuilder.AddAnchor(anchor);
			Attach(anchor);
		}

		internal void AddAnchor(AnchorPointBuilder anchor, Point dropLocation)
		{
			anchor.Center = dropLocation;
			AddAnchor(anchor);
		}

		/// <summary>
		/// Removes an element from the shape (ShapeBuilder.RemoveElement) and, when it was found,
		/// from the visual children; a filled decoration goes with its outline.
		/// </summary>
		internal RemoveElementResult RemoveElement(InteractiveElement element)
		{
			RemoveElementResult result = shapeBuilder.RemoveElement(element);
			if (result != null)
			{
				RemoveVisualChild(element);
				FilledDecorationBuilder filledDecoration = element as FilledDecorationBuilder;
				if (filledDecoration != null)
				{
					foreach (ElementBuilder outlineElement in filledDecoration.Outline)
						RemoveVisualChild(outlineElement);
				}
				InvalidateMeasure();
			}
			return result;
		}

		internal void InvalidateFilledDecorations()
		{
			if (shapeBuilder.FilledDecorations == null)
				return;
			foreach (FilledDecorationBuilder filledDecoration in shapeBuilder.FilledDecorations)
				filledDecoration.InvalidateVisual();
		}

		private void Attach(InteractiveElement element)
		{
			AddVisualChild(element);
			InvalidateMeasure();
		}

		protected override int VisualChildrenCount
		{
			get { return shapeBuilder.CountPrimitives(); }
		}

		protected override Visual GetVisualChild(int index)
		{
			return shapeBuilder.GetVisual(index);
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			for (int i = 0; i < VisualChildrenCount; i++)
				((UIElement)GetVisualChild(i)).Measure(availableSize);
			return new Size();
		}

		/// <summary>
		/// Every element draws in the canvas's coordinates, so each is arranged over the whole canvas.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			for (int i = 0; i < VisualChildrenCount; i++)
				((UIElement)GetVisualChild(i)).Arrange(new Rect(finalSize));
			return finalSize;
		}
	}
}
