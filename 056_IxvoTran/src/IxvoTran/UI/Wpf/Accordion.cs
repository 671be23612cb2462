using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.UI.Wpf;

/// <summary>
/// Represents a control that can host multiple expandable and collapsible <see cref="AccordionItem"/> sections.
/// </summary>
public class Accordion : ItemsControl
{
	/// <summary>
	/// Cached so the static constructor can pass the owner type to each registration below.
	/// </summary>
	private static readonly Type type;

	public Accordion()
	{
		// Item Expanded events bubble up to this control, so one handler here covers every
		// container, including ones created later.
		AddHandler(AccordionItem.ExpandedEvent, new RoutedEventHandler(OnItemExpanded));
	}

	/// <summary>
	/// The fields are assigned here rather than inline, so every field is set before
	/// DefaultStyleKey is overridden at the end.
	/// </summary>
	static Accordion()
	{
		type = typeof(Accordion);
		SectionHeaderBackgroundProperty = DependencyProperty.Register("SectionHeaderBackground", typeof(Brush), type, new PropertyMetadata(Brushes.WhiteSmoke));
		SectionHeaderBorderBrushProperty = DependencyProperty.Register("SectionHeaderBorderBrush", typeof(Brush), type, new PropertyMetadata(Brushes.Gray));
		SectionHeaderTemplateProperty = DependencyProperty.Register("SectionHeaderTemplate", typeof(DataTemplate), type, new PropertyMetadata(null));
		// Defaults to true, so items open independently until this is turned off.
		AllowMultipleExpandsProperty = DependencyProperty.Register("AllowMultipleExpands", typeof(bool), type, new PropertyMetadata(true, OnAllowMultipleExpandsChanged));
		ExpanderIconAlignmentProperty = DependencyProperty.Register("ExpanderIconAlignment", typeof(HorizontalAlignment), type, new PropertyMetadata(HorizontalAlignment.Left));
		// Attached, so any DependencyObject placed in Items can carry its own header text or
		// object, which PrepareContainerForItemOverride then copies to its container.
		HeaderProperty = DependencyProperty.RegisterAttached("Header", typeof(object), type);
		// Makes the theme style keyed on Accordion apply instead of the ItemsControl style.
		FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(type, new FrameworkPropertyMetadata(type));
	}

	/// <summary>
	/// Gets or sets the brush to use as a background for the headers of all AccordionItem sections.
	/// </summary>
	public Brush SectionHeaderBackground
	{
		get { return (Brush)GetValue(SectionHeaderBackgroundProperty); }
		set { SetValue(SectionHeaderBackgroundProperty, value); }
	}

	/// <summary>
	/// Gets or sets the brush to use for the BorderBrush property of all AccordionItem sections.
	/// </summary>
	public Brush SectionHeaderBorderBrush
	{
		get { return (Brush)GetValue(SectionHeaderBorderBrushProperty); }
		set { SetValue(SectionHeaderBorderBrushProperty, value); }
	}

	/// <summary>
	/// Gets or sets a <see cref="DataTemplate"/> value for the HeaderTemplate property of all AccordionItem sections.
	/// </summary>
	public DataTemplate SectionHeaderTemplate
	{
		get { return (DataTemplate)GetValue(SectionHeaderTemplateProperty); }
		set { SetValue(SectionHeaderTemplateProperty, value); }
	}

	/// <summary>
	/// Gets or sets a value indicating whether multiple <see cref="AccordionItem"/> sections
	/// are allowed to be expanded simultaneously.
	/// </summary>
	public bool AllowMultipleExpands
	{
		get { return (bool)GetValue(AllowMultipleExpandsProperty); }
		set { SetValue(AllowMultipleExpandsProperty, value); }
	}

	/// <summary>
	/// Gets or sets the location of the Expander icon for the AccordionItem sections.
	/// </summary>
	public HorizontalAlignment ExpanderIconAlignment
	{
		get { return (HorizontalAlignment)GetValue(ExpanderIconAlignmentProperty); }
		set { SetValue(ExpanderIconAlignmentProperty, value); }
	}

	/// <summary>
	/// Identifies the <see cref="SectionHeaderBackground"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty SectionHeaderBackgroundProperty;

	/// <summary>
	/// Identifies the <see cref="SectionHeaderBorderBrush"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty SectionHeaderBorderBrushProperty;

	/// <summary>
	/// Identifies the <see cref="SectionHeaderTemplate"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty SectionHeaderTemplateProperty;

