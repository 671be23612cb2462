using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Collections.Generic;

namespace A
{
    /// <summary>
    /// Provides access to dependency references.
    /// </summary>
    internal class ReferenceCollector : AKV
    {
        private Stack<OKV> path;
        private HashSet<IxvoTran.Spreadsheet.Wpf.CellRef> dependencies;
        private HashSet<string> identifiers;
        private bool isVolatile, isDynamic, isCustom;
    
        /// <summary>
        /// Constructs an instance.
        /// </summary>
        public ReferenceCollector()
        {
            path = new Stack<OKV>();
            dependencies = new HashSet<IxvoTran.Spreadsheet.Wpf.CellRef>();
            identifiers = new HashSet<string>();
            isVolatile = false;
            isDynamic = false;
            isCustom = false;
        }

        #region Visiting

        protected override void CF(OKV value)
        {
            // The path keeps the ancestors of the visited node, so a reference can see which
            // functions enclose it.
            path.Push(value);
            base.CF(value);
            path.Pop();
        }

        /// <inheritdoc />
        public override void LF(CellReferenceNode value)
        {
            base.LF(value);

            // A reference is skipped if any enclosing function answers true to HF, whatever the
            // nesting depth.
            foreach (var pni in path)
            {
                var fame = pni as BKV;
                if (fame != null)
                {
                    if (fame.HF())
                        return;
                }
            }

            dependencies.Add(value.CellRef);
        }

        public override void HF(JKV value)
        {
            base.HF(value);

            identifiers.Add(value.Identifier);
        }

        public override void IF(BKV value)
        {
            base.IF(value);
            if (value.XF())
                isVolatile = true;
            if (value.GF())
                isDynamic = true;
            if (value.OF())
                isCustom = true;
        }

        #endregion

        public IEnumerable<IxvoTran.Spreadsheet.Wpf.CellRef> Dependencies
        {
            get { return dependencies; }
        }

        public IEnumerable<string> Identifiers
        {
            get { return identifiers; }
        }

        /// <summary>
        /// Gets whether this expression contains functions that should be recalculated
        /// when spreadsheet is recalculated. The most common volatile function is NOW().
        /// </summary>
        public bool IsVolatile
        {
            get { return isVolatile; }
        }

        /// <summary>
        /// Gets whether this expression contains functions that should report dependencies
        /// to the parent cell expression, even though these dependencies might no longer exist.
        /// Examples for such functions are SUM(), AVERAGE() and SUMIF().
        /// </summary>
        public bool IsDynamic
        {
            get { return isDynamic; }
        }

        /// <summary>
        /// Gets whether this expression contains functions that are not documented in the core evaluator.
        /// </summary>
        public bool IsCustom
        {
            get { return isCustom; }
        }
    }
}
