/*
 * Evaluates a prefix plus, a prefix minus or a postfix percent by computing the single child and
 * passing it to Operators.Apply.
 */
using System;

namespace IxvoTran.Spreadsheet.Wpf.Evaluation {
    internal class UnaryOperatorNode : ExpressionNode {
        private UnaryOperator op;
        public UnaryOperatorNode(UnaryOperator op) {
            this.op = op;
        }
        protected override ExpressionNode CreateCopy() {
            return new UnaryOperatorNode(op);
        }
        public override void Accept(NodeVisitor visitor) {
            visitor.VisitUnaryOperator(this);
        }
        public override object Evaluate(EvaluationContext context) {
            object operand = context.Evaluate(Children[0]);
            try {
                // An overflow in Operators.Apply becomes an InvalidNumber error value. An
                // exception from evaluating the operand itself is raised outside this try block.
                return Operators.Apply(operand, op, context);
            } catch (OverflowException) {
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.InvalidNumber.WithMessage(Strings.Get(49573));
            }
        }
        public UnaryOperator Op {
            get {
                return op;
            }
        }
        /// <summary>
        /// Percent is the only operator that follows its operand; every other operator comes before
        /// it.
        /// </summary>
        public bool IsPostfix {
            get {
                return op == UnaryOperator.Percent;
            }
        }
    }
}
