/*
 * Compares two expression trees for identical structure while letting their cell references differ
 * by one shared shift. AreEqual walks both trees in step, checking node kind, per-kind data and
 * child counts; each reference pair that differs must share sheet and size and show the same
 * Left/Top shift as the first differing pair. GetOffset returns that shift, or null when the trees
 * differ or when no reference differed.
 */
namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal class ExpressionTreeComparer
	{
		public bool AreEqual(ExpressionTreeNode a, ExpressionTreeNode b)
		{
			Offset<int> offset = null;
			return AreEqual(a, b, ref offset);
		}

		public Offset<int> GetOffset(ExpressionTreeNode a, ExpressionTreeNode b)
		{
			Offset<int> offset = null;
			AreEqual(a, b, ref offset);
			return offset;
		}

		/// <summary>
		/// offset carries the shift found so far through the recursion; every failure resets it to
		/// null so GetOffset reports no match.
		/// </summary>
		private bool AreEqual(ExpressionTreeNode a, ExpressionTreeNode b, ref Offset<int> offset)
		{
			if (a.GetType() != b.GetType())
			{
				offset = null;
				return false;
			}

			if (a is ReferenceNode)
			{
				var refA = ((ReferenceNode)a).CellRef;
				var refB = ((ReferenceNode)b).CellRef;
				if (refA != refB)
				{
					if (!Utilities.SameName(refA.SheetRef, refB.SheetRef)
						|| refA.Width != refB.Width
						|| refA.Height != refB.Height)
					{
						offset = null;
						return false;
					}

					// Shift from a to b: Left 2 Top 3 against Left 2 Top 5 gives dx 0, dy 2, and
					// every later differing reference must give the same pair.
					int dx = refB.Left - refA.Left;
					int dy = refB.Top - refA.Top;
					if (offset == null)
						offset = new Offset<int>(dx, dy);
					else if (offset.DX != dx || offset.DY != dy)
					{
						offset = null;
						return false;
					}
				}
			}
			else if (a is LiteralNode)
			{
				LiteralNode v1 = (LiteralNode)a, v2 = (LiteralNode)b;

				if (!v1.Value.Equals(v2.Value))
				{
					offset = null;
					return false;
				}
			}
			else if (a is IdentifierNode)
			{
				IdentifierNode v1 = (IdentifierNode)a, v2 = (IdentifierNode)b;

				if (!Utilities.SameName(v1.Identifier, v2.Identifier))
				{
					offset = null;
					return false;
				}
			}
			else if (a is MatrixNode)
			{
				// Only column counts are compared here; the child-count check below covers the
				// flattened elements.
				if (((MatrixNode)a).Columns != ((MatrixNode)b).Columns)
				{
					offset = null;
					return false;
				}
			}
			else if (a is BinaryOpNode)
			{
				BinaryOpNode op1 = (BinaryOpNode)a, op2 = (BinaryOpNode)b;
				if (op1.Op != op2.Op)
				{
					offset = null;
					return false;
				}
			}
			else if (a is UnaryOpNode)
			{
				UnaryOpNode op1 = (UnaryOpNode)a, op2 = (UnaryOpNode)b;
				if (op1.Op != op2.Op)
				{
					offset = null;
					return false;
				}
			}
			else if (a is MissingParamNode)
			{
			}
			else if (a is FunctionCallNode)
			{
				FunctionCallNode call1 = (FunctionCallNode)a, call2 = (FunctionCallNode)b;
				// Names are the upper-cased forms, so calls differing only in letter case match.
				if (call1.Name != call2.Name)
				{
					offset = null;
					return false;
				}
			}

			if (a.Children.Count != b.Children.Count)
			{
				offset = null;
				return false;
			}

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

	/// <summary>
	/// Mutable pair of horizontal and vertical shifts; the comparer creates it at the first
	/// reference difference.
	/// </summary>
	internal class Offset<T>
	{
		public Offset()
		{
		}

		public Offset(T dx, T dy)
		{
			DX = dx;
			DY = dy;
		}

		public T DX
		{
			get { return dx; }
			set { dx = value; }
		}

		public T DY
		{
			get { return dy; }
			set { dy = value; }
		}

		private T dx;
		private T dy;
	}
}
