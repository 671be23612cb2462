using System.Windows;

#if !SILVERLIGHT
#endif

#if WPF
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.LayoutToolkit;
#endif

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Represents a link endpoint attachment, including the node to which it is attached and the
    /// relative offset from the node's center.
    /// </summary>
    /// <include file='Doc/Common.xml' path='//Class[@name="Attachment"]/*'/>
    internal class Attachment
    {
        private DiagramNode node;
        /// <summary>
        /// Gets or sets the node to which the endpoint is attached.
        /// </summary>
        /// <include file='Doc/Attachment.xml' path='//Property[@name="Node"]/*'/>
        public DiagramNode Node { get { return node; } set { node = value; } }
    }
}
