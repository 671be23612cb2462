/*
 * Expression node for a cell reference. It wraps the CellRef in a Reference, and Evaluate returns
 * that Reference itself rather than the cell contents.
 */
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
	internal class ReferenceExpressionNode : ExpressionTreeNode
	{
		private Reference reference;

		public ReferenceExpressionNode(CellRef cellRef)
		{
			this.reference = new Reference(cellRef);
		}

		protected override ExpressionTreeNode Create()
		{
			return new ReferenceExpressionNode(this.CellRef);
		}

		internal override void QQ(ExpressionNodeVisitor visitor)
		{
			visitor.HQ(this);
		}

		public override object Evaluate(EvaluationContext context)
		{
			return this.reference;
		}

		public CellRef CellRef
		{
			get
			{
				return this.reference.Value;
			}
			set
			{
				// Assigning a CellRef builds a new Reference instead of changing the existing one.
				this.reference = new Reference(value);
			}
		}
	}
}
