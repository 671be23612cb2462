/*
 * Base of every expression tree node: each node owns a mutable child list and an Enclosed flag,
 * evaluates itself against an EvaluationContext and dispatches to a visitor. Clone asks the
 * subclass for a fresh node through Create, then copies Enclosed and clones every child
 * recursively. EvaluateAsMatrix falls back to Evaluate unless overridden.
 */
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	public abstract class ExpressionTreeNode
	{
		protected abstract ExpressionTreeNode Create();

		internal abstract void AcceptVisitor(ExpressionTreeVisitor visitor);

		public abstract object Evaluate(EvaluationContext context);

		protected ExpressionTreeNode()
		{
			children = new List<ExpressionTreeNode>();
		}

		public virtual ExpressionTreeNode Clone()
		{
			ExpressionTreeNode clone = Create();
			clone.Enclosed = Enclosed;
			foreach (ExpressionTreeNode node in children)
			{
				clone.children.Add(node.Clone());
			}
			return clone;
		}

		/// <summary>
		/// Visits the direct children in list order; visitors descend through this.
		/// </summary>
		internal void AcceptChildren(ExpressionTreeVisitor visitor)
		{
			foreach (ExpressionTreeNode node in children)
			{
				node.AcceptVisitor(visitor);
			}
		}

		public virtual object EvaluateAsMatrix(EvaluationContext context)
		{
			return this.Evaluate(context);
		}

		public List<ExpressionTreeNode> Children
		{
			get { return children; }
		}

		public bool Enclosed
		{
			get { return enclosed; }
			set { enclosed = value; }
		}

		private bool enclosed;

		private List<ExpressionTreeNode> children;
	}
}
