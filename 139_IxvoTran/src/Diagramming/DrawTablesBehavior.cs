/*
 * Makes the interactive node-drawing behavior produce table nodes: each drawn node comes from
 * CreateNode, which builds a TableNode on this behavior's diagram.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Interactive drawing of table nodes.
    /// </summary>
    public class DrawTablesBehavior : DrawNodesBehavior
    {
        protected internal DrawTablesBehavior(Diagram diagram) 
            : base(diagram)
        {
        }

        protected internal override DiagramNode CreateNode()
        {
            return new TableNode(this.Diagram);
        }
    }
}
