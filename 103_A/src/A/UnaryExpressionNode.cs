/*
 * Evaluates a one-operand formula node by applying its UnaryOperatorKind to Children[0] through
 * HDV.DoEvaluate. Scalar evaluation reduces the operand to a scalar first. Matrix evaluation
 * applies the operator to each element of a TWV operand, or applies it once when the operand is
 * not a TWV. An OverflowException from any element yields ERROR_NULL with a comment in place of
 * the whole result.
 */
using System;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    class UnaryExpressionNode : ExpressionTreeNode
    {
        private UnaryOperatorKind op_;

        public UnaryExpressionNode(UnaryOperatorKind op)
        {
            op_ = op;
        }

        protected override ExpressionTreeNode Create()
        {
            return new UnaryExpressionNode(op_);
        }

        internal override void Accept(ExpressionNodeVisitor visitor)
        {
            visitor.VisitUnaryOperation(this);
        }

        public override object Evaluate(EvaluationContext context)
        {
            // Only the first child is read; any further children are ignored.
            var operand = context.EvaluateToScalarValue(Children[0]);

            try
            {
                return HDV.DoEvaluate(operand, op_, context);
            }
            catch (OverflowException)
            {
                return Error.ERROR_NULL.WithComment(AMV.K(49948) /* "Operation caused an overflow." */);
            }
        }

        public override object EvaluateAsMatrix(EvaluationContext context)
        {
            var operand = context.EvaluateToMatrixValue(Children[0]);

            try
            {
                return EvaluateMatrix(operand, op_, context);
            }
            catch (OverflowException)
            {
                return Error.ERROR_NULL.WithComment(AMV.K(49948) /* "Operation caused an overflow." */);
            }
        }

        private object EvaluateMatrix(object operand, UnaryOperatorKind op, EvaluationContext context)
        {
            if (operand is TWV)
            {
                var m = (TWV)operand;
                int cols = m.Columns;
                int rows = m.Rows;
                var items = m.Value;
                // The result keeps the operand's shape; for example, a 2x3 grid gives a 2x3 grid
                // of results.
                var result = new Base[cols, rows];

                for (int i = 0; i < cols; i++)
                    for (int j = 0; j < rows; j++)
                        result[i, j] = (Base)HDV.DoEvaluate(items[i, j], op, context);

                return new TWV(result);
            }
            else
                return HDV.DoEvaluate(operand, op, context);
        }

        public UnaryOperatorKind Op
        {
            get { return op_; }
        }

        /// <summary>
        /// True only for POSTFIX; ExpressionTreePrinter uses it to write the operator after the
        /// operand instead of before it.
        /// </summary>
        public bool IsPostfix
        {
            get { return op_ == UnaryOperatorKind.POSTFIX; }
        }
    }
}
