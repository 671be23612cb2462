/*
 * Rewrites every cell reference in an expression tree in place by passing it through a supplied
 * function. Each resulting reference is recorded in a set, and any reference that changed is
 * noted.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    class ReferenceTranslator : ExpressionNodeVisitor
    {
        private Func<CellRef, CellRef> translator_;
        private HashSet<CellRef> dependencies_;
        private bool causedChanges_;

        public ReferenceTranslator(Func<CellRef, CellRef> translator)
        {
            translator_ = translator;
            dependencies_ = new HashSet<CellRef>();
        }

        public override void VisitReference(ReferenceExpressionNode expr)
        {
            base.VisitReference(expr);

            CellRef old = expr.CellRef;
            expr.CellRef = translator_(expr.CellRef);
            // Change is judged with object.Equals, so a translator that returns a new but equal
            // reference does not count as a change.
            if (!object.Equals(old, expr.CellRef))
                causedChanges_ = true;

            // The set collects the translated references, not the originals.
            var added = dependencies_.Add(expr.CellRef);
        }

        public IEnumerable<CellRef> Dependencies
        {
            get { return dependencies_; }
        }

        public bool CausedChanges
        {
            get { return causedChanges_; }
        }
    }
}
