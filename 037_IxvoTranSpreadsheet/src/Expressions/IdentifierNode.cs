
namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// Represents a named value (like a defined name, or a reference to another sheet) in an expression tree.
    /// </summary>
    internal class IdentifierNode : ExpressionTreeNode
    {
        private string identifier;

        public IdentifierNode(string identifier)
        {
            // The text is kept as written; matching against other names happens in the context and
            // the comparer.
            this.identifier = identifier;
        }

        /// <summary>
        /// Creates a new instance of IdentifierNode.
        /// </summary>
        protected override ExpressionTreeNode Create()
        {
            return new IdentifierNode(this.identifier);
        }

        /// <summary>
        /// Gets the identifier contained in this node.
        /// </summary>
        public string Identifier
        {
            get { return this.identifier; }
        }

        /// <summary>
        /// Allows the visitor to perform an operation on this node without having to determine its exact type.
        /// </summary>
        internal override void AcceptVisitor(ExpressionTreeVisitor visitor)
        {
            visitor.VisitIdentifierNode(this);
        }

        /// <summary>
        /// Requests an evaluation of the identifier.
        /// </summary>
        public override object Evaluate(EvaluationContext context)
        {
            // Resolution is entirely up to the context, so the same node can give different values
            // in different contexts.
            return context.EvaluateIdentifier(context, this.identifier);
        }
    }
}
