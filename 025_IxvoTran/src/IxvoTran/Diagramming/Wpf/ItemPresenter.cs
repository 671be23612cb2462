using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.ComponentModel;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Represents information about the process being invoked
	/// on a visual element and its item.
	/// </summary>
	public class ItemPresenterEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ItemPresenterEventArgs"/> class.
		/// </summary>
		/// <param name="itemContainer">The container that holds the visual representation.</param>
		/// <param name="itemVisual">The visual element that represents the item.</param>
		/// <param name="item">The diagram item that does the rendering.</param>
		public ItemPresenterEventArgs(
			System.Windows.UIElement itemContainer, System.Windows.FrameworkElement itemVisual, DiagramItem item)
		{
			ItemContainer = itemContainer;
			ItemVisual = itemVisual;
			Item = item;
		}

		/// <summary>
		/// Gets or sets the container that holds the visual representation.
		/// </summary>
		public UIElement ItemContainer
		{
			get { return itemContainer; }
			private set { itemContainer = value; }
		}

		/// <summary>
		/// Gets or sets the visual element that represents the item.
		/// </summary>
		public FrameworkElement ItemVisual
		{
			get { return itemVisual; }
			private set { itemVisual = value; }
		}

		/// <summary>
		/// Gets or sets the diagram item that does the rendering.
		/// </summary>
		public DiagramItem Item
		{
			get { return item; }
			private set { item = value; }
		}

		/// <summary>
		/// Returns a shared instance of <see cref="ItemPresenterEventArgs"/>, whose values
		/// are overwritten on the next call of this method.
		/// </summary>
		/// <param name="itemContainer">The container that holds the visual representation.</param>
		/// <param name="itemVisual">The visual element that represents the item.</param>
		/// <param name="item">The diagram item that does the rendering.</param>
		internal static ItemPresenterEventArgs Acquire(
			System.Windows.UIElement itemContainer, System.Windows.FrameworkElement itemVisual, DiagramItem item)
		{
			// The instance is shared across calls, so a caller must not hold it past the next
			// Acquire; the first call allocates it and later calls only overwrite its three
			// values.
			if (args == null)
			{
				args = new ItemPresenterEventArgs(itemContainer, itemVisual, item);
			}
			else
			{
				args.ItemContainer = itemContainer;
				args.ItemVisual = itemVisual;
				args.Item = item;
			}

			return args;
		}

		/// <summary>
		/// Dropping the shared instance makes the next Acquire allocate a fresh one, leaving any
		/// previously handed-out reference unchanged.
		/// </summary>
		internal static void Release()
		{
			if (args != null)
				args = null;
		}

		private UIElement itemContainer;
		private FrameworkElement itemVisual;
		private DiagramItem item;
		private static ItemPresenterEventArgs args;
	}

	/// <summary>
	/// Represents the rendering aspect of a diagram item. An item renderer
	/// updates the visual representation of a diagram item.
	/// </summary>
	public abstract class ItemRenderer : FrameworkElement
	{
		/// <summary>
		/// Gets the diagram item for which this rendered was obtained.
		/// </summary>
		public abstract DiagramItem Item { get; }

		/// <summary>
		/// Gets the <see cref="IxvoTran.Diagramming.Wpf.RenderOptions"/>
		/// that should be used when rendering <see cref="Item"/>. The returned
		/// value depends on whether or not it was defined via a
		/// <see cref="RenderOptionsAttached.SetActiveOptions"/> method.
		/// The default behavior is to use the value obtained from <see cref="DiagramItem.Parent"/>,
		/// or a dummy reference if that diagram item has no parent.
		/// </summary>
		public RenderOptions EffectiveRenderOptions
		{
			get
			{
				// An explicitly set active options object takes precedence over the item's parent.
				RenderOptions active = RenderOptionsAttached.GetActiveOptions(this);
				if (active != null) return active;

				if (Item != null)
				{
					if (Item.Parent != null)
						return Item.Parent.RenderOptions;
				}

				// A shared static instance is returned when there is no item or the item has no
				// parent, so the result is never null.
				return renderOptionsDummy;
			}
		}

		private static readonly RenderOptions renderOptionsDummy = new RenderOptions();
		/// <summary>
		/// These layout and mouse-state properties are excluded from change tracking, so resizing
		/// or hovering does not force a redraw.
		/// </summary>
		private static List<DependencyProperty> knownProperties = new List<DependencyProperty>
		{
			ActualWidthProperty,
			ActualHeightProperty,
			LayoutTransformProperty,
			RenderTransformProperty,
			IsMouseOverProperty,
			IsMouseDirectlyOverProperty,
			IsMouseCapturedProperty,
			IsMouseCaptureWithinProperty
		};

		/// <summary>
		/// Handlers are detached from the old item before being attached to the new one, so a
		/// replaced item no longer invalidates this renderer.
		/// </summary>
		internal static void OnItemPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
		{
			var renderer = (ItemRenderer)target;

			var oldItem = (DiagramItem)args.OldValue;
			if (oldItem != null)
			{
				foreach (var property in EnumLocalDepProperties(oldItem))
				{
					property.RemoveValueChanged(oldItem, renderer.Item_ValueChanged);
				}
			}

			var newItem = (DiagramItem)args.NewValue;
			if (newItem != null)
			{
				foreach (var property in EnumLocalDepProperties(newItem))
				{
					property.AddValueChanged(newItem, renderer.Item_ValueChanged);
				}
			}
		}

		/// <summary>
		/// Detaches the handlers still attached to the current item, so a removed renderer stops
		/// receiving its change notifications.
		/// </summary>
		internal void OnRemove()
		{
			if (Item != null)
			{
				foreach (var property in EnumLocalDepProperties(Item))
				{
					property.RemoveValueChanged(Item, Item_ValueChanged);
				}
			}
		}

		private static IEnumerable<DependencyPropertyDescriptor> EnumLocalDepProperties(DependencyObject obj)
		{
			// PropertyFilterOptions.All includes properties that are not set locally, so every
			// dependency property of the item is watched.
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(obj, new Attribute[]
				{
					new PropertyFilterAttribute(PropertyFilterOptions.All)
				}))
			{
				DependencyPropertyDescriptor dpProperty =
					DependencyPropertyDescriptor.FromProperty(property);

				// Plain CLR properties have no dependency-property descriptor and are skipped.
				if (dpProperty == null)
					continue;

				if (knownProperties.Contains(dpProperty.DependencyProperty))
					continue;

				yield return dpProperty;
			}
		}

		/// <summary>
		/// Any tracked property change schedules a full re-render of this element.
		/// </summary>
		private void Item_ValueChanged(object sender, EventArgs e)
		{
			InvalidateVisual();
		}
	}
}
