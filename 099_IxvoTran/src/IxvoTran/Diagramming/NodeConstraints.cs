namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Restricts how the user can move a node. Written from its callers (DiagramNode.Constraints,
	/// the view's node controllers, Fluent/DiagramNodeExtensions).
	/// </summary>
	public class NodeConstraints
	{
		private DirectionConstraint moveDirection = DirectionConstraint.None;

		/// <summary>
		/// Gets or sets the direction the node can be dragged in.
		/// </summary>
		public DirectionConstraint MoveDirection
		{
			get { return moveDirection; }
			set { moveDirection = value; }
		}

		/// <summary>
		/// Returns a copy of these constraints.
		/// </summary>
		public NodeConstraints Clone()
		{
			return new NodeConstraints { MoveDirection = moveDirection };
		}
	}
}
