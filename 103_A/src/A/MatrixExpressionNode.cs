/*
 * Expression node that evaluates its children in order and packs the results into a
 * columns-by-rows array, returned wrapped in a TWV.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
	internal class MatrixExpressionNode : ExpressionTreeNode
	{
		private int columns;

		private int rows;

		public MatrixExpressionNode(int columns, int rows)
		{
			this.columns = columns;
			this.rows = rows;
		}

		protected override ExpressionTreeNode Create()
		{
			return new MatrixExpressionNode(this.columns, this.rows);
		}

		internal override void QQ(ExpressionNodeVisitor visitor)
		{
			visitor.ZQ(this);
		}

		public override object Evaluate(EvaluationContext context)
		{
			Base[,] array = new Base[this.columns, this.rows];
			for (int i = 0; i < base.Children.Count; i++)
			{
				// Children fill the array one row at a time. With 3 columns, child 4 goes to [1,
				// 1] and child 5 to [2, 1]; slots with no child stay null.
				array[i % this.columns, i / this.columns] = context.XQ<Base>(base.Children[i]);
			}
			return new TWV(array);
		}

		public int Columns
		{
			get
			{
				return this.columns;
			}
		}

		public int Rows
		{
			get
			{
				return this.rows;
			}
		}
	}
}
