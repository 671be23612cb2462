/*
 * Base for walks over expression trees. Each node's Accept calls the matching Visit method, and
 * every default Visit calls Iterate, which hands the visitor to the node's children through
 * AcceptChildren. A subclass overrides only the Visit methods it needs, and calls the base method
 * where it still wants the children visited. It can also override Iterate to act around each
 * descent, as FormulaDependencyCollector does.
 */
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    abstract class ExpressionNodeVisitor
    {
        protected ExpressionNodeVisitor()
        {
        }

        /// <summary>
        /// The single point through which every default Visit descends, so overriding it affects
        /// descent from every node kind.
        /// </summary>
        protected virtual void Iterate(ExpressionTreeNode expr)
        {
            expr.AcceptChildren(this);
        }

        public virtual void VisitReference(ReferenceExpressionNode binaryExpression)
        {
            Iterate(binaryExpression);
        }

        public virtual void VisitNumber(ConstantExpressionNode numberExpression)
        {
            Iterate(numberExpression);
        }

        public virtual void VisitIdentifier(IdentifierTreeNode identifierExpression)
        {
            Iterate(identifierExpression);
        }

        public virtual void VisitMatrix(MatrixExpressionNode matrixExpression)
        {
            Iterate(matrixExpression);
        }

        public virtual void VisitBinaryOperation(BinaryOperationTreeNode binaryExpression)
        {
            Iterate(binaryExpression);
        }

        public virtual void VisitUnaryOperation(UnaryExpressionNode unaryExpression)
        {
            Iterate(unaryExpression);
        }

        public virtual void VisitEmptyOperand(EmptyOperandTreeNode emptyOp)
        {
            Iterate(emptyOp);
        }

        public virtual void VisitFunction(FunctionCallTreeNode functionExpression)
        {
            Iterate(functionExpression);
        }
    }
}
