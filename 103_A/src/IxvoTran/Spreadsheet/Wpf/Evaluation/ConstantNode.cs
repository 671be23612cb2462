/*
 * Holds a literal value built from the formula text, such as a number or text, and returns that
 * same object every time it is evaluated.
 */
namespace IxvoTran.Spreadsheet.Wpf.Evaluation {
    internal class ConstantNode : ExpressionNode {
        private IxvoTran.Spreadsheet.Wpf.Expressions.Base value;
        public ConstantNode(IxvoTran.Spreadsheet.Wpf.Expressions.Base value) {
            this.value = value;
        }
        protected override ExpressionNode CreateCopy() {
            // The copy refers to the same value object; the value is not duplicated.
            return new ConstantNode(value);
        }
        public override void Accept(NodeVisitor visitor) {
            visitor.VisitConstant(this);
        }
        public override object Evaluate(EvaluationContext context) {
            return value;
        }
        public IxvoTran.Spreadsheet.Wpf.Expressions.Base Value {
            get {
                return value;
            }
        }
    }
}
