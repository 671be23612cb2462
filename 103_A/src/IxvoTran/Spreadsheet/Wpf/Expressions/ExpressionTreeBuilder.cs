/*
 * Turns a parse tree into an expression tree while a TreeVisitor walks it: EnterVisit builds one
 * node per parse node and appends it to the current parent, and LeaveVisit restores the previous
 * parent. The current parent lives in parentNode with its ancestors on parentNodeStack, so entry
 * and exit calls must pair up. After the walk, parentNode holds the root, which Tree exposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal class ExpressionTreeBuilder : TreeVisitor<ParseTreeNode>
	{
		public ExpressionTreeBuilder(IFormatProvider formatProvider) : base()
		{
			this.parentNodeStack = new Stack<ExpressionTreeNode>();
			this.formatProvider = formatProvider;
		}

		/// <summary>
		/// Returns whether the walker should descend into the children: false for unhandled token
		/// types and for nodes built directly from their children's text.
		/// </summary>
		public override bool EnterVisit(ParseTreeNode visitee)
		{
			ExpressionTreeNode treeNode = null;
			bool skipChildren = false;
			bool noAddToParentNode = false;

			// A null parse node stands for an omitted argument.
			if (visitee == null)
			{
				treeNode = new MissingParamNode();
				skipChildren = true;
			}
			else
			{
				switch (visitee.Token.Type)
				{
					case TokenType.FunctionCall:
						treeNode = new FunctionCallNode(visitee.Token.Text);
						break;
					case TokenType.CellIndex:
						treeNode = new ReferenceNode(new CellRef(visitee.Token.Text));
						break;
					// Both corner tokens are read here, so the children need no separate visit.
					case TokenType.OpCellRange:
						treeNode = new ReferenceNode(
							CellRef.FromRange(visitee.Children[0].Token.Text, visitee.Children[1].Token.Text, null));
						skipChildren = true;
						break;
					// The left child is the sheet name; the right child may be a range, a name or
					// a single cell, all built here without visiting the children.
					case TokenType.OpSheetRef:
						{
							var left = visitee.Children[0];
							var right = visitee.Children[1];
							if (right.Token.Type == TokenType.OpCellRange)
							{
								treeNode = new ReferenceNode(CellRef.FromRange(
									right.Children[0].Token.Text, right.Children[1].Token.Text, left.Token.Text));
							}
							else if (right.Token.Type == TokenType.Identifier)
							{
								treeNode = new IdentifierNode(right.Token.Text);
							}
							else
							{
								treeNode = new ReferenceNode(new CellRef(new CellIndex(right.Token.Text), left.Token.Text));
							}
							skipChildren = true;
						}
						break;
					case TokenType.FloatNumber:
						// Numbers are parsed with the builder's format provider, so the decimal
						// separator follows it.
						treeNode = new LiteralNode(new Number(double.Parse(visitee.Token.Text, formatProvider)));
						break;
					case TokenType.IntNumber:
						treeNode = new LiteralNode(new Number(double.Parse(visitee.Token.Text, formatProvider)));
						break;
					case TokenType.String:
						treeNode = new LiteralNode(new Text(visitee.Token.Text));
						break;
					case TokenType.Identifier:
						treeNode = new IdentifierNode(visitee.Token.Text);
						break;
					// Error tokens are kept as identifiers holding the token text.
					case TokenType.Error:
						treeNode = new IdentifierNode(visitee.Token.Text);
						break;
					case TokenType.OpDivide:
						treeNode = new BinaryOpNode(BinaryOp.Divide);
						break;
					case TokenType.OpDot:
						treeNode = new BinaryOpNode(BinaryOp.Dot);
						break;
					case TokenType.OpEqual:
						treeNode = new BinaryOpNode(BinaryOp.Equal);
						break;
					case TokenType.OpGreater:
						treeNode = new BinaryOpNode(BinaryOp.Greater);
						break;
					case TokenType.OpGreaterOrEqual:
						treeNode = new BinaryOpNode(BinaryOp.GreaterOrEqual);
						break;
					case TokenType.OpLess:
						treeNode = new BinaryOpNode(BinaryOp.Less);
						break;
					case TokenType.OpLessOrEqual:
						treeNode = new BinaryOpNode(BinaryOp.LessOrEqual);
						break;
					case TokenType.OpMultiply:
						treeNode = new BinaryOpNode(BinaryOp.Multiply);
						break;
					case TokenType.OpNotEqual:
						treeNode = new BinaryOpNode(BinaryOp.NotEqual);
						break;
					case TokenType.OpConcat:
						treeNode = new BinaryOpNode(BinaryOp.Concat);
						break;
					case TokenType.OpExponent:
						treeNode = new BinaryOpNode(BinaryOp.Exponent);
						break;
					// One child means a sign prefix, two mean addition; minus below follows the
					// same rule.
					case TokenType.OpPlus:
						if (visitee.Children.Count == 1)
							treeNode = new UnaryOpNode(UnaryOp.Plus);
						else treeNode = new BinaryOpNode(BinaryOp.Add);
						break;
					case TokenType.OpMinus:
						if (visitee.Children.Count == 1)
							treeNode = new UnaryOpNode(UnaryOp.Minus);
						else treeNode = new BinaryOpNode(BinaryOp.Subtract);
						break;
					case TokenType.OpPercent:
						treeNode = new UnaryOpNode(UnaryOp.Percent);
						break;
					// The column count comes from the first row; a matrix with no rows has zero
					// columns.
					case TokenType.Matrix:
						int rows = visitee.Children.Count;
						int columns = 0;
						if (rows > 0)
						{
							columns = visitee.Children[0].Children.Count;
						}
						treeNode = new MatrixNode(columns, rows);
						break;
					// Rows get no node of their own: the matrix stays the parent, so each element
					// is added straight to it row by row, the order MatrixNode.Evaluate reads. The
					// matrix is still pushed so the row's LeaveVisit restores it.
					case TokenType.MatrixRow:
						treeNode = parentNode;
						noAddToParentNode = true;
						break;
				}
			}

			// Unhandled token types add nothing and stop descent.
			if (treeNode == null)
				return false;

			if (visitee != null && visitee.Enclosed)
				treeNode.Enclosed = true;

			// The root has no parent, so nothing is pushed for it.
			if (parentNode != null)
			{
				if (!noAddToParentNode)
					parentNode.Children.Add(treeNode);

				parentNodeStack.Push(parentNode);
			}

			parentNode = treeNode;

			return !skipChildren;
		}

		public override void LeaveVisit(ParseTreeNode visitee)
		{
			// An empty stack means the root is being left; parentNode stays on it so Tree can
			// return it.
			if (parentNodeStack.Count > 0)
			{
				parentNode = parentNodeStack.Pop();
			}
		}

		public ExpressionTreeNode Tree
		{
			get { return parentNode; }
		}

		private Stack<ExpressionTreeNode> parentNodeStack;
		private ExpressionTreeNode parentNode;
		private IFormatProvider formatProvider;
	}
}
