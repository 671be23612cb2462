/*
 * Wraps a cell or range address in a Reference value. Evaluation returns that Reference itself and
 * does not read any cell contents.
 */
namespace IxvoTran.Spreadsheet.Wpf.Evaluation {
    internal class ReferenceNode : ExpressionNode {
        private IxvoTran.Spreadsheet.Wpf.Expressions.Reference reference;
        public ReferenceNode(IxvoTran.Spreadsheet.Wpf.CellRef cellRef) {
            reference = new IxvoTran.Spreadsheet.Wpf.Expressions.Reference(cellRef);
        }
        protected override ExpressionNode CreateCopy() {
            return new ReferenceNode(CellRef);
        }
        public override void Accept(NodeVisitor visitor) {
            visitor.VisitReference(this);
        }
        public override object Evaluate(EvaluationContext context) {
            return reference;
        }
        public IxvoTran.Spreadsheet.Wpf.CellRef CellRef {
            get {
                return reference.Value;
            }
            // Setting CellRef replaces the wrapped Reference with a new one, so a Reference that
            // Evaluate returned earlier is not changed by this setter.
            set {
                reference = new IxvoTran.Spreadsheet.Wpf.Expressions.Reference(value);
            }
        }
    }
}
