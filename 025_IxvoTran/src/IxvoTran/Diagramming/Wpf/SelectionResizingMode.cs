using System.Windows;
using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Defines resizing mode for the selection.
    /// </summary>
    public enum SelectionResizingMode
    {
        /// <summary>
        /// Selected objects are naturally resizing.
        /// </summary>
        Scale,

        /// <summary>
        /// Selected objects are resizing in a canvas
        /// specific way.
        /// </summary>
        Canvas
    }
}
