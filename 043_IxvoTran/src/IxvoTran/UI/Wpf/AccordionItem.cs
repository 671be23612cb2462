using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Represents an item in an <see cref="Accordion"/> control.
	/// </summary>
	public class AccordionItem : HeaderedContentControl
	{
		/// <summary>
		/// Gets whether the item is expanded and shows its content.
		/// </summary>
		public static readonly DependencyProperty IsExpandedProperty;

		/// <summary>
		/// Occurs when the item is expanded.
		/// </summary>
		public static readonly RoutedEvent ExpandedEvent;

		/// <summary>
		/// Occurs when the item is collapsed.
		/// </summary>
		public static readonly RoutedEvent CollapsedEvent;

		static AccordionItem()
		{
			// With no metadata given, the default is false, so items start collapsed.
			IsExpandedProperty = DependencyProperty.Register(
				"IsExpanded", typeof(bool), typeof(AccordionItem));

			// Bubble routing lets the containing panel handle these events without subscribing to
			// each item.
			ExpandedEvent = EventManager.RegisterRoutedEvent("Expanded",
				RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AccordionItem));

			CollapsedEvent = EventManager.RegisterRoutedEvent("Collapsed",
				RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AccordionItem));

			// Makes WPF look up the theme style keyed by AccordionItem instead of the one for
			// HeaderedContentControl, which is where PART_Expander must come from.
			DefaultStyleKeyProperty.OverrideMetadata(
				typeof(AccordionItem), new FrameworkPropertyMetadata(typeof(AccordionItem)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AccordionItem"/> class.
		/// </summary>
		public AccordionItem()
		{
		}

		/// <inheritdoc/>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Events are wired only when the template holds an Expander named PART_Expander;
			// without one, the item never raises Expanded or Collapsed.
			if (GetTemplateChild("PART_Expander") is Expander expander)
			{
				expander.Expanded += OnExpanded;
				expander.Collapsed += OnCollapsed;
			}
		}

		/// <summary>
		/// Gets or sets whether the item is expanded and shows its content.
		/// </summary>
		public bool IsExpanded
		{
			get { return (bool)GetValue(IsExpandedProperty); }
			set { SetValue(IsExpandedProperty, value); }
		}

		/// <summary>
		/// Occurs when the item is expanded.
		/// </summary>
		public event RoutedEventHandler Expanded
		{
			add { AddHandler(ExpandedEvent, value); }
			remove { RemoveHandler(ExpandedEvent, value); }
		}

		/// <summary>
		/// Occurs when the item is collapsed.
		/// </summary>
		public event RoutedEventHandler Collapsed
		{
			add { AddHandler(CollapsedEvent, value); }
			remove { RemoveHandler(CollapsedEvent, value); }
		}

		private void OnExpanded(object sender, RoutedEventArgs e)
		{
			if (e.OriginalSource != sender)
				return;
			// The item is set as the source, so handlers further up see the item rather than the
			// inner expander that triggered the change.
			RaiseEvent(new RoutedEventArgs(ExpandedEvent, this));
		}

		private void OnCollapsed(object sender, RoutedEventArgs e)
		{
			if (e.OriginalSource != sender)
				return;
			RaiseEvent(new RoutedEventArgs(CollapsedEvent, this));
		}
	}
}
