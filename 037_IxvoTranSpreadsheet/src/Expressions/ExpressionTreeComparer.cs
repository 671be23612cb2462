
namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// Allows to check wheter two expression trees are equal, taking into account the offsets of cell references.
    /// </summary>
    internal class ExpressionTreeComparer
    {
        /// <summary>
        /// Checks whether A and B are trees composed of nodes of the same type(s) and whose references point
        /// at cells at a constant offset.
        /// </summary>
        /// <param name="a">First tree.</param>
        /// <param name="b">Second tree.</param>
        /// <returns>Whether A and B are equal.</returns>
        public bool AreEqual(ExpressionTreeNode a, ExpressionTreeNode b)
        {
            Offset<int> offset = null;
            // A null offset means no reference pair has differed yet; trees without differing
            // references are still equal.
            return AreEqual(a, b, ref offset);
        }

        /// <summary>
        /// Gets the offset between two equal expression trees.
        /// </summary>
        /// <param name="a">First tree.</param>
        /// <param name="b">Second tree.</param>
        /// <returns>Offset between the trees, or null if no offset between them could be determined.</returns>
        public Offset<int> GetOffset(ExpressionTreeNode a, ExpressionTreeNode b)
        {
            Offset<int> offset = null;
            AreEqual(a, b, ref offset);
            return offset;
        }

        /// <summary>
        /// Compares two expression trees.
        /// </summary>
        /// <param name="a">First tree.</param>
        /// <param name="b">Second tree.</param>
        /// <param name="offset">Offset between the two expression trees.</param>
        /// <returns>Whether a and b are equal.</returns>
        private bool AreEqual(ExpressionTreeNode a, ExpressionTreeNode b, ref Offset<int> offset)
        {
            // check if they're the same type
            if (a.GetType() != b.GetType())
            {
                // Every failure resets the offset to null, so GetOffset returns null whenever the
                // trees differ.
                offset = null;
                return false;
            }
            // do type specific checks
            if (a is ReferenceNode)
            {
                var arn = (ReferenceNode)a;
                var brn = (ReferenceNode)b;

				var cra = arn.CellRef;
				var crb = brn.CellRef;

                // check if refernce themselves differ
                if (cra != crb)
                {
                    // abs. mode doesn't make a diff. here
                    if (!Utilities.SameName(cra.SheetRef, crb.SheetRef) || cra.Width != crb.Width || cra.Height != crb.Height)
                    {
                        offset = null;
                        return false;
                    }

                    // measure offset (difference between cuurent and previous reference)
					int dx = crb.Left - cra.Left;
					// The first differing pair fixes the offset, and every later differing pair
					// must match it. For example, A1→B3 sets (1,2), so C1→D3 passes and C1→D4
					// fails.
					int dy = crb.Top - cra.Top;
                    // Identical references are exempt from the offset check, so A1→A1 alongside
                    // B1→C2 still counts as equal.
                    if (offset == null)
                    {
                        offset = new Offset<int>(dx, dy);
                    }
                    else if (offset.DX != dx || offset.DY != dy)
                    {
                        offset = null;
                        return false;
                    }
                }
            }
            else if (a is LiteralNode)
            {
                LiteralNode aln = (LiteralNode)a;
                LiteralNode bln = (LiteralNode)b;

                if (!aln.Value.Equals(bln.Value))
                {
                    offset = null;
                    return false;
                }
            }
            else if (a is IdentifierNode)
            {
                IdentifierNode ain = (IdentifierNode)a;
                IdentifierNode bin = (IdentifierNode)b;

                if (!Utilities.SameName(ain.Identifier, bin.Identifier))
                {
                    offset = null;
                    return false;
                }
            }
            else if (a is MatrixNode)
            {
                if (((MatrixNode)a).Columns != ((MatrixNode)b).Columns)
                {
                    offset = null;
                    return false;
                }
            }
            else if (a is BinaryOpNode)
            {
                BinaryOpNode aon = (BinaryOpNode)a;
                BinaryOpNode bon = (BinaryOpNode)b;

                if (aon.Op != bon.Op)
                {
                    offset = null;
                    return false;
                }
            }
            else if (a is UnaryOpNode)
            {
                UnaryOpNode aon = (UnaryOpNode)a;
                UnaryOpNode bon = (UnaryOpNode)b;

                if (aon.Op != bon.Op)
                {
                    offset = null;
                    return false;
                }
            }
            else if (a is MissingParamNode)
            {
                // nothing to test in this case
            }
            else if (a is FunctionCallNode)
            {
                FunctionCallNode ach = (FunctionCallNode)a;
                FunctionCallNode bch = (FunctionCallNode)b;

                // Names are already upper case, so this ordinal comparison ignores the caller's
                // casing.
                if (ach.Name != bch.Name)
                {
                    offset = null;
                    return false;
                }
            }

            // compare number of children
            if (a.Children.Count != b.Children.Count)
            {
                offset = null;
                return false;
            }

            // compare children recursively
            for (int i = 0; i < a.Children.Count; i++)
            {
                if (!AreEqual(a.Children[i], b.Children[i], ref offset))
                {
                    offset = null;
                    return false;
                }
            }

            return true;
        }
    }
}
