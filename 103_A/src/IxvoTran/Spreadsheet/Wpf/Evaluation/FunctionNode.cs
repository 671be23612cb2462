/*
 * Evaluates a function call by handing the function's name and its unevaluated child nodes to the
 * context, which invokes it. The name is stored both as written and upper-cased, and the
 * ExpressionEvaluator lookups use the upper-cased form, so they do not depend on case. Scoped
 * functions are wrapped in EnterFunction and ExitFunction calls on the context.
 */
using System;

namespace IxvoTran.Spreadsheet.Wpf.Evaluation {
    internal class FunctionNode : ExpressionNode {
        private string originalName;
        private string name;
        public FunctionNode(string name) {
            originalName = name;
            // ToUpperInvariant ignores culture-specific casing rules, so "sum" and "SUM" give the
            // same name under any culture.
            this.name = name.ToUpperInvariant();
        }
        protected override ExpressionNode CreateCopy() {
            // The copy is built from the original name, so its OriginalName keeps the casing.
            return new FunctionNode(originalName);
        }
        public override void Accept(NodeVisitor visitor) {
            visitor.VisitFunction(this);
        }
        public override object Evaluate(EvaluationContext context) {
            if (IsScoped()) {
                context.EnterFunction();
            }
            // The finally block runs ExitFunction even if the invocation throws, so every
            // EnterFunction made here is matched by an exit.
            try {
                return context.InvokeFunction(context, name, Children);
            } finally {
                if (IsScoped()) {
                    context.ExitFunction();
                }
            }
        }
        public bool IsScoped() {
            return ExpressionEvaluator.IsScopedFunction(name);
        }
        public bool IsVolatile() {
            return ExpressionEvaluator.IsVolatileFunction(name);
        }
        public bool TakesReferences() {
            return ExpressionEvaluator.IsReferenceFunction(name);
        }
        public bool IsArrayFunction() {
            return ExpressionEvaluator.IsArrayFunction(name);
        }
        public string OriginalName {
            get {
                return originalName;
            }
        }
        public string Name {
            get {
                return name;
            }
        }
    }
}
