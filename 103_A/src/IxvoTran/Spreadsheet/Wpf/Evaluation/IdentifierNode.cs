/*
 * Holds a name from the formula and resolves it on each evaluation by asking the context through
 * EvaluateIdentifier. The node keeps no result of its own.
 */
namespace IxvoTran.Spreadsheet.Wpf.Evaluation {
    internal class IdentifierNode : ExpressionNode {
        private string identifier;
        public IdentifierNode(string identifier) {
            this.identifier = identifier;
        }
        protected override ExpressionNode CreateCopy() {
            return new IdentifierNode(identifier);
        }
        public override void Accept(NodeVisitor visitor) {
            visitor.VisitIdentifier(this);
        }
        public override object Evaluate(EvaluationContext context) {
            return context.EvaluateIdentifier(context, identifier);
        }
        public string Identifier {
            get {
                return identifier;
            }
        }
    }
}
