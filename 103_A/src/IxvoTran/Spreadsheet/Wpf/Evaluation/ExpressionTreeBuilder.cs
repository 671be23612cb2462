/*
 * Turns a parsed syntax tree into ExpressionNode objects as a tree walker calls Enter and Leave
 * around syntax nodes. The current field is the node being filled, and the parents stack holds the
 * chain of nodes above it. Each new node is appended to current's children and then becomes
 * current until Leave pops its parent back. The push in Enter and the pop in Leave must balance.
 * Returning false from Enter stops descent, which is used where a node already took what it needs
 * from its syntax children.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Evaluation {
    internal class ExpressionTreeBuilder : TreeVisitor<SyntaxNode> {
        /// <summary>
        /// Holds the ancestors of current. The root is never pushed, so once the root's Leave runs
        /// the stack is empty and current stays on the root.
        /// </summary>
        private Stack<ExpressionNode> parents;
        private ExpressionNode current;
        private IFormatProvider formatProvider;
        public ExpressionTreeBuilder(IFormatProvider formatProvider) {
            parents = new Stack<ExpressionNode>();
            this.formatProvider = formatProvider;
        }
        /// <summary>
        /// The return value tells the walker whether to visit this syntax node's children.
        /// </summary>
        public override bool Enter(SyntaxNode node) {
            ExpressionNode created = null;
            bool skipChildren = false;
            bool reuseCurrent = false;
            // A null syntax node becomes an EmptyNode and has nothing beneath it to visit.
            if (node == null) {
                created = new EmptyNode();
                skipChildren = true;
            } else {
                switch (node.Token.Type) {
                    case TokenType.Function:
                        created = new FunctionNode(node.Token.Text);
                        break;
                    case TokenType.CellReference:
                        created = new ReferenceNode(new IxvoTran.Spreadsheet.Wpf.CellRef(node.Token.Text));
                        break;
                    case TokenType.Range:
                        // Both corner cells are read from the range's two children, and
                        // skipChildren keeps them from also becoming nodes.
                        created = new ReferenceNode(new IxvoTran.Spreadsheet.Wpf.CellRef(new IxvoTran.Spreadsheet.Wpf.CellIndex(node.Children[0].Token.Text), new IxvoTran.Spreadsheet.Wpf.CellIndex(node.Children[1].Token.Text)));
                        skipChildren = true;
                        break;
                    case TokenType.SheetReference: {
                        // Child 0 holds the sheet text and child 1 the target. A sheet-qualified
                        // name becomes a plain IdentifierNode and the sheet text is dropped.
                        SyntaxNode sheet = node.Children[0];
                        SyntaxNode target = node.Children[1];
                        if (target.Token.Type == TokenType.Range) {
                            created = new ReferenceNode(new IxvoTran.Spreadsheet.Wpf.CellRef(new IxvoTran.Spreadsheet.Wpf.CellIndex(target.Children[0].Token.Text), new IxvoTran.Spreadsheet.Wpf.CellIndex(target.Children[1].Token.Text), sheet.Token.Text));
                        } else if (target.Token.Type == TokenType.Name) {
                            created = new IdentifierNode(target.Token.Text);
                        } else {
                            created = new ReferenceNode(new IxvoTran.Spreadsheet.Wpf.CellRef(new IxvoTran.Spreadsheet.Wpf.CellIndex(target.Token.Text), sheet.Token.Text));
                        }
                        skipChildren = true;
                        break;
                    }
                    case TokenType.Number:
                        // Parsing uses the builder's format provider, so the decimal separator
                        // follows it. Text that the provider cannot read makes double.Parse throw
                        // a FormatException.
                        created = new ConstantNode(new IxvoTran.Spreadsheet.Wpf.Expressions.Number(double.Parse(node.Token.Text, formatProvider)));
                        break;
                    case TokenType.Scientific:
                        created = new ConstantNode(new IxvoTran.Spreadsheet.Wpf.Expressions.Number(double.Parse(node.Token.Text, formatProvider)));
                        break;
                    case TokenType.Text:
                        created = new ConstantNode(new IxvoTran.Spreadsheet.Wpf.Expressions.Text(node.Token.Text));
                        break;
                    case TokenType.Name:
                        created = new IdentifierNode(node.Token.Text);
                        break;
                    case TokenType.Identifier:
                        created = new IdentifierNode(node.Token.Text);
                        break;
                    case TokenType.Equal:
                        created = new BinaryOperatorNode(BinaryOperator.Equal);
                        break;
                    case TokenType.NotEqual:
                        created = new BinaryOperatorNode(BinaryOperator.NotEqual);
                        break;
                    case TokenType.Less:
                        created = new BinaryOperatorNode(BinaryOperator.Less);
                        break;
                    case TokenType.LessOrEqual:
                        created = new BinaryOperatorNode(BinaryOperator.LessOrEqual);
                        break;
                    case TokenType.Greater:
                        created = new BinaryOperatorNode(BinaryOperator.Greater);
                        break;
                    case TokenType.GreaterOrEqual:
                        created = new BinaryOperatorNode(BinaryOperator.GreaterOrEqual);
                        break;
                    case TokenType.Concatenate:
                        created = new BinaryOperatorNode(BinaryOperator.Concatenate);
                        break;
                    case TokenType.Multiply:
                        created = new BinaryOperatorNode(BinaryOperator.Multiply);
                        break;
                    case TokenType.Divide:
                        created = new BinaryOperatorNode(BinaryOperator.Divide);
                        break;
                    case TokenType.Power:
                        created = new BinaryOperatorNode(BinaryOperator.Power);
                        break;
                    case TokenType.Intersection:
                        created = new BinaryOperatorNode(BinaryOperator.Intersection);
                        break;
                    case TokenType.Plus:
                        // The token's child count decides between unary and binary: one child
                        // gives a UnaryOperatorNode, and two give addition. Minus below follows
                        // the same rule.
                        if (node.Children.Count == 1) {
                            created = new UnaryOperatorNode(UnaryOperator.Plus);
                        } else {
                            created = new BinaryOperatorNode(BinaryOperator.Add);
                        }
                        break;
                    case TokenType.Minus:
                        if (node.Children.Count == 1) {
                            created = new UnaryOperatorNode(UnaryOperator.Negate);
                        } else {
                            created = new BinaryOperatorNode(BinaryOperator.Subtract);
                        }
                        break;
                    case TokenType.Percent:
                        // A percent token always gives a unary operator node, whatever its child
                        // count.
                        created = new UnaryOperatorNode(UnaryOperator.Percent);
                        break;
                    case TokenType.Array: {
                        // Each child of the array syntax node is a row, and the first row's length
                        // sets the column count. For example, two rows of three items give 3
                        // columns and 2 rows, and an empty array gives 0 by 0.
                        int rows = node.Children.Count;
                        int columns = 0;
                        if (rows > 0) {
                            columns = node.Children[0].Children.Count;
                        }
                        created = new ArrayNode(columns, rows);
                        break;
                    }
                    case TokenType.Group:
                        // A group creates no node of its own. The current node is pushed again
                        // without being appended, so the group's children attach directly to it
                        // and Leave still has an entry to pop.
                        created = current;
                        reuseCurrent = true;
                        break;
                }
            }
            // A token type with no case here leaves created null, so Enter returns false without
            // pushing anything.
            if (created == null) {
                return false;
            }
            if (node != null) {
                if (node.Enclosed) {
                    created.Enclosed = true;
                }
            }
            // Every node except the first is appended to its parent, and the parent is saved. The
            // first node entered becomes the root because current is still null at that point.
            if (current != null) {
                if (!reuseCurrent) {
                    current.Children.Add(created);
                }
                parents.Push(current);
            }
            current = created;
            // Children are walked unless a case set skipChildren, as ranges, sheet references and
            // empty nodes do.
            return !skipChildren;
        }
        public override void Leave(SyntaxNode node) {
            // The guard keeps current on the root when the root itself is left, which is the node
            // Tree then returns.
            if (parents.Count > 0) {
                current = parents.Pop();
            }
        }
        /// <summary>
        /// Gives the root only after the walk ends. During the walk it returns the innermost open
        /// node.
        /// </summary>
        public ExpressionNode Tree {
            get {
                return current;
            }
        }
    }
}
