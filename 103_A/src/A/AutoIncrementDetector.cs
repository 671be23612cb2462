using System;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;
using System.Resources;
using System.Windows.Threading;
using System.Printing;
using System.Runtime.CompilerServices;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
	/// <summary>
	/// Recognizes changes in a range that represent auto-incrementable values.
	/// </summary>
	/// <remarks>Auto-incrementable values are of the form: "x,x + 1,x + 2" and "x,x - 1,x - 2".</remarks>
	internal class AutoIncrementDetector
	{
		public AutoIncrementDetector()
		{
		}

		/// <summary>
		/// Tests if two expressions represent auto-incrementable values taking into
		/// account the respective cell references offset distance.
		/// </summary>
		/// <param name="expr1">The first expression.</param>
		/// <param name="expr2">The second expression.</param>
		/// <returns><see langword="true"/> if the specified expressions represent auto-incrementable
		/// values, otherwise <see langword="false"/>.</returns>
		public bool IsAutoIncrement(Term expr1, Term expr2)
		{
			// A null offset means no cell reference pair has been compared yet, so the first
			// differing pair fixes the expected shift.
			Offset<int> offset = null;
			return IsAutoIncrement(expr1, expr2, ref offset);
		}

		public Offset<int> GetIncrementOffset(Term expr1, Term expr2)
		{
			Offset<int> offset = null;
			IsAutoIncrement(expr1, expr2, ref offset);

			return offset;
		}

		/// <summary>
		/// Walks both trees in step. The offset is shared across the whole walk, so every
		/// differing pair of free references must move by the same dx and dy. Any mismatch
		/// resets the offset to null and returns false.
		/// </summary>
		private bool IsAutoIncrement(Term expr1, Term expr2, ref Offset<int> offset)
		{
			// Nodes of different runtime types can never match, so the cast of expr2 in each
			// branch below relies on this check.
			if (expr1.GetType() != expr2.GetType())
			{
				offset = null;
				return false;
			}

			if (expr1 is FreeRef)
			{
				var ref1 = ((FreeRef)expr1).CellRef;
				var ref2 = ((FreeRef)expr2).CellRef;

				// Identical pairs are not compared and add no offset. Only differing pairs must
				// agree on sheet, size and shift.
				if (ref1 != ref2)
				{
					if (!ArchAssist.StringEquals(ref1.SheetRef, ref2.SheetRef) ||
						ref1.Width != ref2.Width || ref1.Height != ref2.Height)
					{
						offset = null;
						return false;
					}

					// For example, A1 followed by A2 gives dx 0 and dy 1. Every later differing
					// pair must then also shift by (0, 1).
					int dx = ref2.Left - ref1.Left;
					int dy = ref2.Top - ref1.Top;

					if (offset == null)
					{
						offset = new Offset<int>(dx, dy);
					}
					else
					{
						if (offset.DX != dx || offset.DY != dy)
						{
							offset = null;
							return false;
						}
					}
				}
			}
			else if (expr1 is Literal)
			{
				var lit1 = (Literal)expr1;
				var lit2 = (Literal)expr2;

				if (!lit1.Value.Equals(lit2.Value))
				{
					offset = null;
					return false;
				}
			}
			else if (expr1 is Identifier)
			{
				var id1 = (Identifier)expr1;
				var id2 = (Identifier)expr2;

				if (!ArchAssist.StringEquals(id1.Identifier, id2.Identifier))
				{
					offset = null;
					return false;
				}
			}
			else if (expr1 is SolidRef)
			{
			}
			else if (expr1 is BinaryOperation)
			{
				var bo1 = (BinaryOperation)expr1;
				var bo2 = (BinaryOperation)expr2;

				if (bo1.Op != bo2.Op)
				{
					offset = null;
					return false;
				}
			}
			else if (expr1 is UnaryOperation)
			{
				var uo1 = (UnaryOperation)expr1;
				var uo2 = (UnaryOperation)expr2;

				if (uo1.Op != uo2.Op)
				{
					offset = null;
					return false;
				}
			}
			else if (expr1 is ArrayExpr)
			{
			}
			else if (expr1 is FunctionCall)
			{
				var fn1 = (FunctionCall)expr1;
				var fn2 = (FunctionCall)expr2;

				if (fn1.Name != fn2.Name)
				{
					offset = null;
					return false;
				}
			}

			// Nodes of equal kind may still differ in arity, such as function calls with a
			// different number of arguments. Checking the count first keeps the index below within
			// range for both trees.
			if (expr1.Children.Count != expr2.Children.Count)
			{
				offset = null;
				return false;
			}

			for (int index = 0; index < expr1.Children.Count; index++)
			{
				if (!IsAutoIncrement(expr1.Children[index], expr2.Children[index], ref offset))
				{
					offset = null;
					return false;
				}
			}

			return true;
		}
	}

	/// <summary>
	/// Represents a horizontal and vertical offset.
	/// </summary>
	internal class Offset<T>
	{
		/// <summary>
		/// Plain mutable pair; a null Offset, not a zero one, marks that no shift was found.
		/// </summary>
		private T dx;
		private T dy;

		public Offset()
		{
		}

		public Offset(T dx, T dy)
		{
			DX = dx;
			DY = dy;
		}

		/// <summary>
		/// Gets or sets the horizontal offset.
		/// </summary>
		public T DX
		{
			get { return dx; }
			set { dx = value; }
		}

		/// <summary>
		/// Gets or sets the vertical offset.
		/// </summary>
		public T DY
		{
			get { return dy; }
			set { dy = value; }
		}
	}
}
