
namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// Represents a matrix of values in an expression tree.
    /// </summary>
    internal class MatrixNode : ExpressionTreeNode
    {
        private int columns;
        private int rows;

        /// <summary>
        /// Initializes a new instance of the MatrixNode class with the specified number of columns and rows.
        /// </summary>
        public MatrixNode(int columns, int rows)
        {
            this.columns = columns;
            this.rows = rows;
        }

        /// <summary>
        /// Creates a new instance of MatrixNode.
        /// </summary>
        protected override ExpressionTreeNode Create()
        {
            return new MatrixNode(this.columns, this.rows);
        }

        /// <summary>
        /// Gets the number of columns in the contained matrix.
        /// </summary>
        public int Columns
        {
            get { return this.columns; }
        }

        /// <summary>
        /// Gets the number of rows in the contained matrix.
        /// </summary>
        public int Rows
        {
            get { return this.rows; }
        }

        /// <summary>
        /// Allows the visitor to perform an operation on this instance without having to determine the exact type of the node.
        /// </summary>
        internal override void AcceptVisitor(ExpressionTreeVisitor visitor)
        {
            visitor.VisitMatrixNode(this);
        }

        /// <summary>
        /// Evaluates the expression represented by this node.
        /// </summary>
        public override object Evaluate(EvaluationContext context)
        {
            // The array is indexed [column, row], the same layout the operator code uses.
            Base[,] values = new Base[this.columns, this.rows];
            for (int n = 0; n < this.Children.Count; n++)
            {
                // Children are laid out row by row: index n goes to column n % columns and row n /
                // columns. With 3 columns, child 4 lands at column 1, row 1. More children than
                // columns*rows would overflow the array.
                values[n % this.columns, n / this.columns] = context.EvaluateToType<Base>(this.Children[n]);
            }

            return new Matrix(values);
        }
    }
}
