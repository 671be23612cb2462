using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.UI.Wpf;

/// <summary>
/// Represents an <see cref="HeaderedContentControl"/> item that can be expanded or collapsed in an <see cref="Accordion"/>.
/// </summary>
public class AccordionItem : HeaderedContentControl
{
	/// <summary>
	/// Occurs when the AccordionItem gets expanded.
	/// </summary>
	public event RoutedEventHandler Expanded
	{
		add { AddHandler(ExpandedEvent, value); }
		remove { RemoveHandler(ExpandedEvent, value); }
	}

	/// <summary>
	/// Occurs when the AccordionItem gets collapsed.
	/// </summary>
	public event RoutedEventHandler Collapsed
	{
		add { AddHandler(CollapsedEvent, value); }
		remove { RemoveHandler(CollapsedEvent, value); }
	}

	static AccordionItem()
	{
		// Registered without metadata, so items start collapsed (false) and a change to this
		// property raises no callback here.
		IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(AccordionItem));
		// This is a separate property from Accordion.ExpanderIconAlignment, with the same Left
		// default.
		ExpanderIconAlignmentProperty = DependencyProperty.Register("ExpanderIconAlignment", typeof(HorizontalAlignment), typeof(AccordionItem), new PropertyMetadata(HorizontalAlignment.Left));
		IconProperty = DependencyProperty.Register("Icon", typeof(object), typeof(AccordionItem), new PropertyMetadata(null));
		// Uses the Bubble strategy so an ancestor Accordion receives the event through AddHandler
		// without subscribing to each item.
		ExpandedEvent = EventManager.RegisterRoutedEvent("Expanded", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AccordionItem));
		CollapsedEvent = EventManager.RegisterRoutedEvent("Collapsed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AccordionItem));
		FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AccordionItem), new FrameworkPropertyMetadata(typeof(AccordionItem)));
	}

	/// <summary>
	/// Gets or sets a value indicating whether the item is expanded, showing its content.
	/// </summary>
	public bool IsExpanded
	{
		get { return (bool)GetValue(IsExpandedProperty); }
		set { SetValue(IsExpandedProperty, value); }
	}

	/// <summary>
	/// Gets or sets the location of the expander icon for the item.
	/// </summary>
	public HorizontalAlignment ExpanderIconAlignment
	{
		get { return (HorizontalAlignment)GetValue(ExpanderIconAlignmentProperty); }
		set { SetValue(ExpanderIconAlignmentProperty, value); }
	}

	/// <summary>
	/// Gets or sets an object that represents the icon which the <see cref="AccordionItem"/> displays in its header.
	/// </summary>
	public object Icon
	{
		get { return GetValue(IconProperty); }
		set { SetValue(IconProperty, value); }
	}

	/// <summary>
	/// Invoked whenever application code or internal processes (such as a rebuilding
	/// layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />.
	/// In simplest terms, this means the method is called just before a UI element displays
	/// in an application.
	/// </summary>
	public override void OnApplyTemplate()
	{
		base.OnApplyTemplate();

		// The template part named "expander" is optional; if a custom template has no Expander
		// with that name, the item raises neither Expanded nor Collapsed.
		Expander expander = GetTemplateChild("expander") as Expander;
		if (expander != null)
		{
			// The Expander's own events are forwarded as this item's events. This lets listeners
			// see an AccordionItem as the source rather than the inner Expander.
			expander.Expanded += OnExpanderExpanded;
			expander.Collapsed += OnExpanderCollapsed;
		}
	}

	/// <summary>
	/// Identifies the IsExpanded dependency property.
	/// </summary>
	public static readonly DependencyProperty IsExpandedProperty;

	/// <summary>
	/// Identifies the ExpanderIconAlignment dependency property.
	/// </summary>
	public static readonly DependencyProperty ExpanderIconAlignmentProperty;

	/// <summary>
	/// Identifies the Icon dependency property.
	/// </summary>
	public static readonly DependencyProperty IconProperty;

	/// <summary>
	/// Identifies the Expanded routed event.
	/// </summary>
	public static readonly RoutedEvent ExpandedEvent;

	/// <summary>
	/// Identifies the Collapsed routed event.
	/// </summary>
	public static readonly RoutedEvent CollapsedEvent;

	private void OnExpanderExpanded(object sender, System.Windows.RoutedEventArgs e)
	{
		if (e.OriginalSource != sender)
			return;
		// Passing this as the source is what lets Accordion.OnItemExpanded recognise which item
		// was opened.
		RaiseEvent(new RoutedEventArgs(ExpandedEvent, this));
	}

	private void OnExpanderCollapsed(object sender, System.Windows.RoutedEventArgs e)
	{
		if (e.OriginalSource != sender)
			return;
		RaiseEvent(new RoutedEventArgs(CollapsedEvent, this));
	}
}
