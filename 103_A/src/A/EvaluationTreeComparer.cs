using System;

namespace A
{
    /// <summary>
    /// Compares evaluation trees.
    /// As part of the comparison, designates the difference in cell references.
    /// </summary>
    internal class EvaluationTreeComparer
    {
        public EvaluationTreeComparer()
        {
        }

        public bool Equal(OKV left, OKV right)
        {
            // A null delta means no shift has been fixed yet.
            ReferenceOffset<int> delta = null;
            return Compare(left, right, ref delta);
        }

        public ReferenceOffset<int> GetDistance(OKV left, OKV right)
        {
            ReferenceOffset<int> delta = null;
            Compare(left, right, ref delta);
            return delta;
        }

        private bool Compare(OKV left, OKV right, ref ReferenceOffset<int> delta)
        {
            // Check the node type
            if (left.GetType() != right.GetType())
            {
                delta = null;
                return false;
            }

            // Check sheet & cell references
            if (left is CellReferenceNode)
            {
                IxvoTran.Spreadsheet.Wpf.CellRef leftRef = ((CellReferenceNode)left).CellRef;
                IxvoTran.Spreadsheet.Wpf.CellRef rightRef = ((CellReferenceNode)right).CellRef;

                // When CellRef.U is false for the pair, the references add no constraint and only
                // the children are checked.
                if (IxvoTran.Spreadsheet.Wpf.CellRef.U(leftRef, rightRef))
                {
                    // Shifted references must stay on the same sheet and keep the same width and
                    // height.
                    if (!HGV.FF(leftRef.SheetRef, rightRef.SheetRef) ||
                        leftRef.Width != rightRef.Width ||
                        leftRef.Height != rightRef.Height)
                    {
                        delta = null;
                        return false;
                    }

                    // For example, a left reference at column 0, row 0 and a right one at 2, 1
                    // give dx 2, dy 1. Each later reference pair must show the same (2, 1) or the
                    // trees differ.
                    int dx = rightRef.Left - leftRef.Left;
                    int dy = rightRef.Top - leftRef.Top;
                    if (delta == null)
                        delta = new ReferenceOffset<int> { DX = dx, DY = dy };
                    else if (delta.DX != dx || delta.DY != dy)
                    {
                        delta = null;
                        return false;
                    }
                }
            }
            else if (left is IKV)
            {
                IKV leftVal = (IKV)left;
                IKV rightVal = (IKV)right;
                if (!leftVal.Value.Equals(rightVal.Value))
                {
                    delta = null;
                    return false;
                }
            }
            else if (left is JKV)
            {
                JKV leftId = (JKV)left;
                JKV rightId = (JKV)right;
                if (!HGV.FF(leftId.Identifier, rightId.Identifier))
                {
                    delta = null;
                    return false;
                }
            }
            else if (left is ArrayConstantNode)
            {
                // Array literals are matched on Columns here, and their elements are matched as
                // children below.
                if (((ArrayConstantNode)left).Columns != ((ArrayConstantNode)right).Columns)
                {
                    delta = null;
                    return false;
                }
            }
            else if (left is RKV)
            {
                RKV leftOp = (RKV)left;
                RKV rightOp = (RKV)right;
                if (leftOp.Op != rightOp.Op)
                {
                    delta = null;
                    return false;
                }
            }
            else if (left is UnaryOperatorNode)
            {
                UnaryOperatorNode leftOp = (UnaryOperatorNode)left;
                UnaryOperatorNode rightOp = (UnaryOperatorNode)right;
                if (leftOp.Op != rightOp.Op)
                {
                    delta = null;
                    return false;
                }
            }
            else if (left is YKV)
            {
                // Compared through the children only
            }
            else if (left is BKV)
            {
                BKV leftOp = (BKV)left;
                BKV rightOp = (BKV)right;
                if (leftOp.Name != rightOp.Name)
                {
                    delta = null;
                    return false;
                }
            }

            // Check children
            if (left.Children.Count != right.Children.Count)
            {
                delta = null;
                return false;
            }

            // delta is passed by ref, so the first reference met fixes the shift that every later
            // sibling and descendant must match.
            for (int n = 0; n < left.Children.Count; n++)
            {
                if (!Compare(left.Children[n], right.Children[n], ref delta))
                {
                    // Clearing delta here too means GetDistance returns null for any mismatch,
                    // however deep it lies.
                    delta = null;
                    return false;
                }
            }

            return true;
        }
    }
}
