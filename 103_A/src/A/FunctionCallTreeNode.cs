/*
 * Represents a call to a named function. It keeps the name as written for printing, and an
 * uppercased copy for evaluation, comparison and the classification queries. Evaluate passes the
 * uppercased name and the unevaluated children to the context's InvokeFunction. When the function
 * is invariant, the call is bracketed by EnterInvariant and LeaveInvariant. Each classification
 * query asks SBV about the uppercased name.
 */
using System;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    class FunctionCallTreeNode : ExpressionTreeNode
    {
        private string name_;
        private string upperName_;

        public FunctionCallTreeNode(string name)
        {
            name_ = name;
            // string.ToUpper follows the current culture, so the uppercased form is computed under
            // the culture active at construction.
            upperName_ = name.ToUpper();
        }

        protected override ExpressionTreeNode Create()
        {
            // The copy is built from the original name, so it keeps the spelling that
            // OriginalName returns.
            return new FunctionCallTreeNode(name_);
        }

        internal override void Accept(ExpressionNodeVisitor visitor)
        {
            visitor.VisitFunction(this);
        }

        public override object Evaluate(EvaluationContext context)
        {
            bool invariant = Invariant();
            if (invariant)
                context.EnterInvariant();

            // The finally block runs LeaveInvariant even when the call throws, keeping it paired
            // with EnterInvariant.
            try
            {
                return context.InvokeFunction(context, upperName_, Children);
            }
            finally
            {
                if (invariant)
                    context.LeaveInvariant();
            }
        }

        public bool Invariant()
        {
            return SBV.IsInvariant(upperName_);
        }

        public bool IsVolatile()
        {
            return SBV.IsVolatile(upperName_);
        }

        public bool IsDynamic()
        {
            return SBV.IsDynamic(upperName_);
        }

        public bool IsCustom()
        {
            return SBV.IsCustom(upperName_);
        }

        public string OriginalName
        {
            get { return name_; }
        }

        public string Name
        {
            get { return upperName_; }
        }
    }
}
