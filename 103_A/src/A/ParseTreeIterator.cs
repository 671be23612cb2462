using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Resources;
using System.Printing;
using System.Runtime.CompilerServices;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
	/// <summary>
	/// Represents an analyzer that extracts various info about 
	/// formulae expressions and named expressions
	/// </summary>
	/// <remarks>The analyzer is a syntax tree visitor. 
	/// It crawls the tree and collects references and function names
	/// used in the expression.</remarks>
	internal class ParseTreeIterator : TermVisitor
	{
		HashSet<CellRef> refs;
		HashSet<string> ids;
		bool isVolatile = false;
		bool isDynamic = false;
		bool isCustom = false;

		Stack<Term> stack;

		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public ParseTreeIterator()
		{
			refs = new HashSet<CellRef>();
			ids = new HashSet<string>();

			isVolatile = false;
			isDynamic = false;

			stack = new Stack<Term>();
		}

		/// <summary>
		/// Keeps the chain of enclosing nodes on a stack while their children are visited, so a
		/// reference can find out which function calls contain it.
		/// </summary>
		protected override void DoAccept(Term visitor)
		{
			stack.Push(visitor);
			base.DoAccept(visitor);
#pragma warning disable 219
			Term pop = stack.Pop();
		}

		/// <summary>
		/// Accepts a visitor into a free cell reference node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public override void Visit(FreeRef visitor)
		{
			// Leaves are visited first. After base returns, the stack holds only the ancestors of
			// this reference.
			base.Visit(visitor);
#pragma warning restore 219

			using (var terms = stack.GetEnumerator())
			{
				// A reference that appears anywhere under a reference function is left out of the
				// dependencies.
				while (terms.MoveNext())
				{
					if (terms.Current is FunctionCall)
					{
						var call = terms.Current as FunctionCall;
						if (call.IsReferenceFunction())
						{
							return;
						}
					}
				}
			}


			// The set drops duplicates, so a cell used twice is listed once.
			var added = refs.Add(visitor.CellRef);
		}

		/// <summary>
		/// Accepts a visitor into an identifier node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public override void Visit(Identifier visitor)
		{
			base.Visit(visitor);

			ids.Add(visitor.Identifier);
		}

		/// <summary>
		/// Accepts a visitor into a function call node.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public override void Visit(FunctionCall visitor)
		{
			// The flags only ever go from false to true. A single matching call anywhere in the
			// tree sets a flag for the whole expression.
			base.Visit(visitor);

			if (visitor.IsVolatile())
			{
				isVolatile = true;
			}

			if (visitor.HasGlobalEvalSideEffects())
			{
				isDynamic = true;
			}

			if (visitor.IsCustom())
			{
				isCustom = true;
			}
		}

		/// <summary>
		/// Gets a collection of all references used in the expression.
		/// </summary>
		public IEnumerable<CellRef> Dependencies
		{
			get { return refs; }
		}

		/// <summary>
		/// Gets a collection of all names used in the expression.
		/// </summary>
		public IEnumerable<string> Identifiers
		{
			get { return ids; }
		}

		/// <summary>
		/// Gets whether the expression uses any volatile functions.
		/// </summary>
		public bool IsVolatile
		{
			get { return isVolatile; }
		}

		/// <summary>
		/// Gets whether the expressions uses any functions that modify global state.
		/// </summary>
		public bool IsDynamic
		{
			get { return isDynamic; }
		}

		public bool IsCustom
		{
			get { return isCustom; }
		}
	}
}
