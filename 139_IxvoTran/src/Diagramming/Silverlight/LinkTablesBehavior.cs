using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace IxvoTran.Diagramming.Silverlight
{
    /// <summary>
    /// Represents a behavior for editing tables and enabling linking between
    /// table nodes.
    /// </summary>
    public class LinkTablesBehavior : LinkNodesBehavior
    {
        protected internal LinkTablesBehavior(Diagram diagram)
            : base(diagram)
        {
        }

        /// <summary>
        /// Overridden so the nodes this behavior creates are table nodes rather than the base
        /// class's node type.
        /// </summary>
        protected internal override DiagramNode CreateNode()
        {
            return new TableNode(this.Diagram);
        }
    }
}
