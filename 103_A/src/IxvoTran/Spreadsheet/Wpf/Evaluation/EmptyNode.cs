/*
 * Created for a null syntax node. It carries no data, has no children, and always evaluates to
 * null.
 */
namespace IxvoTran.Spreadsheet.Wpf.Evaluation {
    internal class EmptyNode : ExpressionNode {
        public EmptyNode() {
        }
        protected override ExpressionNode CreateCopy() {
            return new EmptyNode();
        }
        public override void Accept(NodeVisitor visitor) {
            visitor.VisitEmpty(this);
        }
        public override object Evaluate(EvaluationContext context) {
            return null;
        }
    }
}
