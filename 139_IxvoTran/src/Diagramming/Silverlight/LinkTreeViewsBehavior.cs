using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reflection;
using System.Windows.Resources;

namespace IxvoTran.Diagramming.Silverlight
{
    /// <summary>
	/// Allows the user to use the mouse to create a <see cref="TreeViewNode"/> and place it on the diagram surface.
	/// </summary>
	public class LinkTreeViewsBehavior : LinkNodesBehavior {
	
		/// <summary>
		/// Initializes a new instance of the LinkTreeViewsBehavior class.
		/// </summary>
		protected internal LinkTreeViewsBehavior( Diagram diagram )
            : base( diagram ) {
        
		}

		/// <summary>
		///  Creates a tree node.
		/// </summary>
		/// <returns>A <see cref="DiagramNode"/> object of type <see cref="TreeViewNode"/>.</returns>
		protected internal override DiagramNode CreateNode() {
			// Although this is a link behavior, the node it creates when the user draws on empty
			// space is a TreeViewNode.
			return new TreeViewNode(this.Diagram);
		}
	}
}
