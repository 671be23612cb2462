/*
 * Supplies a default walk over expression trees: each per-kind Visit method calls VisitNode, which
 * passes the visitor to each child's AcceptVisitor, and that dispatches back to the matching Visit
 * method. A subclass overriding a Visit method without calling the base stops the walk below that
 * node.
 */
namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal abstract class ExpressionTreeVisitor
	{
		protected ExpressionTreeVisitor()
		{
		}

		protected virtual void VisitNode(ExpressionTreeNode node)
		{
			node.AcceptChildren(this);
		}

		public virtual void VisitReferenceNode(ReferenceNode node)
		{
			VisitNode(node);
		}

		public virtual void VisitLiteralNode(LiteralNode node)
		{
			VisitNode(node);
		}

		public virtual void VisitIdentifierNode(IdentifierNode node)
		{
			VisitNode(node);
		}

		public virtual void VisitMatrixNode(MatrixNode node)
		{
			VisitNode(node);
		}

		public virtual void VisitBinaryOpNode(BinaryOpNode node)
		{
			VisitNode(node);
		}

		public virtual void VisitUnaryOpNode(UnaryOpNode node)
		{
			VisitNode(node);
		}

		public virtual void VisitMissingParamNode(MissingParamNode node)
		{
			VisitNode(node);
		}

		public virtual void VisitFunctionCallNode(FunctionCallNode node)
		{
			VisitNode(node);
		}
	}
}
