
namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// Represents an absent parameter in an expressions tree.
    /// </summary>
    internal class MissingParamNode : ExpressionTreeNode
    {
        public MissingParamNode()
        {
        }

        /// <summary>
        /// Creates a new instance of MissingParamNode.
        /// </summary>
        protected override ExpressionTreeNode Create()
        {
            return new MissingParamNode();
        }

        /// <summary>
        /// Allows the visitor to perform an operation on this node without having to determine its exact type.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">If visitor is null/nothing.</exception>
        internal override void AcceptVisitor(ExpressionTreeVisitor visitor)
        {
            visitor.VisitMissingParamNode(this);
        }

        /// <summary>
        /// Returns null.
        /// </summary>
        public override object Evaluate(EvaluationContext context)
        {
           // A missing argument evaluates to null, so function implementations must treat null as
           // an omitted parameter.
           return null;
        }
    }
}
