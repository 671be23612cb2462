/*
 * Evaluates a binary operator: it computes the left child and then the right child, and passes
 * both to Operators.Apply together with the operator and the context.
 */
using System;

namespace IxvoTran.Spreadsheet.Wpf.Evaluation {
    internal class BinaryOperatorNode : ExpressionNode {
        private BinaryOperator op;
        public BinaryOperatorNode(BinaryOperator op) {
            this.op = op;
        }
        protected override ExpressionNode CreateCopy() {
            return new BinaryOperatorNode(op);
        }
        public override void Accept(NodeVisitor visitor) {
            visitor.VisitBinaryOperator(this);
        }
        public override object Evaluate(EvaluationContext context) {
            object left = context.Evaluate(Children[0]);
            object right = context.Evaluate(Children[1]);
            try {
                return Operators.Apply(left, right, op, context);
            } catch (OverflowException) {
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.InvalidNumber.WithMessage(Strings.Get(49573));
            }
        }
        public BinaryOperator Op {
            get {
                return op;
            }
        }
    }
}
