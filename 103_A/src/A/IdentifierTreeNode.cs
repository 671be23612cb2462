/*
 * Leaf expression node that names an identifier. Its value is not stored here; it is looked up
 * through the evaluation context on every Evaluate call.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
	internal class IdentifierTreeNode : ExpressionTreeNode
	{
		private string identifier;

		public IdentifierTreeNode(string identifier)
		{
			this.identifier = identifier;
		}

		protected override ExpressionTreeNode Create()
		{
			return new IdentifierTreeNode(this.identifier);
		}

		internal override void QQ(ExpressionNodeVisitor visitor)
		{
			visitor.CQ(this);
		}

		public override object Evaluate(EvaluationContext context)
		{
			// Because resolution is left to the context, the same node can give different results
			// under different contexts.
			return context.EvaluateIdentifier(context, this.identifier);
		}

		public string Identifier
		{
			get
			{
				return this.identifier;
			}
		}
	}
}
