namespace IxvoTran.Diagramming
{
    using System.Windows;
	using IxvoTran.Graphs;

	/// <summary>
	/// Represents behavior for linking <see cref="TableNode">tables</see> while a <see cref="ActionTool">action</see> is being performed.
	/// </summary>
	public class LinkTablesBehavior : LinkNodesBehavior
	{
		/// <summary>
		/// Called internally to create a new node of the type LinkTablesBehavior supports.
		/// </summary>
		protected internal override DiagramNode CreateNode()
		{
			// Any node this behavior creates is a TableNode on the same diagram, so links drawn
			// with it attach to tables.
			return new TableNode( this.Diagram );
		}

		#region Private members

		protected internal LinkTablesBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		#endregion
	}
}
