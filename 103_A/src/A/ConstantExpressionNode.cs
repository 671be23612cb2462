/*
 * Leaf expression node that holds a fixed Base value. Evaluate returns that value without
 * consulting the context, and Create builds a new node from the stored value.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
	internal class ConstantExpressionNode : ExpressionTreeNode
	{
		private Base value;

		public ConstantExpressionNode(Base value)
		{
			this.value = value;
		}

		protected override ExpressionTreeNode Create()
		{
			return new ConstantExpressionNode(this.value);
		}

		internal override void QQ(ExpressionNodeVisitor visitor)
		{
			visitor.KQ(this);
		}

		public override object Evaluate(EvaluationContext context)
		{
			return this.value;
		}

		public Base Value
		{
			get
			{
				return this.value;
			}
		}
	}
}
