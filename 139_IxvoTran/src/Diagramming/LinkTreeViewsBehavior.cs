/*
 * Supplies a link-nodes behavior whose CreateNode override makes each new node a TreeViewNode
 * attached to the same diagram.
 */
using System.Windows;
using IxvoTran.Diagramming;
using Colors = System.Windows.Media.Colors;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A LinkNodesBehavior that creates TreeViewNode instances.
	/// </summary>
	public class LinkTreeViewsBehavior : LinkNodesBehavior
	{
		#region Constructor

		/// <summary>
		/// Protected internal, so only derived types or this assembly can construct it.
		/// </summary>
		protected internal LinkTreeViewsBehavior (Diagram diagram)
			: base (diagram)
		{
		}

		#endregion

		#region Overriden methods

		protected internal override DiagramNode CreateNode ()
		{
			return new TreeViewNode (Diagram);
		}

		#endregion
	}
}
