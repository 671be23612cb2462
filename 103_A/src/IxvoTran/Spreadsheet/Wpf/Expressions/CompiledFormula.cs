/*
 * Wraps a parsed formula tree with facts gathered from it once: the cell references it depends on,
 * the identifiers it names, and its volatile, dynamic and custom flags. Both constructors end in
 * Analyze, which walks the tree with an FUD visitor and copies its results. Evaluation is
 * delegated to a FormulaEvaluationContext, and any exception becomes Error.NB. UpdateReferences
 * rewrites references inside the tree but refreshes only the dependency list.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
    class CompiledFormula
    {
        private FormulaTreeNode tree;
        private IList<IxvoTran.Spreadsheet.Wpf.CellRef> dependencies;
        private IList<string> identifiers;
        private bool isVolatile;
        private bool isDynamic;
        private bool isCustom;

        /// <summary>
        /// The syntax pushes itself into a ParseTreeExtractor, and the extractor's finished Tree
        /// becomes this formula's root. The format provider is passed only to the extractor.
        /// </summary>
        public CompiledFormula(TUD syntax, IFormatProvider formatProvider)
        {
            ParseTreeExtractor builder = new ParseTreeExtractor(formatProvider);
            syntax.U(builder);

            this.tree = builder.Tree;
            Analyze();
        }

        public CompiledFormula(FormulaTreeNode tree)
        {
            this.tree = tree;
            Analyze();
        }

        /// <summary>
        /// With a null tree the lists stay null and the flags stay false. The analyzer's
        /// collections are copied into new lists, so later changes to them do not reach this
        /// formula.
        /// </summary>
        private void Analyze()
        {
            if (tree == null)
                return;

            FUD analyzer = new FUD();
            tree.Accept(analyzer);

            this.dependencies = new List<IxvoTran.Spreadsheet.Wpf.CellRef>(analyzer.Dependencies);
            this.identifiers = new List<string>(analyzer.Identifiers);
            isVolatile = analyzer.IsVolatile;
            isDynamic = analyzer.IsDynamic;
            isCustom = analyzer.IsCustom;
        }

        /// <summary>
        /// The constructor re-analyzes the cloned tree, but the initializer then overwrites those
        /// results with copies of this instance's lists and flags. A clone therefore keeps the
        /// dependencies as UpdateReferences last set them.
        /// </summary>
        public CompiledFormula Clone()
        {
            return new CompiledFormula(tree.Clone())
            {
                dependencies = new List<IxvoTran.Spreadsheet.Wpf.CellRef>(dependencies),
                identifiers = new List<string>(identifiers),
                isVolatile = isVolatile,
                isDynamic = isDynamic,
                isCustom = isCustom
            };
        }

        public override string ToString()
        {
            return ToInvariantString();
        }

        public string ToString(IFormatProvider formatProvider)
        {
            LUD writer = new LUD(formatProvider);
            this.tree.Accept(writer);
            return string.Format(OED.K(9042), writer.Text);
        }

        public string ToInvariantString()
        {
            LUD writer = new LUD(System.Globalization.CultureInfo.InvariantCulture);
            this.tree.Accept(writer);
            return string.Format(OED.K(9042), writer.Text);
        }

        /// <summary>
        /// Uses ResolveValue, so a reference result is read as the cell's value. If the whole
        /// formula is a single reference, such as =A1 with A1 empty, the result is Number 0 instead
        /// of Blank.
        /// </summary>
        public object Evaluate(FormulaEvaluationContext context)
        {
            try
            {
                object result = context.ResolveValue(this.tree);
                if (this.tree is FormulaReferenceNode)
                {
                    if (result == Blank.Instance)
                        result = new Number(0);
                }
                return result;
            }
            catch
            {
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.NB;
            }
        }

        /// <summary>
        /// Unlike Evaluate, this returns the root's result without dereferencing it, so a reference
        /// stays a reference.
        /// </summary>
        public object EvaluateNode(FormulaEvaluationContext context)
        {
            try
            {
                return context.EvaluateNode(this.tree);
            }
            catch
            {
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.NB;
            }
        }

        /// <summary>
        /// Returns the context's array of values: one element per cell for a reference root, or a
        /// single element otherwise.
        /// </summary>
        public object EvaluateArray(FormulaEvaluationContext context)
        {
            try
            {
                return context.ResolveValues(this.tree);
            }
            catch
            {
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.NB;
            }
        }

        /// <summary>
        /// The visitor passes each reference through update. Only the dependency list is rebuilt;
        /// identifiers and flags keep the values from Analyze. The return value tells whether any
        /// reference changed.
        /// </summary>
        public bool UpdateReferences(Func<CellRef, CellRef> update)
        {
            UUD updater = new UUD(update);
            this.tree.Accept(updater);

            this.dependencies = new List<IxvoTran.Spreadsheet.Wpf.CellRef>(updater.Dependencies);
            return updater.CausedChanges;
        }

        /// <summary>
        /// Returns the stored list itself, so a caller that changes it alters this formula's
        /// dependencies.
        /// </summary>
        public IList<IxvoTran.Spreadsheet.Wpf.CellRef> GetDependencies()
        {
            return dependencies;
        }

        public IList<string> GetIdentifiers()
        {
            return identifiers;
        }

        public KUD<int> Compare(CompiledFormula other)
        {
            return new NUD().K(tree, other.tree);
        }

        public bool IsVolatile { get { return isVolatile; } }
        public bool IsDynamic { get { return isDynamic; } }
        public bool IsCustom { get { return isCustom; } }
    }
}
