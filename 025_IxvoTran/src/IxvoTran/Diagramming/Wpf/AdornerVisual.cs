using System;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Draws what goes over an item's renderer: the selection handles and manipulators of an
	/// item whose look comes from a template or hosted control; or, for item lists, the item
	/// itself scaled into the element. Written from its callers (ItemPresenter, ItemListView).
	/// </summary>
	public class AdornerVisual : FrameworkElement
	{
		/// <summary>Creates an adorner that draws its item (as item lists show it).</summary>
		public AdornerVisual()
		{
			drawItem = true;
		}

		/// <summary>
		/// Creates an adorner of an item; drawItem also draws the item, hitTestVisible lets it
		/// take the mouse.
		/// </summary>
		public AdornerVisual(DiagramItem item, bool drawItem, bool hitTestVisible)
		{
			this.item = item;
			this.drawItem = drawItem;
			IsHitTestVisible = hitTestVisible;
		}

		/// <summary>Gets or sets the item the adorner is for.</summary>
		public DiagramItem Item
		{
			get { return item; }
			set { item = value; InvalidateVisual(); }
		}

		/// <inheritdoc/>
		protected override void OnRender(DrawingContext drawingContext)
		{
			if (item == null)
				return;
			if (drawItem)
			{
				Rect bounds = item.GetBounds();
				if (bounds.Width > 0 && bounds.Height > 0 && ActualWidth > 0 && ActualHeight > 0)
				{
					double scale = Math.Min(ActualWidth / bounds.Width, ActualHeight / bounds.Height);
					drawingContext.PushTransform(new ScaleTransform(scale, scale));
					item.Draw(drawingContext, new RenderOptions());
					drawingContext.Pop();
				}
				return;
			}

			Diagram diagram = item.Parent;
			if (diagram != null && item.Selected && (diagram.ShowHandlesOnDrag || !diagram.IsModifying))
			{
				HandlesVisualStyle style = item == diagram.ActiveItem ?
					diagram.ActiveItemHandlesStyle : diagram.SelectedItemHandlesStyle;
				item.DrawHandles(drawingContext, style);
			}
			item.DrawManipulators(drawingContext, false);
		}

		private DiagramItem item;
		private readonly bool drawItem;
	}
}
