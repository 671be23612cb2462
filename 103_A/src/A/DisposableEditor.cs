/*
 * Passes a workbook view and an HBP to the BOP base and keeps the formula-mode flag given at
 * construction.
 */
namespace A {
    using IxvoTran.Spreadsheet.Wpf;

    internal class DisposableEditor : BOP {
        private bool formulaMode;

        protected internal DisposableEditor(WorkbookView view, HBP execs, bool formulaMode)
            : base(view, execs) {
            this.formulaMode = formulaMode;
        }
    }
}
