/*
 * Represents an array literal in the expression tree and evaluates its child nodes into a grid
 * that is wrapped in an ArrayValue.
 */
using System;

namespace IxvoTran.Spreadsheet.Wpf.Evaluation {
    internal class ArrayNode : ExpressionNode {
        private int columns;
        private int rows;
        public ArrayNode(int columns, int rows) {
            this.columns = columns;
            this.rows = rows;
        }
        protected override ExpressionNode CreateCopy() {
            return new ArrayNode(columns, rows);
        }
        public override void Accept(NodeVisitor visitor) {
            visitor.VisitArray(this);
        }
        public override object Evaluate(EvaluationContext context) {
            // The grid is indexed [column, row], in the same order as the constructor's arguments.
            IxvoTran.Spreadsheet.Wpf.Expressions.Base[,] values = new IxvoTran.Spreadsheet.Wpf.Expressions.Base[columns, rows];
            int index = 0;
            while (index < Children.Count) {
                // Children are placed row by row. With 3 columns, child 4 goes to column 4 % 3 = 1
                // and row 4 / 3 = 1.
                values[index % columns, index / columns] = context.EvaluateAs<IxvoTran.Spreadsheet.Wpf.Expressions.Base>(Children[index]);
                index++;
            }
            return new ArrayValue(values);
        }
        public int Columns {
            get {
                return columns;
            }
        }
        public int Rows {
            get {
                return rows;
            }
        }
    }
}
