/*
 * Rebuilds formula text from an expression tree by visiting it depth first and appending to one
 * StringBuilder, whose content Text returns. Each node writes its own opening and closing
 * parenthesis only when its Enclosed flag is set. Operators are written between or beside their
 * operands' text, and constants are formatted with the supplied culture. Operator and separator
 * strings come from keyed lookups through AMV.K. The builder is never cleared, so each formula
 * needs a new printer.
 */
using System;
using System.Text;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    class ExpressionTreePrinter : ExpressionNodeVisitor
    {
        private StringBuilder builder_;
        private IFormatProvider format_;
        /// <summary>
        /// Written between function arguments.
        /// </summary>
        private string separator_;

        public ExpressionTreePrinter(IFormatProvider formater)
        {
            format_ = formater;
            builder_ = new StringBuilder();
            // The cast requires the provider to return a NumberFormatInfo. The two branches make
            // the argument separator differ from the culture's decimal separator whenever the two
            // keyed strings differ from each other.
            var fmt = (System.Globalization.NumberFormatInfo)formater.GetFormat(typeof(System.Globalization.NumberFormatInfo));

            if (fmt.NumberDecimalSeparator == AMV.K(3262))
                separator_ = AMV.K(3265);
            else
                separator_ = AMV.K(3262);
        }

        public override void VisitReference(ReferenceExpressionNode expr)
        {
            AddParenthese(expr);
            builder_.Append(expr.CellRef.ToString());
            RemoveParenthese(expr);
        }

        public override void VisitNumber(ConstantExpressionNode expr)
        {
            AddParenthese(expr);

            // Text values are wrapped in quotes. Any quote inside the text is doubled.
            if (expr.Value is IxvoTran.Spreadsheet.Wpf.Expressions.Text)
            {
                // For example, the text He said "hi" is written as "He said ""hi""".
                builder_.AppendFormat("\"");
                builder_.Append(string.Format(format_, "{0}", expr.Value).Replace("\"", "\"\""));
                builder_.AppendFormat("\"");
            }
            else
                builder_.AppendFormat(format_, "{0}", expr.Value);

            RemoveParenthese(expr);
        }

        public override void VisitIdentifier(IdentifierTreeNode expr)
        {
            AddParenthese(expr);
            builder_.Append(expr.Identifier);
            RemoveParenthese(expr);
        }

        public override void VisitMatrix(MatrixExpressionNode expr)
        {
            AddParenthese(expr);

            builder_.Append("{");
            // Matrix elements arrive as one flat list. After every Columns-th element a semicolon
            // ends the row; otherwise the key-3265 string S separates elements. With Columns 2 and
            // four children the output is {a S b ; c S d}, without spaces.
            for (int i = 0; i < expr.Children.Count; i++)
            {
                expr.Children[i].Accept(this);
                if (i != expr.Children.Count - 1)
                {
                    if ((i + 1) % expr.Columns == 0)
                        builder_.Append(";");

                    else
                        builder_.Append(AMV.K(3265));
                }
            }
            builder_.Append("}");

            RemoveParenthese(expr);
        }

        public override void VisitBinaryOperation(BinaryOperationTreeNode expr)
        {
            AddParenthese(expr);

            // The output is left operand, operator text, right operand, with no spaces and no
            // precedence check, so only the Enclosed flags decide where parentheses appear.
            expr.Children[0].Accept(this);

            // An operator kind missing from this switch writes nothing between the operands.
            switch (expr.Op)
            {
                case BinaryOperatorKind.Equal:
                    builder_.Append(AMV.K(24681));
                    break;

                case BinaryOperatorKind.NotEqual:
                    builder_.Append(AMV.K(3259));
                    break;

                case BinaryOperatorKind.Greater:
                    builder_.Append(AMV.K(752));
                    break;

                case BinaryOperatorKind.GreaterEqual:
                    builder_.Append(AMV.K(808));
                    break;

                case BinaryOperatorKind.Less:
                    builder_.Append(AMV.K(848));
                    break;

                case BinaryOperatorKind.LessEqual:
                    builder_.Append(AMV.K(870));
                    break;

                case BinaryOperatorKind.Addition:
                    builder_.Append(AMV.K(4654));
                    break;

                case BinaryOperatorKind.Subtraction:
                    builder_.Append(AMV.K(50624));
                    break;

                case BinaryOperatorKind.Multiplication:
                    builder_.Append(AMV.K(904));
                    break;

                case BinaryOperatorKind.Division:
                    builder_.Append(AMV.K(1975));
                    break;

                case BinaryOperatorKind.Concatenation:
                    builder_.Append(AMV.K(16642));
                    break;

                case BinaryOperatorKind.Powering:
                    builder_.Append(AMV.K(780));
                    break;

                case BinaryOperatorKind.Intersection:
                    builder_.Append(AMV.K(50627));
                    break;
            }

            expr.Children[1].Accept(this);
            RemoveParenthese(expr);
        }

        public override void VisitUnaryOperation(UnaryExpressionNode expr)
        {
            AddParenthese(expr);

            // A postfix operator is written after its operand; every other unary operator is
            // written before it.
            if (expr.IsPostfix)
                expr.AcceptChildren(this);

            switch (expr.Op)
            {
                case UnaryOperatorKind.NEGATE:
                    builder_.Append(AMV.K(50624));
                    break;

                case UnaryOperatorKind.POSTFIX:
                    builder_.Append(AMV.K(31342));
                    break;

                case UnaryOperatorKind.UNARY_PLUS:
                    builder_.Append(AMV.K(4654));
                    break;
            }

            if (!expr.IsPostfix)
                expr.AcceptChildren(this);

            RemoveParenthese(expr);
        }

        /// <summary>
        /// Nothing is written, so an empty operand between two arguments leaves two separators side
        /// by side.
        /// </summary>
        public override void VisitEmptyOperand(EmptyOperandTreeNode emptyOp)
        {
        }

        public override void VisitFunction(FunctionCallTreeNode expr)
        {
            AddParenthese(expr);

            // The spelling as parsed is printed, not the uppercased Name, after passing through
            // Utilities.EscapeFunctionName.
            builder_.Append(Utilities.EscapeFunctionName(expr.OriginalName));
            builder_.Append("(");

            for (int i = 0; i < expr.Children.Count; i++)
            {
                expr.Children[i].Accept(this);

                if (i != expr.Children.Count - 1)
                    builder_.Append(separator_);
            }

            builder_.Append(")");
            RemoveParenthese(expr);
        }

        /// <summary>
        /// Always paired with RemoveParenthese around a node's own output, so the opening and
        /// closing parentheses enclose exactly that node's text.
        /// </summary>
        private void AddParenthese(ExpressionTreeNode expr)
        {
            if (expr.Enclosed)
                builder_.Append("(");
        }

        private void RemoveParenthese(ExpressionTreeNode expr)
        {
            if (expr.Enclosed)
                builder_.Append(")");
        }

        public string Text
        {
            get { return builder_.ToString(); }
        }
    }
}
