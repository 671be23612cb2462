
namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// Represents a function call in an expression tree.
    /// </summary>
    internal class FunctionCallNode : ExpressionTreeNode
    {
        private string originalName;
        private string name;

        /// <param name="name">Function name.</param>
        public FunctionCallNode(string name)
        {
            this.originalName = name;
            // The name is upper-cased with the invariant culture; lookups and the comparer use this
            // form, while OriginalName keeps the casing for display.
            this.name = name.ToUpperInvariant();
        }

        /// <summary>
        /// Creates a new instance of FunctionCallNode.
        /// </summary>
        protected override ExpressionTreeNode Create()
        {
            // Passing the original name keeps the clone's OriginalName casing.
            return new FunctionCallNode(this.originalName);
        }

        /// <summary>
        /// Gets the function name as originally specified.
        /// </summary>
        public string OriginalName
        {
            get { return this.originalName; }
        }

        /// <summary>
        /// Gets the name of the function this node represents.
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Allows the visitor to perform an operation on this node without having to determine its exact type.
        /// </summary>
        internal override void AcceptVisitor(ExpressionTreeVisitor visitor)
        {
            visitor.VisitFunctionCallNode(this);
        }

        /// <summary>
        /// Evaluates the specified function.
        /// </summary>
        public override object Evaluate(EvaluationContext context)
        {
            // IsInvariant is checked on entry and exit by the same name, so Enter and Leave always
            // pair, and finally keeps them paired even when the call throws.
            if (IsInvariant())
                context.EnterInvariant();
            try
            {
                return context.InvokeFunction(context, this.name, this.Children);
            }
            finally
            {
                if (IsInvariant())
                    context.LeaveInvariant();
            }
        }

        /// <summary>
        /// Whether this function requires that an identical call within the same EvaluationContext
        /// should only be evaluated once.
        /// </summary>
        public bool IsInvariant()
        {
            return CoreEvaluator.IsInvariant(this.name);
        }

        /// <summary>
        /// Whether this node represents a volatile function.
        /// </summary>
        public bool IsVolatile()
        {
            return CoreEvaluator.IsVolatile(this.name);
        }

        /// <summary>
        /// Whether this node represents a dynamic function.
        /// </summary>
        public bool IsDynamic()
        {
            return CoreEvaluator.IsDynamic(this.name);
        }

        /// <summary>
        /// Whether this node represents a custom function.
        /// </summary>
        public bool IsCustom()
        {
            return CoreEvaluator.IsCustom(this.name);
        }
    }
}
