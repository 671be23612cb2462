/*
 * Three visitors walk an expression tree, each leaning on ExpressionTreeVisitor for traversal and
 * overriding per-node hooks. Analyzer collects cell references, identifiers and volatile, dynamic
 * and custom flags from function calls, and tracks the nodes it is inside so it can skip
 * references under invariant calls. ReferenceRefactorVisitor rewrites each cell reference in place
 * through a caller-supplied function and notes whether any reference changed.
 * ExpressionToStringConverter rebuilds formula text in a StringBuilder, picking the argument
 * separator from the culture's decimal separator. Each instance accumulates state, so its results
 * are read after the tree has been visited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IxvoTran.Spreadsheet.Expressions
{
	/// <summary>
	/// Collects information on expression.
	/// </summary>
	class Analyzer : ExpressionTreeVisitor
	{
		/// <summary>
		/// Nodes being visited, innermost on top; VisitNode pushes and pops around each visit so
		/// reference handlers can walk their ancestors.
		/// </summary>
		Stack<ExpressionTreeNode> parents;

		/// <summary>
		/// A set, so a cell referenced twice, as in A1+A1, is recorded once.
		/// </summary>
		HashSet<CellRef> dependencies;
		HashSet<string> identifiers;

		/// <summary>
		/// These flags are only ever set to true, so one matching function call anywhere in the
		/// tree is enough.
		/// </summary>
		bool isVolatile;
		bool isDynamic;
		bool isCustom;

		public Analyzer()
		{
			parents = new Stack<ExpressionTreeNode>();
			dependencies = new HashSet<CellRef>();
			identifiers = new HashSet<string>();

			isVolatile = false;
			isDynamic = false;
			isCustom = false;
		}

		protected override void VisitNode(ExpressionTreeNode node)
		{
			// The push must come before the base call and the pop after it, so the stack mirrors
			// the path from the root while children are visited.
			parents.Push(node);

			base.VisitNode(node);

			parents.Pop();
		}

		/// <inheritdoc/>
		public override void VisitReferenceNode(ReferenceNode node)
		{
			base.VisitReferenceNode(node);

			/// ignore references to the cells that are used as arguments
			/// to the aggregate functions
			foreach (ExpressionTreeNode ascestor in parents)
			{
				// The as cast yields null for non-call nodes, so only function calls are tested.
				FunctionCallNode fCall = ascestor as FunctionCallNode;
				if (fCall != null && fCall.IsInvariant())
					return;
			}

			dependencies.Add(node.CellRef);
		}

		/// <inheritdoc/>
		public override void VisitIdentifierNode(IdentifierNode node)
		{
			base.VisitIdentifierNode(node);
			identifiers.Add(node.Identifier);
		}

		/// <inheritdoc/>
		public override void VisitFunctionCallNode(FunctionCallNode node)
		{
			// The base call visits arguments first, so nested calls set their flags before the
			// outer one.
			base.VisitFunctionCallNode(node);
			
			if (node.IsVolatile())
				isVolatile = true;

			if (node.IsDynamic())
				isDynamic = true;

			if (node.IsCustom())
				isCustom = true;
		}

		/// <summary>
		/// Returns the live set rather than a copy.
		/// </summary>
		public IEnumerable<CellRef> Dependencies
		{
			get { return dependencies; }
		}

		public IEnumerable<string> Identifiers
		{
			get { return identifiers; }
		}

		public bool IsVolatile
		{
			get { return isVolatile; }
		}

		public bool IsDynamic
		{
			get { return isDynamic; }
		}

		public bool IsCustom
		{
			get { return isCustom; }
		}
	}

	/// <summary>
	/// Visitor that modifies the references in an expression tree.
	/// </summary>
	class ReferenceRefactorVisitor : ExpressionTreeVisitor
	{
		Func<CellRef, CellRef> refactorFunc;
		HashSet<CellRef> dependencies;
		/// <summary>
		/// Starts false and turns true the first time the mapping returns a reference not equal to
		/// the original.
		/// </summary>
		bool causedChanges;

		public ReferenceRefactorVisitor(Func<CellRef, CellRef> func)
		{
			refactorFunc = func;
			dependencies = new HashSet<CellRef>();
		}

		/// <inheritdoc/>
		public override void VisitReferenceNode(ReferenceNode node)
		{
			base.VisitReferenceNode(node);

			var originalRef = node.CellRef;

			node.CellRef = refactorFunc(node.CellRef);

			// The static object.Equals also copes with null references on either side.
			if (!Equals(originalRef, node.CellRef))
				causedChanges = true;

			// Records the mapped reference, and unlike Analyzer does no filtering under invariant
			// calls.
			dependencies.Add(node.CellRef);
		}

		public IEnumerable<CellRef> Dependencies
		{
			get { return dependencies; }
		}

		/// <summary>
		/// Whether the refactor function caused changes.
		/// </summary>
		public bool CausedChanges
		{
			get { return causedChanges; }
		}
	}

	/// <summary>
	/// Converts expression tree to string.
	/// </summary>
	class ExpressionToStringConverter : ExpressionTreeVisitor
	{
		StringBuilder sb;
		IFormatProvider formatProvider;

		string FunctionArgSeparator;

		public ExpressionToStringConverter(IFormatProvider formatProvider)
		{
			this.formatProvider = formatProvider;
			this.sb = new StringBuilder();

			var numFormat = (System.Globalization.NumberFormatInfo) formatProvider.GetFormat(typeof(System.Globalization.NumberFormatInfo));
			// With a comma decimal separator, as in 1,5, a comma between arguments would be
			// ambiguous, so a semicolon is used: ROUND(1,5;0).
			if (numFormat.NumberDecimalSeparator == ",")
				FunctionArgSeparator = ";";
			else
				FunctionArgSeparator = ",";
		}

		/// <inheritdoc/>
		public override void VisitReferenceNode(ReferenceNode node)
		{
			EnclosingPreprocess(node);

			sb.Append(node.CellRef.ToString());

			EnclosingPostprocess(node);
		}

		/// <inheritdoc/>
		public override void VisitLiteralNode(LiteralNode node)
		{
			EnclosingPreprocess(node);

			// Text values are wrapped in double quotes so they read back as string literals rather
			// than identifiers; a quote inside them is doubled.
			if (node.Value is Text)
				sb.Append("\"").Append(string.Format(formatProvider, "{0}", node.Value).Replace("\"", "\"\"")).Append("\"");
			else
				sb.AppendFormat(formatProvider, "{0}", node.Value);

			EnclosingPostprocess(node);
		}

		/// <inheritdoc/>
		public override void VisitIdentifierNode(IdentifierNode node)
		{
			EnclosingPreprocess(node);

			sb.Append(node.Identifier);

			EnclosingPostprocess(node);
		}

		public override void VisitMatrixNode(MatrixNode node)
		{
			EnclosingPreprocess(node);

			sb.Append("{");
			// Children are laid out row by row; with Columns 2 and four children the output is
			// {a,b;c,d}. Matrix elements always use a comma, never FunctionArgSeparator.
			for (int j = 0; j < node.Children.Count; j++)
			{
				node.Children[j].AcceptVisitor(this);
				if (j != node.Children.Count - 1)
				{
					if ((j + 1) % node.Columns == 0)
						sb.Append(";");
					else
						sb.Append(",");
				}
			}
			sb.Append("}");

			EnclosingPostprocess(node);
		}

		/// <inheritdoc/>
		public override void VisitBinaryOpNode(BinaryOpNode node)
		{
			EnclosingPreprocess(node);

			// Parentheses come only from the Enclosed flag, never from operator precedence, so the
			// tree must carry them.
			node.Children[0].AcceptVisitor(this);

			switch (node.Op)
			{
				case BinaryOp.Add:
					sb.Append("+");
					break;
				case BinaryOp.Concat:
					sb.Append("&");
					break;
				case BinaryOp.Divide:
					sb.Append("/");
					break;
				case BinaryOp.Dot:
					sb.Append(".");
					break;
				case BinaryOp.Equal:
					sb.Append("=");
					break;
				case BinaryOp.Exponent:
					sb.Append("^");
					break;
				case BinaryOp.Greater:
					sb.Append(">");
					break;
				case BinaryOp.GreaterOrEqual:
					sb.Append(">=");
					break;
				case BinaryOp.Less:
					sb.Append("<");
					break;
				case BinaryOp.LessOrEqual:
					sb.Append("<=");
					break;
				case BinaryOp.Multiply:
					sb.Append("*");
					break;
				case BinaryOp.NotEqual:
					sb.Append("<>");
					break;
				case BinaryOp.Subtract:
					sb.Append("-");
					break;
			}

			node.Children[1].AcceptVisitor(this);

			EnclosingPostprocess(node);
		}

		/// <inheritdoc/>
		public override void VisitUnaryOpNode(UnaryOpNode node)
		{
			EnclosingPreprocess(node);

			// Postfix operators such as percent print the operand first (50%), while prefix ones
			// print the symbol first (-A1).
			if (node.IsPostfix)
				node.AcceptChildren(this);

			switch (node.Op)
			{
				case UnaryOp.Minus:
					sb.Append("-");
					break;
				case UnaryOp.Percent:
					sb.Append("%");
					break;
				case UnaryOp.Plus:
					sb.Append("+");
					break;
			}

			if (!node.IsPostfix)
				node.AcceptChildren(this);

			EnclosingPostprocess(node);
		}

		public override void VisitMissingParamNode(MissingParamNode node)
		{
			// do not output anything
		}

		/// <inheritdoc/>
		public override void VisitFunctionCallNode(FunctionCallNode node)
		{
			EnclosingPreprocess(node);

			sb.Append(Utilities.EscapeFunctionName(node.OriginalName));
			sb.Append("(");

			for (int i = 0; i < node.Children.Count; i++)
			{
				node.Children[i].AcceptVisitor(this);
				if (i != node.Children.Count - 1)
					sb.Append(FunctionArgSeparator);
			}
			
			sb.Append(")");

			EnclosingPostprocess(node);
		}

		/// <summary>
		/// Opens a parenthesis for an Enclosed node; EnclosingPostprocess closes it, and the two
		/// must always be called as a pair.
		/// </summary>
		void EnclosingPreprocess(ExpressionTreeNode node)
		{
			if (node.Enclosed)
				sb.Append("(");
		}

		void EnclosingPostprocess(ExpressionTreeNode node)
		{
			if (node.Enclosed)
				sb.Append(")");
		}

		public string Text
		{
			// Returns everything appended so far, so visiting a second tree appends to the first
			// tree's text.
			get { return sb.ToString(); }
		}
	}
}
