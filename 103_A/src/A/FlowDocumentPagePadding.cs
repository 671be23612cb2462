/*
 * Mirrors a Thickness attached property onto a FlowDocument's own PagePadding and keeps it there.
 * Setting the attached value copies it into PagePadding and subscribes three handlers. A
 * value-changed hook on FlowDocument.PagePaddingProperty writes the attached value back whenever
 * PagePadding changes. Loaded and Unloaded handlers attach or detach that hook. The handlers are
 * static and find the document through the sender, so the only state is the attached value stored
 * on each document.
 */
namespace A
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Documents;

    /// <summary>
    /// Attached PagePadding property that is kept in sync with
    /// System.Windows.Documents.FlowDocument.PagePadding.
    /// </summary>
    static class FlowDocumentPagePadding
    {
        public static readonly DependencyProperty PagePaddingProperty =
            DependencyProperty.RegisterAttached(
                            "Pagepadding",
                            typeof(Thickness),
                            typeof(FlowDocumentPagePadding),
                            new UIPropertyMetadata(
                                new Thickness(double.NegativeInfinity),
                                PagePaddingPropertyChanged)
                            );

        public static Thickness GetPagePadding(DependencyObject obj)
        {
            return (Thickness)obj.GetValue(PagePaddingProperty);
        }

        public static void SetPagePadding(DependencyObject obj, Thickness value)
        {
            obj.SetValue(PagePaddingProperty, value);
        }

        static void PagePaddingPropertyChanged(DependencyObject dpobj, DependencyPropertyChangedEventArgs e)
        {
            FlowDocument FlowDoc = dpobj as FlowDocument;

            // Any other object keeps the attached value, but nothing is synced.
            if (FlowDoc == null)
            {
                return;
            }

            DependencyPropertyDescriptor desc =
                DependencyPropertyDescriptor.FromProperty(
                        FlowDocument.PagePaddingProperty,
                        typeof(FlowDocument)
                        );
            // Removing the hook before writing PagePadding keeps that write from re-entering
            // FlowDocumentChanged. Removing and then adding each handler leaves one subscription
            // of each, however many times the attached value changes.
            desc.RemoveValueChanged(FlowDoc, FlowDocumentChanged);
            FlowDoc.Loaded -= FlowDocLoaded;
            FlowDoc.Unloaded -= FlowDocUnloaded;

            FlowDoc.PagePadding = (Thickness)e.NewValue;
            desc.AddValueChanged(FlowDoc, FlowDocumentChanged);
            FlowDoc.Loaded += FlowDocLoaded;
            FlowDoc.Unloaded += FlowDocUnloaded;
        }

        /// <summary>
        /// On load, the hook is detached, the attached value is pushed into PagePadding, and then
        /// the hook is attached again, because Unloaded drops it.
        /// </summary>
        static void FlowDocLoaded(object sender, RoutedEventArgs e)
        {
            DependencyPropertyDescriptor desc =
                DependencyPropertyDescriptor.FromProperty(FlowDocument.PagePaddingProperty, typeof(FlowDocument));
            desc.RemoveValueChanged(sender, FlowDocumentChanged);
            FlowDocumentChanged(sender, e);
            desc.AddValueChanged(sender, FlowDocumentChanged);
        }

        static void FlowDocUnloaded(object sender, RoutedEventArgs e)
        {
            DependencyPropertyDescriptor.FromProperty(FlowDocument.PagePaddingProperty, typeof(FlowDocument))
                .RemoveValueChanged(sender, FlowDocumentChanged);
        }

        /// <summary>
        /// Reverts any outside change to PagePadding by reading the attached value back; sender
        /// must be a FlowDocument or the cast throws.
        /// </summary>
        public static void FlowDocumentChanged(object sender, EventArgs e)
        {
            ((FlowDocument)sender).PagePadding = GetPagePadding((FlowDocument)sender);
        }
    }
}
