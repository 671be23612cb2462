using System;
using System.Collections.Generic;
using System.Collections;

namespace A
{
	using IxvoTran.Spreadsheet.Wpf;
	using IxvoTran.Spreadsheet.Wpf.Expressions;
	using Reference = IxvoTran.Spreadsheet.Wpf.Expressions.Reference;
	using Error = IxvoTran.Spreadsheet.Wpf.Expressions.Error;

	// Stores a set of nodes that represent
	// the tree of the expression.
	class ExpressionTree
	{
		// Initializes a new expression
		// tree with the specified nodes.
		public ExpressionTree(FXZ nodes, IFormatProvider provider)
		{
			var builder = new NZZ(provider);
			nodes.I(builder);
			this.root = builder.Tree;
			// Dependencies, identifiers and the volatile, dynamic and custom flags are gathered
			// once at construction; they are not kept in sync with later changes to the tree
			// except through UpdateReferences.
			CollectDependencies();
		}

		// Initializes a new expression
		// tree with the specified root node.
		public ExpressionTree(ZZZ root)
		{
			this.root = root;
			// With a null root nothing is collected, so the dependency and identifier lists stay
			// null.
			CollectDependencies();
		}

		// Recollects the references on which
		// the expression depends.
		private void CollectDependencies()
		{
			if (null == root)
				return;
			var collector = new EZZ();
			root.XA(collector);
			dependencies = new List<CellRef>(collector.Dependencies);
			identifiers = new List<string>(collector.Identifiers);
			isVolatile = collector.IsVolatile;
			isDynamic = collector.IsDynamic;
			isCustom = collector.IsCustom;
		}

		// Clones the expression tree.
		public ExpressionTree Clone()
		{
			// The constructor already recollects dependencies from the copied tree; the copies
			// that follow overwrite them with this tree's lists so the clone keeps the same state,
			// including any changes made by UpdateReferences.
			var clone = new ExpressionTree(root.AA());
			clone.dependencies = new List<CellRef>(dependencies);
			clone.identifiers = new List<string>(identifiers);
			clone.isVolatile = isVolatile; clone.isDynamic = isDynamic; clone.isCustom = isCustom;
			return clone;
		}

		// Converts the expression to string
		// in the invariant culture.
		public override string ToString()
		{
			return ToInvariantString();
		}

		// Converts the expression to string
		// based on the specified culture info.
		public string Format(IFormatProvider provider)
		{
			var writer = new PZZ(provider);
			this.root.XA(writer);
			return string.Format(
				ERZ.U(8719),
				writer.Text);
		}

		// Serializes the expression in the invariant
		// culture regardless of the current culture.
		public string ToInvariantString()
		{
			// The invariant culture keeps stored formulas readable whatever culture the workbook
			// uses; Format is for display in a given culture.
			var writer = new PZZ(
				System.Globalization.CultureInfo.InvariantCulture);
			root.XA(writer);
			return string.Format(
				ERZ.U(8719),
				writer.Text);
		}

		// Evaluates the expression taking
		// cell values instead of cell references.
		public object EvaluateValue(WorksheetEvaluationContext context)
		{
			try
			{
				return context.EvaluateValue(this.root);
			}
			catch
			{
				// Any exception during evaluation is turned into an error value, so a failing
				// formula shows an error in its cell instead of aborting the recalculation.
				return Error.FA;
			}
		}

		// Evaluates the expression without
		// resolving cell references.
		public object Evaluate(WorksheetEvaluationContext context)
		{
			try
			{
				return context.Evaluate(this.root);
			}
			catch
			{
				return Error.FA;
			}
		}

		// Evaluates the expression taking
		// the values of all referenced cells.
		public object EvaluateValues(WorksheetEvaluationContext context)
		{
			try
			{
				return context.EvaluateValues(this.root);
			}
			catch
			{
				return Error.FA;
			}
		}

		// Visits the tree and changes all
		// cell references according to the function.
		public bool UpdateReferences(Func<CellRef, CellRef> update)
		{
			var updater = new WZZ(update);
			this.root.XA(updater);
			// Only the dependencies are rebuilt after rewriting; the identifiers and flags keep
			// the values collected at construction.
			dependencies = new List<CellRef>(updater.Dependencies);
			// The return value tells callers whether any reference actually changed, so unchanged
			// formulas can be left alone.
			return updater.CausedChanges;
		}

		// Returns the cell references on
		// which this expression depends.
		public IList<CellRef> GetDependencies() { return dependencies; }

		// Returns the identifiers on
		// which this expression depends.
		public IList<string> GetIdentifiers() { return identifiers; }

		/// <summary>
		/// Compares the two trees node by node and returns the result of the match.
		/// </summary>
		public DZZ<int> Match(ExpressionTree other)
		{
			return new TZZ().U(this.root, other.root);
		}

		// Determines if this expression contains
		// a volatile function at least once.
		public bool IsVolatile { get { return isVolatile; } }

		// Determines if this expression contains
		// a dynamic reference evaluation at least once.
		public bool IsDynamic { get { return isDynamic; } }

		// Determines if this expression contains
		// a custom function at least once.
		public bool IsCustom { get { return isCustom; } }

		// The root node of the tree.
		ZZZ root;
		// The dependencies of the expression.
		IList<CellRef> dependencies;
		// The identifiers on which the expression depends.
		IList<string> identifiers;
		// Determines if the function is volatile.
		bool isVolatile;
		// Determines if the function contains dynamic reference evaluation.
		bool isDynamic;
		// Determines if the function uses custom functions.
		bool isCustom;
	}
}
