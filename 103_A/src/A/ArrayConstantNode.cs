/*
 * Stores the shape of an array literal and, when evaluated, turns each child node into a value and
 * lays the results into a two-dimensional grid returned inside a ZIV.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    /// <summary>
    /// Represents an array constant in an evaluation tree.
    /// </summary>
    internal class ArrayConstantNode : OKV
    {
        private int columns;
        private int rows;

        public ArrayConstantNode(int columns, int rows)
        {
            this.columns = columns;
            this.rows = rows;
        }

        protected override OKV VF()
        {
            return new ArrayConstantNode(this.columns, this.rows);
        }

        public override void CF(AKV visitor)
        {
            visitor.XF(this);
        }

        public override object LF(FormulaEvaluationContext evaluator)
        {
            Base[,] values = new Base[this.columns, this.rows];
            // Children fill the grid row by row. With columns 3, child 4 lands at [1, 1]. A child
            // that does not convert to Base leaves a null slot.
            for (int n = 0; n < Children.Count; n++)
                values[n % this.columns, n / this.columns] = evaluator.ToValueOrNull<Base>(Children[n]);

            return new ZIV(values);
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
