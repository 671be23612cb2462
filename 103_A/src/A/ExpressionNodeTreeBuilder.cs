/*
 * Turns a parse tree into an expression tree during a depth-first walk driven by the CWV base:
 * TraverseNode runs on entering each parse node and LeaveNode on leaving it. Each entered node is
 * mapped by token type to an expression node and attached as the next child of the current node.
 * The new node then becomes current, while the previous current node is saved on a stack.
 * LeaveNode restores the saved node, so siblings attach to the right parent. TraverseNode returns
 * false for parse nodes whose children it has already consumed itself, for null nodes and for
 * unmapped tokens. After the walk, Tree holds the root.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    class ExpressionNodeTreeBuilder : CWV<ParseTreeNode>
    {
        /// <summary>
        /// Saved ancestors; the top entry is the node that was current before the present one.
        /// </summary>
        private Stack<ExpressionTreeNode> treeNodeStack_;
        /// <summary>
        /// Node that newly created nodes are attached to; once the walk has ended it is the root.
        /// </summary>
        private ExpressionTreeNode treeNode_;
        /// <summary>
        /// Culture used to parse INT and FLOAT token text.
        /// </summary>
        private IFormatProvider format_;

        public ExpressionNodeTreeBuilder(IFormatProvider formater)
        {
            treeNodeStack_ = new Stack<ExpressionTreeNode>();
            format_ = formater;
        }

        public override bool TraverseNode(ParseTreeNode ptn)
        {
            ExpressionTreeNode node = null;
            bool doNotDescend = false;
            bool alreadyCreated = false;

            // A null parse node becomes an EmptyOperandTreeNode leaf, and nothing below it is
            // entered.
            if (ptn == null)
            {
                node = new EmptyOperandTreeNode();
                doNotDescend = true;
            }
            else
            {
                switch (ptn.Token.Type)
                {
                    case FormulaTokenType.IDENTIFIER:
                        // The name is kept as written; FunctionCallTreeNode makes its own
                        // uppercased copy for lookups.
                        node = new FunctionCallTreeNode(ptn.Token.Text);
                        break;

                    case FormulaTokenType.CELL:
                        node = new ReferenceExpressionNode(new CellRef(ptn.Token.Text));
                        break;

                    case FormulaTokenType.INTERVAL:
                        // An interval's two children hold the corner cell texts. Both are read
                        // here into one range reference with no sheet, and descent is refused so
                        // the corners do not become nodes of their own.
                        node = new ReferenceExpressionNode(CellRef.FromRange(ptn.Children[0].Token.Text, ptn.Children[1].Token.Text, null));
                        doNotDescend = true;
                        break;

                    case FormulaTokenType.SHEET_REF:
                        // Child 0 holds the sheet name and child 1 the target. An interval target
                        // becomes a range on that sheet. A REFERENCE target becomes an identifier
                        // built from the target text alone. Any other target is read as a single
                        // cell index on that sheet.
                        ParseTreeNode sheetNode = ptn.Children[0];
                        ParseTreeNode cellNode = ptn.Children[1];
                        string sheetName = sheetNode.Token.Text;

                        if (cellNode.Token.Type == FormulaTokenType.INTERVAL)
                        {
                            node = new ReferenceExpressionNode(IxvoTran.Spreadsheet.Wpf.CellRef.FromRange(cellNode.Children[0].Token.Text, cellNode.Children[1].Token.Text, sheetName));
                        }
                        else if (cellNode.Token.Type == FormulaTokenType.REFERENCE)
                        {
                            node = new IdentifierTreeNode(cellNode.Token.Text);
                        }
                        else
                        {
                            node = new ReferenceExpressionNode(new IxvoTran.Spreadsheet.Wpf.CellRef(
                                new IxvoTran.Spreadsheet.Wpf.CellIndex(cellNode.Token.Text), sheetName));
                        }

                        doNotDescend = true;
                        break;

                    case FormulaTokenType.INT:
                        // INT and FLOAT are both parsed as double using format_, so the decimal
                        // separator follows that culture. For example, "1,5" parses as 1.5 under a
                        // culture whose decimal separator is a comma.
                        node = new ConstantExpressionNode(new Number(double.Parse(ptn.Token.Text, format_)));
                        break;

                    case FormulaTokenType.FLOAT:
                        node = new ConstantExpressionNode(new Number(double.Parse(ptn.Token.Text, format_)));
                        break;

                    case FormulaTokenType.STRING:
                        node = new ConstantExpressionNode(new Text(ptn.Token.Text));
                        break;

                    case FormulaTokenType.REFERENCE:
                        node = new IdentifierTreeNode(ptn.Token.Text);
                        break;

                    case FormulaTokenType.CUSTOM_DATA:
                        node = new IdentifierTreeNode(ptn.Token.Text);
                        break;

                    case FormulaTokenType.EQUAL:
                        node = new BinaryOperationTreeNode(BinaryOperatorKind.Equal);
                        break;

                    case FormulaTokenType.NOT_EQUAL:
                        node = new BinaryOperationTreeNode(BinaryOperatorKind.NotEqual);
                        break;

                    case FormulaTokenType.GREATER:
                        node = new BinaryOperationTreeNode(BinaryOperatorKind.Greater);
                        break;

                    case FormulaTokenType.GREATER_EQUAL:
                        node = new BinaryOperationTreeNode(BinaryOperatorKind.GreaterEqual);
                        break;

                    case FormulaTokenType.LESS:
                        node = new BinaryOperationTreeNode(BinaryOperatorKind.Less);
                        break;

                    case FormulaTokenType.LESS_EQUAL:
                        node = new BinaryOperationTreeNode(BinaryOperatorKind.LessEqual);
                        break;

                    case FormulaTokenType.MULTIPLY:
                        node = new BinaryOperationTreeNode(BinaryOperatorKind.Multiplication);
                        break;

                    case FormulaTokenType.DIVIDE:
                        node = new BinaryOperationTreeNode(BinaryOperatorKind.Division);
                        break;

                    case FormulaTokenType.POWER:
                        node = new BinaryOperationTreeNode(BinaryOperatorKind.Powering);
                        break;

                    case FormulaTokenType.CONCATENATION:
                        node = new BinaryOperationTreeNode(BinaryOperatorKind.Concatenation);
                        break;

                    case FormulaTokenType.INTERSECTION:
                        node = new BinaryOperationTreeNode(BinaryOperatorKind.Intersection);
                        break;

                    case FormulaTokenType.NEGATE:
                        // One token serves two operators, and the parse node's child count
                        // decides: exactly one child gives a negation, any other count gives
                        // subtraction. PLUS below follows the same rule.
                        if (ptn.Children.Count == 1)
                            node = new UnaryExpressionNode(UnaryOperatorKind.NEGATE);
                        else
                            node = new BinaryOperationTreeNode(BinaryOperatorKind.Subtraction);
                        break;

                    case FormulaTokenType.PLUS:
                        if (ptn.Children.Count == 1)
                            node = new UnaryExpressionNode(UnaryOperatorKind.UNARY_PLUS);
                        else
                            node = new BinaryOperationTreeNode(BinaryOperatorKind.Addition);
                        break;

                    case FormulaTokenType.PERCENT_OP:
                        node = new UnaryExpressionNode(UnaryOperatorKind.POSTFIX);
                        break;

                    case FormulaTokenType.MATRIX:
                        // Rows are the parse node's children, and the column count is read from
                        // the first row only. A matrix with no rows gets 0 rows and 0 columns.
                        int rows = ptn.Children.Count;
                        int cols = 0;
                        if (rows > 0)
                            cols = ptn.Children[0].Children.Count;
                        node = new MatrixExpressionNode(cols, rows);
                        break;

                    case FormulaTokenType.SEMICOLON:
                        // No new node is made: the current node stays current, so nodes beneath
                        // the semicolon attach directly to the enclosing node's flat child list.
                        node = treeNode_; // ignore node, use parent
                        alreadyCreated = true;
                        break;

                    default:
                        break;
                }
            }

            // Unmapped token types produce no node; nothing is attached or pushed before returning
            // false.
            if (node == null)
                return false;

            if (ptn != null)
            {
                // Parentheses around the input are recorded on the node so that
                // ExpressionTreePrinter can write them back.
                if (ptn.Enclosed)
                    node.Enclosed = true;
            }

            if (treeNode_ != null)
            {
                // The current node is still pushed for a SEMICOLON, whose node is the current node
                // itself. This gives LeaveNode one entry to pop for every node entered under a
                // parent.
                if (!alreadyCreated)
                    treeNode_.Children.Add(node);

                treeNodeStack_.Push(treeNode_);
            }

            treeNode_ = node;
            return !doNotDescend;
        }

        public override void LeaveNode(ParseTreeNode ptn)
        {
            // Leaving the root finds the stack empty and keeps treeNode_ as the root, which is
            // what Tree then returns.
            if (treeNodeStack_.Count > 0)
                treeNode_ = treeNodeStack_.Pop();
        }

        public ExpressionTreeNode Tree
        {
            get
            { return treeNode_; }
        }
    }
}
