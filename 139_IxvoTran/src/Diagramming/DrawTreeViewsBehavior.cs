using System.Windows;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// DrawTreeViewsBehavior is responsible for creating new diagram tree view node by 
	/// mouse events.
	/// </summary>
	public class DrawTreeViewsBehavior : DrawNodesBehavior
	{
		#region Constructor

		protected internal DrawTreeViewsBehavior(Diagram diagram)
			: base(diagram)
		{
		}
		#endregion
		
		#region CreateNode

		/// <summary>
		/// Creates a new instance of the TreeViewNode class.
		/// </summary>
		/// <returns>The created tree view node.</returns>
		protected internal override DiagramNode CreateNode()
		{
			// Each drag gets a new TreeViewNode. StartDraw in the base class sizes it and adds it
			// to the diagram.
			TreeViewNode newNode = new TreeViewNode(this.Diagram);
			return newNode;
		}
		#endregion
	}
}
