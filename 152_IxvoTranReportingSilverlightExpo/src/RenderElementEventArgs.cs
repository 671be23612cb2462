using System;
using System.ComponentModel;
using System.Windows;
using IxvoTran.Pdf.Silverlight;

namespace IxvoTran.Reporting.Silverlight.Export
{
    /// <summary>
    /// Provides data for a custom rendering event.
    /// </summary>
    public class RenderElementEventArgs : EventArgs
    {
        /// <summary>
        /// Bounds are already translated and converted to PDF points when created.
        /// </summary>
        internal RenderElementEventArgs(PdfDocument document, UIElement element, Rect bounds)
        {
            // Handlers get direct access to the live document and can draw on it.
            Document = document;
            Element = element;
            Bounds = bounds;
        }

        /// <summary>
        /// Gets the element which is being rendered.
        /// </summary>
        public UIElement Element { get; private set; }

        /// <summary>
        /// Gets the target document.
        /// </summary>
        public PdfDocument Document { get; private set; }

        /// <summary>
        /// Gets the bounds of the element as they are translated to the target document.
        /// </summary>
        public Rect Bounds { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this rendering event is handled by the user.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Handled { get; set; }
    }
}
