/*
 * Stands for an operand slot whose parse node was null. The tree builder creates it, Evaluate
 * returns null, and the printer writes nothing for it.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{

    class EmptyOperandTreeNode : ExpressionTreeNode
    {
        public EmptyOperandTreeNode()
        {
        }

        protected override ExpressionTreeNode Create()
        {
            return new EmptyOperandTreeNode();
        }

        internal override void Accept(ExpressionNodeVisitor visitor)
        {
            visitor.VisitEmptyOperand(this);
        }

        public override object Evaluate(EvaluationContext context)
        {
            return null;
        }
    }
}
