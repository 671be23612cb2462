
namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// Represents a literal value in an expression tree.
    /// </summary>
    internal class LiteralNode : ExpressionTreeNode
    {
        private Base value;

        public LiteralNode(Base value)
        {
            // The value is held by reference; Clone shares the same Base instance rather than
            // copying it.
            this.value = value;
        }

        /// <summary>
        /// Creates a new instance of ExpressionTreeNode.
        /// </summary>
        protected override ExpressionTreeNode Create()
        {
            return new LiteralNode(this.value);
        }

        /// <summary>
        /// Gets the value of the contained Literal.
        /// </summary>
        public Base Value
        {
            get { return this.value; }
        }

        /// <summary>
        /// Allows the visitor to perform an operation on this node without having to determine its exact type.
        /// </summary>
        internal override void AcceptVisitor(ExpressionTreeVisitor visitor)
        {
            visitor.VisitLiteralNode(this);
        }

        /// <summary>
        /// Returns the encapsulated value.
        /// </summary>
        public override object Evaluate(EvaluationContext context)
        {
            // The literal is returned directly; the context is not used.
            return this.value;
        }
    }
}
