/*
 * Evaluates a one-operand operator. The first child is resolved to a plain value, references
 * included, and then IOV.V applies the operator. An OverflowException becomes an error value,
 * while other exceptions propagate to the caller.
 */
using System;

namespace A
{
    /// <summary>
    /// Represents a unary operator in an evaluation tree.
    /// </summary>
    internal class UnaryOperatorNode : OKV
    {
        private ZKV op;

        public UnaryOperatorNode(ZKV op)
        {
            this.op = op;
        }

        protected override OKV VF()
        {
            return new UnaryOperatorNode(this.op);
        }

        public override void CF(AKV visitor)
        {
            visitor.OF(this);
        }

        public override object LF(FormulaEvaluationContext evaluator)
        {
            object operand = evaluator.ToValueAll(Children[0]);
            try
            {
                return IOV.V(operand, this.op, evaluator);
            }
            catch (OverflowException)
            {
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.XF.TC(VWV.V(49530));
            }
        }

        public ZKV Op
        {
            get
            {
                return this.op;
            }
        }

        public bool IsPostfix
        {
            get
            {
                // Only ZKV.O, the operator built for MF tokens, counts as postfix.
                return this.op == ZKV.O;
            }
        }
    }
}
