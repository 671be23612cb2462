using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Expressions
{
	/// <summary>
	/// Represents a node in an expression tree.
	/// </summary>
	public abstract class ExpressionTreeNode
	{
		private bool isEnclosed;
		private List<ExpressionTreeNode> children;

		/// <summary>
		/// Initializes a new instance of the ExpressionTreeNode class.
		/// </summary>
		protected ExpressionTreeNode()
		{
			this.children = new List<ExpressionTreeNode>();
		}

		/// <summary>
		/// Creates a copy of this expression tree node and its children.
		/// </summary>
		public virtual ExpressionTreeNode Clone()
		{
			// Create copies only the node's own data, so Enclosed and the children must be copied
			// here; children are cloned deeply, not shared.
			var node = this.Create();
			node.Enclosed = this.Enclosed;

			foreach (var child in this.children)
			{
				node.children.Add(child.Clone());
			}

			return node;
		}

		/// <summary>
		/// Calls AcceptVisitor for all child nodes.
		/// </summary>
		internal void AcceptChildren(ExpressionTreeVisitor visitor)
		{
			foreach (var c in this.children)
				c.AcceptVisitor(visitor);
		}

		/// <summary>
		/// Allows the visitor to perform an operation on this instance without having to determine the exact type of the node.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">If <i>visitor</i> is null/nothing.</exception>
		internal abstract void AcceptVisitor(ExpressionTreeVisitor visitor);

		/// <summary>
		/// When overridden in a derived class, creates a new instance of that class.
		/// Equivalent to the constructor of the derived type.
		/// </summary>
		protected abstract ExpressionTreeNode Create();

		/// <summary>
		/// Evaluates the expression represented by this node.
		/// </summary>
		public abstract object Evaluate(EvaluationContext context);

		/// <summary>
		/// Evaluates the expression represented by this node, as if it was a matrix formula.
		/// </summary>
		public virtual object EvaluateAsMatrix(EvaluationContext context)
		{
			// By default a node evaluates the same way in matrix mode; operator nodes override
			// this.
			return Evaluate(context);
		}

		/// <summary>
		/// Gets the list of children of this node.
		/// </summary>
		public List<ExpressionTreeNode> Children
		{
			get { return this.children; }
		}

		/// <summary>
		/// Gets or sets whether this node should have enclosing parentheses around its contents when it is printed.
		/// </summary>
		public bool Enclosed
		{
			get { return this.isEnclosed; }
			set { this.isEnclosed = value; }
		}
	}
}
