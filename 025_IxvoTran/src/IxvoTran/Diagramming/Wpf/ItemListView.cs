using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Implements an item list view, for example for a palette or a stencil.
	/// </summary>
	public class ItemListView : ListView
	{
		static ItemListView()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemListView), new FrameworkPropertyMetadata(typeof(ItemListView)));
		}

		/// <summary>
		/// Identifies the <see cref="NewInstanceSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty NewInstanceSizeProperty =
			DependencyProperty.Register(
#if Code
				nameof(NewInstanceSize),
#else
				"NewInstanceSize",
#endif
				typeof(Size),
				typeof(ItemListView),
				new FrameworkPropertyMetadata(Size.Empty)
			);

		/// <summary>
		/// Identifies the <see cref="IconSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IconSizeProperty =
			DependencyProperty.Register(
#if Code
				nameof(IconSize),
#else
				"IconSize",
#endif
				typeof(Size),
				typeof(ItemListView),
				new FrameworkPropertyMetadata(Size.Empty, OnIconSizeChnaged)
			);

		/// <summary>
		/// Identifies the <see cref="HasIconSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasIconSizeProperty =
			DependencyProperty.Register(
#if Code
				nameof(HasIconSize), 
#else
				"HasIconSize",
#endif
				typeof(bool),
				typeof(ItemListView),
				new FrameworkPropertyMetadata(false)
			);

		/// <summary>
		/// Identifies the <see cref="AutoConnectLinks"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AutoConnectLinksProperty =
			DependencyProperty.Register(
#if Code
				nameof(AutoConnectLinks),
#else
				"AutoConnectLinks",
#endif
				typeof(bool),
				typeof(ItemListView),
				new FrameworkPropertyMetadata(true));

		/// <summary>
		/// Identifies the <see cref="AutoConnectDistance"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AutoConnectDistanceProperty =
			DependencyProperty.Register(
#if Code
				nameof(AutoConnectDistance),
#else
				"AutoConnectDistance",
#endif
				typeof(double),
				typeof(ItemListView),
				new FrameworkPropertyMetadata(50.0));

		public static readonly DependencyProperty LabelProperty =
			DependencyProperty.RegisterAttached(
#if Code
				"Label",
#else
				"Label",
#endif
				typeof(string),
				typeof(ItemListView),
				new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Initializes an instance of the type.
		/// </summary>
		public ItemListView()
		{
		}

		/// <inheritdoc/>
		protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseDown(e);

			dragStartPosition = e.GetPosition(null);
			dragAfterDownItem = GetItemAt(e.GetPosition(this));
		}

		/// <inheritdoc/>
		protected override void OnPreviewMouseMove(MouseEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				if (dragAfterDownItem != null)
				{
					Point pos = e.GetPosition(null);

					if (SystemParameters.MinimumHorizontalDragDistance <
						Math.Abs(pos.X - dragStartPosition.X) ||
						SystemParameters.MinimumVerticalDragDistance <
						Math.Abs(pos.Y - dragStartPosition.Y))
					{
						DraggedItem item = null;

						if (dragAfterDownItem is DiagramItem diaItem)
						{
							item = new()
							{
								Item = diaItem,
								Size = NewInstanceSize.IsEmpty ? diaItem.RenderSize : NewInstanceSize,
								AutoConnectLinks = AutoConnectLinks,
								AutoConnectDistance = AutoConnectDistance
							};
						}
						else
						{
							DiagramNode node = ControlNode.Create(dragAfterDownItem);
							item = new()
							{
								Item = node,

								// use node size instead of control size
								Size = NewInstanceSize.IsEmpty ? node.RenderSize : NewInstanceSize,
								AutoConnectLinks = AutoConnectLinks,
								AutoConnectDistance = AutoConnectDistance
							};
						}

						if (item != null)
						{
							DragDrop.DoDragDrop(this, item, DragDropEffects.Copy);
							dragAfterDownItem = null;
						}
					}
				}
			}

			base.OnPreviewMouseMove(e);
		}

		UIElement GetItemAt(Point p)
		{
			int n = Items.Count;
			for (int i = 0; i < n; i++)
			{
				ListBoxItem item = (ListBoxItem)ItemContainerGenerator.ContainerFromIndex(i);
				if (item != null)
				{
					Point pos = TransformToDescendant(item).Transform(p);
					if (VisualTreeHelper.HitTest(item, pos) != null)
					{
						return (UIElement)item.Content;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Gets or sets the default size of a new instance, placed via
		/// drag and drop into a diagram.
		/// </summary>
		public Size NewInstanceSize
		{
			get { return (Size)GetValue(NewInstanceSizeProperty); }
			set { SetValue(NewInstanceSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the icon render size.
		/// </summary>
		public Size IconSize
		{
			get { return (Size)GetValue(IconSizeProperty); }
			set { SetValue(IconSizeProperty, value); }
		}

		private static void OnIconSizeChnaged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ItemListView itemList)
			{
				itemList.HasIconSize = !itemList.IconSize.IsEmpty;
			}
		}

		/// <summary>
		/// Gets or sets whether an icon size is specified via <see cref="IconSize"/>.
		/// </summary>
		public bool HasIconSize
		{
			get { return (bool)GetValue(HasIconSizeProperty); }
			set { SetValue(HasIconSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the new instances, added to the
		/// target diagram, are automatically connected to links under them. This is
		/// meaningful only when dragged instances are nodes.
		/// </summary>
		public bool AutoConnectLinks
		{
			get { return (bool)GetValue(AutoConnectLinksProperty); }
			set { SetValue(AutoConnectLinksProperty, value); }
		}

		/// <summary>
		/// Gets or sets the maximum distance to links under which new instances of this
		/// item, added to the target diagram, are automatically connected. This is meaningful
		/// only when the type of the passed instance is a subtype of
		/// <see cref="IxvoTran.Diagramming.Wpf.DiagramNode"/>.
		/// </summary>
		public double AutoConnectDistance
		{
			get { return (double)GetValue(AutoConnectDistanceProperty); }
			set { SetValue(AutoConnectDistanceProperty, value); }
		}

		public static void SetLabel(UIElement diagramItem, string value)
		{
			diagramItem.SetValue(ItemListView.LabelProperty, value);
		}

		public static string GetLabel(UIElement diagramItem)
		{
			return (string)diagramItem.GetValue(ItemListView.LabelProperty);
		}

		private Point dragStartPosition;
		private UIElement dragAfterDownItem;
	}

	/// <summary>
	/// Implements a visual element that can represent a diagram item in a palette or a stencil.
	/// </summary>
	public class ItemListViewItem : FrameworkElement
	{
		static ItemListViewItem()
		{
			ItemProperty =
				DependencyProperty.Register(
#if Code
					nameof(Item), 
#else
					"Item",
#endif
					typeof(DiagramItem),
					typeof(ItemListViewItem),
					new PropertyMetadata(OnItemChanged));
		}

		/// <summary>
		/// Identifies the <see cref="Item"/> dependency property.
		/// </summary>
		public static DependencyProperty ItemProperty;

		/// <summary>
		/// Gets or sets the diagram item that does the rendering.
		/// </summary>
		public DiagramItem Item
		{
			get { return (DiagramItem)GetValue(ItemProperty); }
			set { SetValue(ItemProperty, value); }
		}

		private static void OnItemChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
		{
			(target as ItemListViewItem).OnItemChanged((DiagramItem)args.OldValue, (DiagramItem)args.NewValue);
		}

		private void OnItemChanged(DiagramItem oldItem, DiagramItem newItem)
		{
			if (oldItem != null)
			{
				if (VisualTreeHelper.GetParent(oldItem) == this)
					RemoveVisualChild(oldItem);
			}
			
			if (adornerVisual != null && VisualTreeHelper.GetParent(adornerVisual) == this)
				RemoveVisualChild(adornerVisual);

			if(newItem != null)
            {
				adornerVisual = new AdornerVisual();
				adornerVisual.Item = newItem;

            	if(VisualTreeHelper.GetParent(newItem) is ItemListViewItem parent)
                {
					parent.RemoveVisualChild(newItem);
				}

                AddVisualChild(Item);
                AddVisualChild(adornerVisual);
			}
		}

		protected override int VisualChildrenCount
		{
			get
			{
				if (Item != null)
					return 2;

				return base.VisualChildrenCount;
			}
		}

		protected override Visual GetVisualChild(int index)
		{
			if (Item == null)
				return base.GetVisualChild(index);

			if (index == 1)
				return adornerVisual;

			return Item;
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			Size res = base.MeasureOverride(availableSize);
			if (Item == null)
				return res;

			adornerVisual.Measure(availableSize);
			Item.Measure(availableSize);
			return Item.DesiredSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			if (Item != null)
			{
				Item.Arrange(new Rect(finalSize));
				adornerVisual.Arrange(new Rect(finalSize));
			}
			return base.ArrangeOverride(finalSize);
		}

		private AdornerVisual adornerVisual;
	}
}
