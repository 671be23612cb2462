using System;
using System.Collections.Generic;
using System.Globalization;

namespace IxvoTran.Spreadsheet.Expressions
{
	/// <summary>
	/// A parsed formula: its expression tree together with the cell references and identifiers
	/// it depends on and whether it calls volatile, dynamic or custom functions, all worked out
	/// once when the formula is built.
	/// </summary>
	/// <remarks>
	/// Joined from the WPF spreadsheet's compiled formula (103), with 037's tree builder,
	/// analyzer, reference rewriter and text writer.
	/// </remarks>
	public class Expression
	{
		private ExpressionTreeNode tree;
		private List<CellRef> dependencies;
		private List<string> identifiers;
		private bool isVolatile;
		private bool isDynamic;
		private bool isCustom;

		/// <summary>
		/// Builds the expression from a parse tree; numbers and dates in it are read in the
		/// specified culture.
		/// </summary>
		public Expression(ParseTreeNode syntax, IFormatProvider formatProvider)
		{
			var builder = new ExpressionTreeBuilder(formatProvider);
			syntax.Accept(builder);

			tree = builder.Tree;
			Analyze();
		}

		private Expression(ExpressionTreeNode tree)
		{
			this.tree = tree;
			Analyze();
		}

		private void Analyze()
		{
			if (tree == null)
			{
				dependencies = new List<CellRef>();
				identifiers = new List<string>();
				return;
			}

			var analyzer = new Analyzer();
			tree.AcceptVisitor(analyzer);

			dependencies = new List<CellRef>(analyzer.Dependencies);
			identifiers = new List<string>(analyzer.Identifiers);
			isVolatile = analyzer.IsVolatile;
			isDynamic = analyzer.IsDynamic;
			isCustom = analyzer.IsCustom;
		}

		/// <summary>
		/// Returns a deep copy of the expression.
		/// </summary>
		public Expression Clone()
		{
			return new Expression(tree != null ? tree.Clone() : null);
		}

		/// <summary>
		/// Gets the expression tree.
		/// </summary>
		internal ExpressionTreeNode Tree
		{
			get { return tree; }
		}

		/// <summary>
		/// Returns the formula text (with the leading '=') in the invariant culture.
		/// </summary>
		public override string ToString()
		{
			return ToStringInvariant();
		}

		/// <summary>
		/// Returns the formula text (with the leading '=') in the specified culture.
		/// </summary>
		public string ToString(IFormatProvider formatProvider)
		{
			var writer = new ExpressionToStringConverter(formatProvider ?? CultureInfo.InvariantCulture);
			tree.AcceptVisitor(writer);
			return "=" + writer.Text;
		}

		/// <summary>
		/// Returns the formula text (with the leading '=') in the invariant culture.
		/// </summary>
		public string ToStringInvariant()
		{
			return ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Evaluates the formula in the specified context; a reference result gives the value of
		/// the referenced cell (a blank cell gives zero), and a failure gives an error value.
		/// </summary>
		public object Evaluate(EvaluationContext context)
		{
			try
			{
				object result = context.ToValue(tree.Evaluate(context));
				// A formula that only refers to a blank cell shows 0, not an empty cell.
				if (result is Blank)
					result = Number.Zero;
				return result;
			}
			catch (Exception)
			{
				return Error.General;
			}
		}

		/// <summary>
		/// Evaluates the formula without resolving a reference result to cell values.
		/// </summary>
		public object EvaluateRaw(EvaluationContext context)
		{
			try
			{
				return tree.Evaluate(context);
			}
			catch (Exception)
			{
				return Error.General;
			}
		}

		/// <summary>
		/// Evaluates the formula to the list of its values: every value of a referenced range or
		/// of a matrix, or the single value otherwise.
		/// </summary>
		public object[] EvaluateToArray(EvaluationContext context)
		{
			try
			{
				return context.ToValues(tree.Evaluate(context));
			}
			catch (Exception)
			{
				return new object[] { Error.General };
			}
		}

		/// <summary>
		/// Rewrites the cell references of the formula.
		/// </summary>
		/// <returns>True when a reference changed.</returns>
		public bool RefactorReferences(Func<CellRef, CellRef> func)
		{
			if (tree == null)
				return false;

			var visitor = new ReferenceRefactorVisitor(func);
			tree.AcceptVisitor(visitor);

			// Only the dependencies change with the references; identifiers and flags stay.
			dependencies = new List<CellRef>(visitor.Dependencies);
			return visitor.CausedChanges;
		}

		/// <summary>
		/// Returns the cell references the formula reads.
		/// </summary>
		public IList<CellRef> GetDependencies()
		{
			return dependencies;
		}

		/// <summary>
		/// Returns the identifiers (named ranges) the formula uses.
		/// </summary>
		public IList<string> GetIdentifiers()
		{
			return identifiers;
		}

		/// <summary>
		/// Gets whether the formula calls a function that must be recalculated on every change.
		/// </summary>
		public bool IsVolatile { get { return isVolatile; } }

		/// <summary>
		/// Gets whether the formula calls a function whose references are known only when it runs.
		/// </summary>
		public bool IsDynamic { get { return isDynamic; } }

		/// <summary>
		/// Gets whether the formula calls a function that is not built in.
		/// </summary>
		public bool IsCustom { get { return isCustom; } }
	}
}