	/// <summary>
	/// Identifies the <see cref="AllowMultipleExpands"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty AllowMultipleExpandsProperty;

	/// <summary>
	/// Identifies the <see cref="ExpanderIconAlignment"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty ExpanderIconAlignmentProperty;

	/// <summary>
	/// Identifies the Header attached dependency property.
	/// </summary>
	public static readonly DependencyProperty HeaderProperty;

	private static void OnAllowMultipleExpandsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		((Accordion)d).OnAllowMultipleExpandsChanged((bool)e.OldValue, (bool)e.NewValue);
	}

	/// <summary>
	/// Only the change to false does any work: every expanded container is collapsed, including the
	/// last one opened. Setting the property back to true leaves the items as they are.
	/// </summary>
	private void OnAllowMultipleExpandsChanged(bool oldValue, bool newValue)
	{
		if (!newValue)
		{
			foreach (var item in Items)
			{
				// ContainerFromItem returns null for items that have no generated container yet,
				// so those are skipped and keep whatever IsExpanded they already have.
				AccordionItem container = ItemContainerGenerator.ContainerFromItem(item) as AccordionItem;
				if (container != null && container.IsExpanded)
				{
					container.IsExpanded = false;
				}
			}
		}
	}

	private void OnItemExpanded(object sender, RoutedEventArgs e)
	{
		// In single-expand mode, the item that raised the event stays open and every other
		// container is collapsed.
		if (!AllowMultipleExpands && e.OriginalSource is DependencyObject source && ItemsControlFromItemContainer(source) == this)
		{
			foreach (var item in Items)
			{
				AccordionItem container = ItemContainerGenerator.ContainerFromItem(item) as AccordionItem;
				// OriginalSource is the AccordionItem that raised the event, because AccordionItem
				// raises it with itself as the source. Comparing against it keeps that item open
				// even though the handler runs on the Accordion.
				if (container != null && container != e.OriginalSource)
				{
					container.IsExpanded = false;
				}
			}
		}
	}

	/// <summary>
	/// Determines if the specified item is (or is eligible to be) its own container.
	/// </summary>
	/// <param name="item">The item to check.</param>
	/// <returns>True if the item is (or is eligible to be) its own container, otherwise false.</returns>
	protected override bool IsItemItsOwnContainerOverride(object item)
	{
		// An AccordionItem placed directly in Items is used as is; anything else gets wrapped in a
		// new container.
		return item is AccordionItem;
	}

	/// <summary>
	/// Creates or identifies the element that is used to display the given item.
	/// </summary>
	/// <returns>
	/// The element that is used to display the given item.
	/// </returns>
	protected override DependencyObject GetContainerForItemOverride()
	{
		return new AccordionItem();
	}

	/// <summary>
	/// Prepares the specified element to display the specified item.
	/// </summary>
	/// <param name="element">Element used to display the specified item.</param>
	/// <param name="item">Specified item.</param>
	protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
	{
		// The base call runs first so the container's Content is assigned before the header logic
		// below.
		base.PrepareContainerForItemOverride(element, item);

		AccordionItem container = element as AccordionItem;
		DependencyObject obj = item as DependencyObject;
		// An existing local Header on the container wins; for example, an AccordionItem added
		// directly with Header set keeps that header. The attached Header is only read when the
		// item is a DependencyObject; other items, such as plain strings, get no header from here.
		if (obj != null && container.ReadLocalValue(HeaderedContentControl.HeaderProperty) == DependencyProperty.UnsetValue)
		{
			// Copies the value once, not as a binding, so later changes to the attached Header on
			// the item do not reach the container.
			container.Header = GetHeader(obj);
		}
	}

	/// <summary>
	/// Gets the Header property value from the specified DependencyObject.
	/// </summary>
	/// <param name="obj">The DependencyObject to retrieve the Header property value from.</param>
	public static object GetHeader(DependencyObject obj)
	{
		// Throws if obj is null, because GetValue is called on it directly.
		return obj.GetValue(HeaderProperty);
	}

	/// <summary>
	/// Sets the Header property value for the specified DependencyObject.
	/// </summary>
	/// <param name="obj">The DependencyObject to set the Header property value on.</param>
	/// <param name="value">The Header property value to set.</param>
	public static void SetHeader(DependencyObject obj, object value)
	{
		obj.SetValue(HeaderProperty, value);
	}
}
