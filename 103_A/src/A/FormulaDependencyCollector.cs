/*
 * Walks an expression tree to gather the cell references and identifier names a formula depends
 * on. It also records whether the formula calls any volatile, dynamic or custom function. A stack
 * of the nodes currently being descended lets each reference examine its ancestors. A reference at
 * any depth beneath a function whose Invariant() is true is not recorded. Results are sets, so
 * repeats merge under their element equality.
 */
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    class FormulaDependencyCollector : ExpressionNodeVisitor
    {
        private Stack<ExpressionTreeNode> parents_;
        private HashSet<CellRef> dependencies_;
        private HashSet<string> identifiers_;
        private bool isVolatile;
        private bool isDynamic;
        private bool isCustom;

        public FormulaDependencyCollector()
        {
            parents_ = new Stack<ExpressionTreeNode>();
            dependencies_ = new HashSet<CellRef>();
            identifiers_ = new HashSet<string>();
            isVolatile = false;
            isDynamic = false;
            isCustom = false;
        }

        /// <summary>
        /// The node is pushed before its children are visited and popped afterwards, so during a
        /// child's visit the stack holds exactly that child's ancestors, nearest on top.
        /// </summary>
        protected override void Iterate(ExpressionTreeNode expr)
        {
            parents_.Push(expr);
            base.Iterate(expr);
            ExpressionTreeNode popped = parents_.Pop();
        }

        public override void VisitReference(ReferenceExpressionNode expr)
        {
            base.VisitReference(expr);

            // base.VisitReference has already popped this node, so only ancestors are examined.
            // One invariant function anywhere above is enough to skip the reference.
            foreach (ExpressionTreeNode parent in parents_)
            {
                FunctionCallTreeNode func = parent as FunctionCallTreeNode;
                if (func != null)
                {
                    if (func.Invariant())
                        return;
                }
            }

            var added = dependencies_.Add(expr.CellRef);
        }

        public override void VisitIdentifier(IdentifierTreeNode expr)
        {
            base.VisitIdentifier(expr);
            var added = identifiers_.Add(expr.Identifier);
        }

        public override void VisitFunction(FunctionCallTreeNode expr)
        {
            base.VisitFunction(expr);

            // The flags only ever switch on, so one matching call anywhere in the tree sets them.
            if (expr.IsVolatile())
                isVolatile = true;

            if (expr.IsDynamic())
                isDynamic = true;

            if (expr.IsCustom())
                isCustom = true;
        }

        public IEnumerable<CellRef> Dependencies
        {
            get { return dependencies_; }
        }

        public IEnumerable<string> Identifiers
        {
            get { return identifiers_; }
        }

        public bool IsVolatile
        {
            get { return isVolatile; }
        }

        public bool IsDynamic
        {
            get { return isDynamic; }
        }

        public bool IsCustom
        {
            get { return isCustom; }
        }
    }
}
