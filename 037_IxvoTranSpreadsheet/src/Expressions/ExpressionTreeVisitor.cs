namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// Implements the visitor pattern for Expression Tree nodes.
    /// </summary>
    internal abstract class ExpressionTreeVisitor
    {
        /// <summary>
        /// Creates a new instance of ExpressionTreeVisitor.
        /// </summary>
        protected ExpressionTreeVisitor()
        {
        }

        /// <summary>
        /// Called by all Visit* methods in this class; calls visitNode on all child nodes.
        /// </summary>
        protected virtual void VisitNode(ExpressionTreeNode node)
        {
            // The traversal is depth-first in child order; an override that skips the base call
            // also skips the node's subtree.
            node.AcceptChildren(this);
        }

        /// <summary>
        /// Called when a reference node is visited.
        /// </summary>
        public virtual void VisitReferenceNode(ReferenceNode node)
        {
            VisitNode(node);
        }

        /// <summary>
        /// Called when a literal node is visited.
        /// </summary>
        public virtual void VisitLiteralNode(LiteralNode node)
        {
            VisitNode(node);
        }

        /// <summary>
        /// Called when an identifier node is visited.
        /// </summary>
        public virtual void VisitIdentifierNode(IdentifierNode node)
        {
            VisitNode(node);
        }

        /// <summary>
        /// Called when a matrix node is visited.
        /// </summary>
        public virtual void VisitMatrixNode(MatrixNode node)
        {
            VisitNode(node);
        }

        /// <summary>
        /// Called when a binary operator node is visited.
        /// </summary>
        public virtual void VisitBinaryOpNode(BinaryOpNode node)
        {
            VisitNode(node);
        }

        /// <summary>
        /// Called when a unary operator node is visited.
        /// </summary>
        public virtual void VisitUnaryOpNode(UnaryOpNode node)
        {
            VisitNode(node);
        }

        /// <summary>
        /// Called when a missing parameter node is visited.
        /// </summary>
        public virtual void VisitMissingParamNode(MissingParamNode node)
        {
            VisitNode(node);
        }

        /// <summary>
        /// Called when a function call node is visited.
        /// </summary>
        public virtual void VisitFunctionCallNode(FunctionCallNode node)
        {
            VisitNode(node);
        }
    }
}
