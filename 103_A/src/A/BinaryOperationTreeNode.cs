/*
 * Evaluates a two-operand formula node by applying its stored BinaryOperatorKind to its first two
 * children through HDV.DoEvaluate. Scalar evaluation first reduces both children to scalars.
 * Matrix evaluation asks the context for matrix values and, when either side is a TWV, applies the
 * operator element by element. In that case a scalar is spread over every element, and a single
 * row or column is repeated across the other operand. An OverflowException from any element turns
 * the whole result into ERROR_NULL with a comment, never a partial grid. Create rebuilds a node
 * with the same operator, and Accept sends visitors to VisitBinaryOperation.
 */
using System;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{

    class BinaryOperationTreeNode : ExpressionTreeNode
    {
        /// <summary>
        /// Fixed at construction; the Op property exposes it to the printer and to the copy
        /// comparer.
        /// </summary>
        private BinaryOperatorKind op_;

        public BinaryOperationTreeNode(BinaryOperatorKind op)
        {
            op_ = op;
        }

        /// <summary>
        /// Builds a node carrying only the operator; the new node starts with no children of its
        /// own.
        /// </summary>
        protected override ExpressionTreeNode Create()
        {
            return new BinaryOperationTreeNode(op_);
        }

        internal override void Accept(ExpressionNodeVisitor visitor)
        {
            visitor.VisitBinaryOperation(this);
        }

        public override object Evaluate(EvaluationContext context)
        {
            // The left operand is evaluated before the right one, and both are evaluated before
            // the operator is applied.
            var left = context.EvaluateToScalarValue(Children[0]);
            var right = context.EvaluateToScalarValue(Children[1]);

            try
            {
                return HDV.DoEvaluate(left, right, op_, context);
            }
            catch (OverflowException)
            {
                return Error.ERROR_NULL.WithComment(AMV.K(49948) /* "Operation caused an overflow." */);
            }
        }

        public override object EvaluateAsMatrix(EvaluationContext context)
        {
            var left = context.EvaluateToMatrixValue(Children[0]);
            var right = context.EvaluateToMatrixValue(Children[1]);

            try
            {
                return EvaluateMatrices(left, right, op_, context);
            }
            catch (OverflowException)
            {
                return Error.ERROR_NULL.WithComment(AMV.K(49948) /* "Operation caused an overflow." */);
            }
        }

        private object EvaluateMatrices(object left, object right, BinaryOperatorKind op, EvaluationContext context)
        {
            if (left is TWV)
            {
                var lm = (TWV)left;

                if (right is TWV)
                {
                    // both are matrices
                    var rm = (TWV)right;

                    // The result takes the larger size in each direction. For example, a 3x1
                    // operand and a 1x4 operand give a 3x4 grid, because GetMatrixValueItem
                    // repeats the single row and the single column.
                    int resultCols = Math.Max(lm.Columns, rm.Columns);
                    int resultRows = Math.Max(lm.Rows, rm.Rows);

                    var result = new Base[resultCols, resultRows];

                    for (int x = 0; x < resultCols; x++)
                    {
                        for (int y = 0; y < resultRows; y++)
                        {
                            var l = GetMatrixValueItem(lm, x, y);
                            var r = GetMatrixValueItem(rm, x, y);

                            // A position outside an operand that cannot be stretched becomes
                            // ERROR_NA. For example, a 2x2 grid with a 3x3 grid gives a 3x3 result
                            // whose third column and third row are ERROR_NA.
                            if (l != null && r != null)
                                result[x, y] = (Base)HDV.DoEvaluate(l, r, op, context);
                            else result[x, y] = Error.ERROR_NA;
                        }
                    }

                    return new TWV(result);
                }
                else
                { // right is scalar

                    // The scalar right operand is paired with each element of the left grid, so
                    // the result has the left grid's size.
                    var cols = lm.Columns;
                    var rows = lm.Rows;
                    var items = lm.Value;
                    var result = new Base[cols, rows];

                    for (int i = 0; i < cols; i++)
                        for (int j = 0; j < rows; j++)
                            result[i, j] = (Base)HDV.DoEvaluate(items[i, j], right, op, context);

                    return new TWV(result);
                }
            }
            else
            {
                if (right is TWV)
                {
                    // left is scalar
                    var rm = (TWV)right;

                    // Mirror of the branch above: the scalar left operand is paired with each
                    // element of the right grid.
                    var cols = rm.Columns;
                    var rows = rm.Rows;
                    var items = rm.Value;
                    var result = new Base[cols, rows];

                    for (int i = 0; i < cols; i++)
                        for (int j = 0; j < rows; j++)
                            result[i, j] = (Base)HDV.DoEvaluate(left, items[i, j], op, context);

                    return new TWV(result);
                }
                else
                {
                    // both are scalars
                    return HDV.DoEvaluate(left, right, op, context);
                }
            }
        }

        /// <summary>
        /// Reads the element at column ix and row iy. A dimension of size 1 is stretched to any
        /// index along it. An index past a larger dimension returns null, which EvaluateMatrices
        /// turns into ERROR_NA.
        /// </summary>
        private Base GetMatrixValueItem(TWV matrix, int ix, int iy)
        {
            if (ix >= matrix.Columns)
            {
                if (matrix.Columns == 1)
                    ix = 0;
                else
                    return null;
            }

            if (iy >= matrix.Rows)
            {
                if (matrix.Rows == 1)
                    iy = 0;
                else
                    return null;
            }

            return matrix.Value[ix, iy];
        }

        /// <summary>
        /// Read by ExpressionTreePrinter to choose the operator text and by FormulaCopyComparer to
        /// compare nodes.
        /// </summary>
        public BinaryOperatorKind Op
        {
            get { return op_; }
        }
    }
}
