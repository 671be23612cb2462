using System;
using System.Collections.Generic;
using System.Globalization;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    /// <summary>
    /// Represents an expression, that could be used within a spreadsheet cell,
    /// or within a spreadsheet expression-based formatting rule.
    /// </summary>
    internal class FormulaExpression
    {
        private OKV node;

        private IList<IxvoTran.Spreadsheet.Wpf.CellRef> dependencies;

        private IList<string> identifiers;

        private bool isVolatile, isDynamic, isCustom;

        /// <summary>
        /// Constructs an Expression from the provided parse tree.
        /// </summary>
        /// <param name="parser">Root of the parse tree.</param>
        /// <param name="formatProvider">Format used to read numbers.</param>
        public FormulaExpression(IIV parser, IFormatProvider formatProvider)
        {
            EvaluationTreeBuilder treeCreator = new EvaluationTreeBuilder(formatProvider);
            // The parse tree is walked with the tree builder, and the finished root is read from
            // Tree once the walk is done.
            parser.K(treeCreator);
            this.node = treeCreator.Tree;

            Analyze();
        }

        #region Construction

        /// <summary>
        /// Constructs an Expression using the evaluation tree.
        /// </summary>
        /// <param name="node">Root of the evaluation tree.</param>
        public FormulaExpression(OKV node)
        {
            this.node = node;
            Analyze();
        }

        private void Analyze()
        {
            // A null tree skips analysis, which leaves dependencies and identifiers null.
            if (node == null)
                return;
 
            ReferenceCollector x = new ReferenceCollector();
            node.CF(x);
            dependencies = new List<IxvoTran.Spreadsheet.Wpf.CellRef>(x.Dependencies);
            this.identifiers = new List<string>(x.Identifiers);
            isVolatile = x.IsVolatile;
            isDynamic = x.IsDynamic;
            isCustom = x.IsCustom;
        }

        #endregion

        /// <summary>
        /// Returns a clone of this Expression.
        /// </summary>
        public FormulaExpression Clone()
        {
            // The cloned tree is analysed again in the constructor, and then the lists are copied
            // over from this instance.
            FormulaExpression clone = new FormulaExpression(node.FF());
            clone.dependencies = new List<IxvoTran.Spreadsheet.Wpf.CellRef>(this.dependencies);
            clone.identifiers = new List<string>(this.identifiers);
            clone.isVolatile = isVolatile;
            clone.isDynamic = isDynamic;
            clone.isCustom = isCustom;
            return clone;
        }

        /// <summary>
        /// Gets string representation of this expression.
        /// </summary>
        public override string ToString()
        {
            return this.ToInvariantString();
        }

        public string ToString(IFormatProvider formatProvider)
        {
            PIV treeText = new PIV(formatProvider);
            this.node.CF(treeText);
            return string.Format(VWV.V(9042), treeText.Text);
        }

        /// <summary>
        /// Gets invariant string representation of this expression.
        /// </summary>
        public string ToInvariantString()
        {
            PIV treeText = new PIV(CultureInfo.InvariantCulture);
            this.node.CF(treeText);
            return string.Format(VWV.V(9042), treeText.Text);
        }

        public object Evaluate(FormulaEvaluationContext evaluator)
        {
            try
            {
                var result = evaluator.ToValueAll(this.node);
                // A formula that is just a reference to an empty cell gives 0, not Blank, so =A1
                // on an empty A1 shows 0.
                if (this.node is CellReferenceNode)
                {
                    if (result == Blank.Instance)
                        result = new Number(0d);
                }

                return result;
            }
            catch
            {
                /* Overflows, divisions by zero, etc. */
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.HF;
            }
        }

        public object EvaluateReference(FormulaEvaluationContext evaluator)
        {
            try
            {
                return evaluator.EvaluateNode(this.node);
            }
            catch
            {
                /* Overflows, divisions by zero, etc. */
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.HF;
            }
        }

        public object EvaluateArray(FormulaEvaluationContext evaluator)
        {
            try
            {
                return evaluator.ToArray(this.node);
            }
            catch
            {
                /* Overflows, divisions by zero, etc. */
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.HF;
            }
        }

        public bool UpdateReferences(Func<IxvoTran.Spreadsheet.Wpf.CellRef, IxvoTran.Spreadsheet.Wpf.CellRef> change)
        {
            // The mapping rewrites the tree in place. Dependencies are rebuilt from the new
            // references, while identifiers and the flags are left as they were.
            ReferenceCorrector x = new ReferenceCorrector(change);
            node.CF(x);
            dependencies = new List<IxvoTran.Spreadsheet.Wpf.CellRef>(x.Dependencies);
            // True if at least one reference was changed by the mapping.
            return x.CausedChanges;
        }

        public IList<IxvoTran.Spreadsheet.Wpf.CellRef> GetDependencies()
        {
            return this.dependencies;
        }

        public IList<string> GetIdentifiers()
        {
            return this.identifiers;
        }

        /// <summary>
        /// Gives the shared column/row shift, or null when the trees differ in any other way or
        /// their references shift by different amounts.
        /// </summary>
        public ReferenceOffset<int> GetOffset(FormulaExpression another)
        {
            return new EvaluationTreeComparer().GetDistance(this.node, another.node);
        }

        /// <summary>
        /// Gets whether this expression contains functions that should be recalculated
        /// when spreadsheet is recalculated. The most common volatile function is NOW().
        /// </summary>
        public bool IsVolatile
        {
            get
            {
                return isVolatile;
            }
        }

        /// <summary>
        /// Gets whether this expression contains functions that should report dependencies
        /// to the parent cell expression, even though these dependencies might no longer exist.
        /// Examples for such functions are SUM(), AVERAGE() and SUMIF().
        /// </summary>
        public bool IsDynamic
        {
            get
            {
                return isDynamic;
            }
        }

        /// <summary>
        /// Gets whether this expression contains functions that are not documented in the core evaluator.
        /// </summary>
        public bool IsCustom
        {
            get
            {
                return isCustom;
            }
        }
    }
}
