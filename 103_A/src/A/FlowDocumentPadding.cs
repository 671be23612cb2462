/*
 * Adds an attached PagePadding property that, once set on a FlowDocument, copies its value onto
 * the document's own PagePadding. It then keeps forcing that value back whenever anything else
 * changes the document's padding.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Documents;

namespace A
{
    static class FlowDocumentPadding
    {
        public static readonly DependencyProperty PagePaddingProperty =
          DependencyProperty.RegisterAttached(OMJ.U(31100),
            typeof(Thickness), typeof(FlowDocumentPadding),
            new UIPropertyMetadata(new Thickness(double.NegativeInfinity),
              new PropertyChangedCallback(OnPagePaddingChanged)));

        public static Thickness GetPagePadding(DependencyObject obj)
        {
            return (Thickness)obj.GetValue(PagePaddingProperty);
        }
        public static void SetPagePadding(DependencyObject obj, Thickness value)
        {
            obj.SetValue(PagePaddingProperty, value);
        }
        private static void OnPagePaddingChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var flowDoc = target as FlowDocument;
            if (flowDoc == null)
                return;
            var dependencyPropertyDescriptor =
                DependencyPropertyDescriptor.FromProperty(
                FlowDocument.PagePaddingProperty, typeof(FlowDocument));

            // Unhooking before the assignment and hooking afterwards leaves a single watcher per
            // document however often the value changes, and keeps this assignment from triggering
            // the reset handler.
            dependencyPropertyDescriptor.RemoveValueChanged(
                flowDoc, new EventHandler(OnDocumentPagePaddingChanged));

            flowDoc.PagePadding = (Thickness)e.NewValue;
            dependencyPropertyDescriptor.AddValueChanged(
                flowDoc, new EventHandler(OnDocumentPagePaddingChanged));
        }
        /// <summary>
        /// Runs after any change to the document's own PagePadding and writes the attached value
        /// back, so the attached value prevails.
        /// </summary>
        public static void OnDocumentPagePaddingChanged(object sender, EventArgs e)
        {
            ((FlowDocument)sender).PagePadding = GetPagePadding((DependencyObject)sender);
        }
    }
}
