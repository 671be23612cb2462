/*
 * Wraps a cell reference as a tree node whose evaluation returns the stored Reference itself
 * rather than the cell's value, so callers such as ToReferenceOrValue decide how to resolve it.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    /// <summary>
    /// Represents a cell reference in an evaluation tree.
    /// </summary>
    internal class CellReferenceNode : OKV
    {
        private Reference reference;

        public CellReferenceNode(IxvoTran.Spreadsheet.Wpf.CellRef cellRef)
        {
            this.reference = new Reference(cellRef);
        }

        protected override OKV VF()
        {
            return new CellReferenceNode(CellRef);
        }

        public override void CF(AKV visitor)
        {
            visitor.LF(this);
        }

        public override object LF(FormulaEvaluationContext evaluator)
        {
            return this.reference;
        }

        public IxvoTran.Spreadsheet.Wpf.CellRef CellRef
        {
            get
            {
                return this.reference.Value;
            }
            set
            {
                // A fresh Reference is built instead of changing the old one, so a Reference
                // already returned by LF keeps its previous value.
                this.reference = new Reference(value);
            }
        }
    }
}
