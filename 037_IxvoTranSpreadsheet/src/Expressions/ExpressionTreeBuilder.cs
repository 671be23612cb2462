/*
 * Turns a parse tree into an expression tree while a TreeVisitor walks it depth first. EnterVisit
 * maps each parse node's token to a new expression node, appends it to the current node's
 * children, pushes the current node on the stack and makes the new node current. LeaveVisit pops
 * back to the parent. The return value of EnterVisit tells the walker whether to descend, and it
 * is false for forms such as ranges and sheet references whose children are read directly. After
 * the walk the root, the first node created, is left as the current node and is exposed through
 * Tree.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Expressions
{
	/// <summary>
	/// Constructs an expression tree representing the formula passed through its Visit method.
	/// </summary>
	internal class ExpressionTreeBuilder : TreeVisitor<ParseTreeNode>
	{
		/// <summary>
		/// Ancestors of the current node, innermost on top; LeaveVisit pops one to return to the
		/// parent.
		/// </summary>
		private Stack<ExpressionTreeNode> stack;
		/// <summary>
		/// The node that new nodes are attached to; null until the first node is created, and it
		/// ends as the tree's root.
		/// </summary>
		private ExpressionTreeNode node;
        /// <summary>
        /// Used when parsing numeric literals, so a token such as "1,5" is read with this
        /// provider's decimal separator.
        /// </summary>
        private IFormatProvider format;

        public ExpressionTreeBuilder(IFormatProvider formatProvider)
        {
            this.stack = new Stack<ExpressionTreeNode>();
            this.format = formatProvider;
        }

        public override bool EnterVisit(ParseTreeNode visitee)
        {
            ExpressionTreeNode newNode = null;
            // Set for nodes whose parse children are consumed here; returning false then keeps the
            // walker from visiting them again.
            bool doneVisiting = false;
            // Set when no new node is made, so nothing is added as a child.
            bool doneEnter = false;

            if (visitee == null)
            {
                // The formula contains a missing optional parameter.
                newNode = new MissingParamNode();
                doneVisiting = true;
            }
            else
            {
                switch (visitee.Token.Type)
                {
                    case TokenType.FunctionCall:
                        newNode = new FunctionCallNode(visitee.Token.Text);
                        break;
                    case TokenType.CellIndex:
                        newNode = new ReferenceNode(new CellRef(visitee.Token.Text));
                        break;
                    case TokenType.OpCellRange:
                        // Both corners are read from the two children here, so the walker must not
                        // enter them; this range carries no sheet name.
                        newNode = new ReferenceNode(CellRef.FromRange(visitee.Children[0].Token.Text, visitee.Children[1].Token.Text, null));
                        doneVisiting = true;
                        break;
                    case TokenType.OpSheetRef:
                        // ignore the OpSheetRef node and go straight to contents
                        ParseTreeNode nameNode = visitee.Children[0];
                        ParseTreeNode contentNode = visitee.Children[1];
                        // The second child decides the node: a range or single cell gets the sheet
                        // name from the first child, while an identifier keeps only its own text.
                        if (contentNode.Token.Type == TokenType.OpCellRange)
                        {
                            newNode = new ReferenceNode(CellRef.FromRange(
                                contentNode.Children[0].Token.Text,
                                contentNode.Children[1].Token.Text, nameNode.Token.Text));
                        }
                        else if (contentNode.Token.Type == TokenType.Identifier)
                        {
                            newNode = new IdentifierNode(contentNode.Token.Text);
                        }
                        else
                        {
                            newNode = new ReferenceNode(new CellRef(new CellIndex(contentNode.Token.Text), nameNode.Token.Text));
                        }
                        doneVisiting = true;
                        break;
                    case TokenType.FloatNumber:
                        // FloatNumber and IntNumber tokens are both stored as a double Number
                        // literal.
                        newNode = new LiteralNode(new Number(Double.Parse(visitee.Token.Text, format)));
                        break;
                    case TokenType.IntNumber:
                        newNode = new LiteralNode(new Number(Double.Parse(visitee.Token.Text, format)));
                        break;
                    case TokenType.String:
                        newNode = new LiteralNode(new Text(visitee.Token.Text));
                        break;
                    case TokenType.Identifier:
                        newNode = new IdentifierNode(visitee.Token.Text);
                        break;
                    case TokenType.Error:
                        // Error tokens are kept by their text as identifiers and are evaluated
                        // through EvaluateIdentifier like a name.
                        newNode = new IdentifierNode(visitee.Token.Text);
                        break;
                    case TokenType.OpDivide:
                        newNode = new BinaryOpNode(BinaryOp.Divide);
                        break;
                    case TokenType.OpDot:
                        newNode = new BinaryOpNode(BinaryOp.Dot);
                        break;
                    case TokenType.OpEqual:
                        newNode = new BinaryOpNode(BinaryOp.Equal);
                        break;
                    case TokenType.OpGreater:
                        newNode = new BinaryOpNode(BinaryOp.Greater);
                        break;
                    case TokenType.OpGreaterOrEqual:
                        newNode = new BinaryOpNode(BinaryOp.GreaterOrEqual);
                        break;
                    case TokenType.OpLess:
                        newNode = new BinaryOpNode(BinaryOp.Less);
                        break;
                    case TokenType.OpLessOrEqual:
                        newNode = new BinaryOpNode(BinaryOp.LessOrEqual);
                        break;
                    case TokenType.OpMultiply:
                        newNode = new BinaryOpNode(BinaryOp.Multiply);
                        break;
                    case TokenType.OpNotEqual:
                        newNode = new BinaryOpNode(BinaryOp.NotEqual);
                        break;
                    case TokenType.OpConcat:
                        newNode = new BinaryOpNode(BinaryOp.Concat);
                        break;
                    case TokenType.OpExponent:
                        newNode = new BinaryOpNode(BinaryOp.Exponent);
                        break;
                    case TokenType.OpPlus:
                        // One child means a sign prefix, as in +A1; two children mean addition, as
                        // in A1+B1. OpMinus below follows the same rule.
                        if (visitee.Children.Count == 1)
                            newNode = new UnaryOpNode(UnaryOp.Plus);
                        else
                            newNode = new BinaryOpNode(BinaryOp.Add);
                        break;
                    case TokenType.OpMinus:
                        if (visitee.Children.Count == 1)
                            newNode = new UnaryOpNode(UnaryOp.Minus);
                        else
                            newNode = new BinaryOpNode(BinaryOp.Subtract);
                        break;
                    case TokenType.OpPercent:
                        newNode = new UnaryOpNode(UnaryOp.Percent);
                        break;
                    case TokenType.Matrix:
                        // the matrix dimensions are read from its children.
                        int rows = visitee.Children.Count;
                        int columns = 0;
                        if (rows > 0)
                        {
                            columns = visitee.Children[0].Children.Count;
                        }
                        newNode = new MatrixNode(columns, rows);
                        break;
                    case TokenType.MatrixRow:
                        // matrix rows get no node of their own; their items are added to the enclosing matrix
                        newNode = this.node;
                        doneEnter = true;
                        break;
                    default:
                        break;
                }
            }

            // Token types without a mapping produce no node and are not descended into.
            if (newNode == null)
            {
                return false;
            }

            if (visitee != null && visitee.Enclosed)
            {
                // inform the expression tree node, if the syntax tree node was enclosed by parentheses
                newNode.Enclosed = true;
            }

            if (this.node != null)
            {
                if (!doneEnter)
                {
                    this.node.Children.Add(newNode);
                }

                // Pushing before replacing node lets LeaveVisit restore this parent once the child
                // and its subtree are finished.
                this.stack.Push(this.node);
            }

            this.node = newNode;

            // False for missing parameters, ranges and sheet references, whose contents were
            // already built above.
            return !doneVisiting;
        }

        public override void LeaveVisit(ParseTreeNode visitee)
        {
            // The root is never pushed, so with an empty stack the current node stays the root and
            // Tree returns it.
            if (this.stack.Count > 0)
                this.node = this.stack.Pop();
        }

        /// <summary>
        /// Meaningful after the whole parse tree has been visited; during the walk it returns the
        /// node currently being filled.
        /// </summary>
        public ExpressionTreeNode Tree
        {
            get { return this.node; }
        }
    }
}
