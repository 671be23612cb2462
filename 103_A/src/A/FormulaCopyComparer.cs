/*
 * Decides whether one expression tree is a copy of another shifted by a fixed offset, by walking
 * both trees together. Node types, operators, constants, identifiers, function names, matrix
 * widths and child counts must all match. Each pair of differing cell references must be on the
 * same sheet, have the same width and height, and be shifted by the same dx and dy. The first
 * differing pair fixes the offset, which is shared through a ref parameter across the recursion.
 * Every later differing pair must agree with that offset.
 */
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    class FormulaCopyComparer
    {
        public FormulaCopyComparer()
        {
        }

        //
        // returns true if trees are with the same shape 
        // and all cell references between them differ with same horizontal and vertical distance
        //
        public bool Equal(ExpressionTreeNode tree1, ExpressionTreeNode tree2)
        {
            CopyOffset<int> distance = null;
            return Equal(tree1, tree2, ref distance);
        }

        //
        // returns the distance between references or null if trees are not equal
        // it is assumed they have the same shape and all cell references
        // between them differ with same horizontal and vertical distance
        //
        public CopyOffset<int> GetDistance(ExpressionTreeNode tree1, ExpressionTreeNode tree2)
        {
            // Null comes back both for unequal trees and for equal trees in which no reference
            // pair differs, because the offset is set only by a differing pair; the result alone
            // cannot tell these apart.
            CopyOffset<int> distance = null;
            Equal(tree1, tree2, ref distance);
            return distance;
        }

        private bool Equal(ExpressionTreeNode tree1, ExpressionTreeNode tree2, ref CopyOffset<int> distance)
        {
            // Exact runtime types must match, which is what lets each branch below cast tree2 to
            // tree1's type.
            if (tree1.GetType() != tree2.GetType())
            {
                distance = null;
                return false;
            }

            if (tree1 is ReferenceExpressionNode)
            {
                CellRef cellRef1 = ((ReferenceExpressionNode)tree1).CellRef;
                CellRef cellRef2 = ((ReferenceExpressionNode)tree2).CellRef;

                // Pairs for which != is false are skipped and neither set nor check the offset.
                if (cellRef1 != cellRef2)
                {
                    if (!IxvoTran.Spreadsheet.Wpf.Utilities.SameName(cellRef1.SheetRef, cellRef2.SheetRef)
                                || cellRef1.Width != cellRef2.Width || cellRef1.Height != cellRef2.Height)
                    {
                        distance = null;
                        return false;
                    }

                    // The offset runs from tree1 to tree2 and is measured on the top-left corners.
                    // For example, Left 1, Top 1 against Left 3, Top 4 gives dx 2, dy 3.
                    int dx = cellRef2.Left - cellRef1.Left;
                    int dy = cellRef2.Top - cellRef1.Top;

                    // A later pair with a different shift, say dx 2 first and dx 0 afterwards,
                    // makes the trees unequal.
                    if (distance == null)
                        distance = new CopyOffset<int>(dx, dy);
                    else if (distance.DX != dx || distance.DY != dy)
                    {
                        distance = null;
                        return false;
                    }
                }
            }
            else if (tree1 is ConstantExpressionNode)
            {
                ConstantExpressionNode num1 = (ConstantExpressionNode)tree1;
                ConstantExpressionNode num2 = (ConstantExpressionNode)tree2;

                if (!num1.Value.Equals(num2.Value))
                {
                    distance = null;
                    return false;
                }
            }
            else if (tree1 is IdentifierTreeNode)
            {
                IdentifierTreeNode id1 = (IdentifierTreeNode)tree1;
                IdentifierTreeNode id2 = (IdentifierTreeNode)tree2;

                // Identifiers, like the sheet names above, are compared through Utilities.SameName
                // rather than with ==.
                if (!IxvoTran.Spreadsheet.Wpf.Utilities.SameName(id1.Identifier, id2.Identifier))
                {
                    distance = null;
                    return false;
                }
            }
            else if (tree1 is MatrixExpressionNode)
            {
                // Only the column count is compared here; the elements, and so the row count, are
                // checked through the children below.
                if (((MatrixExpressionNode)tree1).Columns != ((MatrixExpressionNode)tree2).Columns)
                {
                    distance = null;
                    return false;
                }
            }
            else if (tree1 is BinaryOperationTreeNode)
            {
                BinaryOperationTreeNode op1 = (BinaryOperationTreeNode)tree1;
                BinaryOperationTreeNode op2 = (BinaryOperationTreeNode)tree2;

                if (op1.Op != op2.Op)
                {
                    distance = null;
                    return false;
                }
            }
            else if (tree1 is UnaryExpressionNode)
            {
                UnaryExpressionNode op1 = (UnaryExpressionNode)tree1;
                UnaryExpressionNode op2 = (UnaryExpressionNode)tree2;

                if (op1.Op != op2.Op)
                {
                    distance = null;
                    return false;
                }
            }
            else if (tree1 is EmptyOperandTreeNode)
            {
            }
            else if (tree1 is FunctionCallTreeNode)
            {
                FunctionCallTreeNode f1 = (FunctionCallTreeNode)tree1;
                FunctionCallTreeNode f2 = (FunctionCallTreeNode)tree2;

                // Name is the uppercased form, so calls that differ only in letter case compare
                // equal.
                if (f1.Name != f2.Name)
                {
                    distance = null;
                    return false;
                }
            }

            // Children are compared in order after the node itself, so an offset found in an
            // earlier child constrains every later one.
            if (tree1.Children.Count != tree2.Children.Count)
            {
                distance = null;
                return false;
            }

            for (int i = 0; i < tree1.Children.Count; i++)
                if (!Equal(tree1.Children[i], tree2.Children[i], ref distance))
                {
                    distance = null;
                    return false;
                }

            return true;
        }
    }
}
