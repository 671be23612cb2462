using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;

namespace A
{
    /// <summary>
    /// Provides a correction scheme for expression trees.
    /// </summary>
    internal class ReferenceCorrector : AKV
    {
        private Func<IxvoTran.Spreadsheet.Wpf.CellRef, IxvoTran.Spreadsheet.Wpf.CellRef> correction;
        private HashSet<IxvoTran.Spreadsheet.Wpf.CellRef> dependencies;
        private bool causedChanges;

        public ReferenceCorrector(Func<IxvoTran.Spreadsheet.Wpf.CellRef, IxvoTran.Spreadsheet.Wpf.CellRef> mapping)
        {
            this.correction = mapping;
            this.dependencies = new HashSet<IxvoTran.Spreadsheet.Wpf.CellRef>();
            this.causedChanges = false;
        }

        public override void LF(CellReferenceNode value)
        {
            base.LF(value);

            IxvoTran.Spreadsheet.Wpf.CellRef previous = value.CellRef;
            // The node is updated in place; Equals detects the change, so a mapping that returns
            // an equal reference does not count as a change.
            value.CellRef = this.correction(value.CellRef);
            if (!object.Equals(previous, value.CellRef))
                this.causedChanges = true;

            this.dependencies.Add(value.CellRef);
        }

        /// <summary>
        /// Gets references to all cells used by this Expression.
        /// </summary>
        public IEnumerable<IxvoTran.Spreadsheet.Wpf.CellRef> Dependencies
        {
            get { return this.dependencies; }
        }

        /// <summary>
        /// Gets whether the correction changed any cell reference.
        /// </summary>
        public bool CausedChanges
        {
            get { return causedChanges; }
        }
    }
}
