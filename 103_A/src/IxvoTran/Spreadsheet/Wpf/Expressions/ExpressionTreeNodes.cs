/*
 * Defines the concrete expression tree nodes and how each evaluates. Leaves return stored values
 * or defer to the context; operator nodes evaluate their children through the context and hand the
 * values to Calc, turning OverflowException into a Num error; function calls pass their
 * unevaluated children to the context. Operator nodes also support element-wise evaluation over
 * matrices, and each node rebuilds its own data through Create for cloning.
 */
using System;
using System.Linq;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal class ReferenceNode : ExpressionTreeNode
	{
		public ReferenceNode(CellRef cellRef)
		{
			// Evaluate returns this one Reference; the CellRef setter replaces it rather than
			// changing it.
			reference = new Reference(cellRef);
		}

		protected override ExpressionTreeNode Create()
		{
			return new ReferenceNode(this.CellRef);
		}

		internal override void AcceptVisitor(ExpressionTreeVisitor visitor)
		{
			visitor.VisitReferenceNode(this);
		}

		public override object Evaluate(EvaluationContext context)
		{
			return reference;
		}

		public CellRef CellRef
		{
			get { return reference.Value; }
			set { reference = new Reference(value); }
		}

		private Reference reference;
	}

	internal class LiteralNode : ExpressionTreeNode
	{
		public LiteralNode(Base value)
		{
			this.value = value;
		}

		protected override ExpressionTreeNode Create()
		{
			return new LiteralNode(this.value);
		}

		internal override void AcceptVisitor(ExpressionTreeVisitor visitor)
		{
			visitor.VisitLiteralNode(this);
		}

		public override object Evaluate(EvaluationContext context)
		{
			return value;
		}

		public Base Value
		{
			get { return value; }
		}

		private Base value;
	}

	internal class IdentifierNode : ExpressionTreeNode
	{
		public IdentifierNode(string identifier)
		{
			this.identifier = identifier;
		}

		protected override ExpressionTreeNode Create()
		{
			return new IdentifierNode(identifier);
		}

		internal override void AcceptVisitor(ExpressionTreeVisitor visitor)
		{
			visitor.VisitIdentifierNode(this);
		}

		public override object Evaluate(EvaluationContext context)
		{
			// Resolving the name is left entirely to the context.
			return context.EvaluateIdentifier(context, identifier);
		}

		public string Identifier
		{
			get { return identifier; }
		}

		private string identifier;
	}

	internal class MatrixNode : ExpressionTreeNode
	{
		public MatrixNode(int columns, int rows)
		{
			this.columns = columns;
			this.rows = rows;
		}

		protected override ExpressionTreeNode Create()
		{
			return new MatrixNode(columns, rows);
		}

		internal override void AcceptVisitor(ExpressionTreeVisitor visitor)
		{
			visitor.VisitMatrixNode(this);
		}

		public override object Evaluate(EvaluationContext context)
		{
			// The array is indexed [column, row] while children are stored row by row, so child i
			// goes to column i % columns and row i / columns; with 3 columns, child 4 lands at [1,
			// 1].
			Base[,] value = new Base[columns, rows];

			int child = 0;
			while (child < Children.Count)
			{
				value[child % columns, child / columns] = context.EvaluateToType<Base>(Children[child]);
				child++;
			}

			return new Matrix(value);
		}

		public int Columns
		{
			get { return columns; }
		}

		public int Rows
		{
			get { return rows; }
		}

		private int columns;
		private int rows;
	}

	internal class BinaryOpNode : ExpressionTreeNode
	{
		public BinaryOpNode(BinaryOp op)
		{
			this.op = op;
		}

		protected override ExpressionTreeNode Create()
		{
			return new BinaryOpNode(op);
		}

		internal override void AcceptVisitor(ExpressionTreeVisitor visitor)
		{
			visitor.VisitBinaryOpNode(this);
		}

		public override object Evaluate(EvaluationContext context)
		{
			// Both operands are reduced to scalars first; element-wise handling is in
			// EvaluateAsMatrix.
			object left = context.EvaluateToScalarValue(Children[0]);
			object right = context.EvaluateToScalarValue(Children[1]);

			try
			{
				return Calc.Do(left, right, op, context);
			}
			catch (OverflowException)
			{
				return Error.Num.WithMessage(Strings.MathematicalOverflow);
			}
		}

		public override object EvaluateAsMatrix(EvaluationContext context)
		{
			object left = context.EvaluateToMatrixValue(Children[0]);
			object right = context.EvaluateToMatrixValue(Children[1]);

			try
			{
				return MatrixEvaluate(left, right, op, context);
			}
			catch (OverflowException)
			{
				return Error.Num.WithMessage(Strings.MathematicalOverflow);
			}
		}

		/// <summary>
		/// Two matrices give a result sized to the larger width and height, with cells paired
		/// through MatrixValue; one matrix gets the other operand applied to each element; neither
		/// is an ordinary scalar operation.
		/// </summary>
		private object MatrixEvaluate(object left, object right, BinaryOp op, EvaluationContext context)
		{
			if (left is Matrix)
			{
				Matrix l = (Matrix)left;

				if (right is Matrix)
				{
					Matrix r = (Matrix)right;
					int columns = Math.Max(l.Columns, r.Columns);
					int rows = Math.Max(l.Rows, r.Rows);
					Base[,] value = new Base[columns, rows];

					for (int c = 0; c < columns; c++)
					{
						for (int r1 = 0; r1 < rows; r1++)
						{
							Base v1 = MatrixValue(l, c, r1);
							Base v2 = MatrixValue(r, c, r1);

							// A cell one operand cannot supply becomes an NA error; 2 columns
							// against 3 gives NA throughout the third column.
							if (v1 != null && v2 != null)
								value[c, r1] = (Base)Calc.Do(v1, v2, op, context);
							else value[c, r1] = Error.NA;
						}
					}

					return new Matrix(value);
				}
				else
				{
					int columns = l.Columns;
					int rows = l.Rows;
					Base[,] value = l.Value;

					Base[,] result = new Base[columns, rows];
					for (int c = 0; c < columns; c++)
					{
						for (int r = 0; r < rows; r++)
						{
							result[c, r] = (Base)Calc.Do(value[c, r], right, op, context);
						}
					}

					return new Matrix(result);
				}
			}
			else if (right is Matrix)
			{
				Matrix r = (Matrix)right;
				int columns = r.Columns;
				int rows = r.Rows;
				Base[,] value = r.Value;

				Base[,] result = new Base[columns, rows];
				for (int c = 0; c < columns; c++)
				{
					for (int rr = 0; rr < rows; rr++)
					{
						result[c, rr] = (Base)Calc.Do(left, value[c, rr], op, context);
					}
				}

				return new Matrix(result);
			}

			return Calc.Do(left, right, op, context);
		}

		/// <summary>
		/// Repeats a single column or row across any larger index and returns null when an operand
		/// with several columns or rows has no such cell; a 1-column, 2-row matrix read at column
		/// 2, row 1 gives its [0, 1] cell.
		/// </summary>
		private Base MatrixValue(Matrix value, int c, int r)
		{
			if (c >= value.Columns)
			{
				if (value.Columns == 1)
				{
					c = 0;
				}
				else return null;
			}

			if (r >= value.Rows)
			{
				if (value.Rows == 1)
				{
					r = 0;
				}
				else return null;
			}

			return value.Value[c, r];
		}

		public BinaryOp Op
		{
			get { return op; }
		}

		private BinaryOp op;
	}

	internal class UnaryOpNode : ExpressionTreeNode
	{
		public UnaryOpNode(UnaryOp op)
		{
			this.op = op;
		}

		protected override ExpressionTreeNode Create()
		{
			return new UnaryOpNode(op);
		}

		internal override void AcceptVisitor(ExpressionTreeVisitor visitor)
		{
			visitor.VisitUnaryOpNode(this);
		}

		/// <summary>
		/// The operand is reduced to a scalar before Calc applies the operator.
		/// </summary>
		public override object Evaluate(EvaluationContext context)
		{
			object arg = context.EvaluateToScalarValue(Children[0]);

			try
			{
				return Calc.Do(arg, op, context);
			}
			catch (OverflowException)
			{
				return Error.Num.WithMessage(Strings.MathematicalOverflow);
			}
		}

		public override object EvaluateAsMatrix(EvaluationContext context)
		{
			object arg = context.EvaluateToMatrixValue(Children[0]);

			try
			{
				return MatrixEvaluate(arg, op, context);
			}
			catch (OverflowException)
			{
				return Error.Num.WithMessage(Strings.MathematicalOverflow);
			}
		}

		/// <summary>
		/// A matrix gets the operator on each element; anything else is a scalar operation.
		/// </summary>
		private object MatrixEvaluate(object arg, UnaryOp op, EvaluationContext context)
		{
			if (arg is Matrix)
			{
				Matrix m = (Matrix)arg;
				int columns = m.Columns;
				int rows = m.Rows;
				Base[,] value = m.Value;

				Base[,] result = new Base[columns, rows];
				for (int c = 0; c < columns; c++)
				{
					for (int r = 0; r < rows; r++)
					{
						result[c, r] = (Base)Calc.Do(value[c, r], op, context);
					}
				}

				return new Matrix(result);
			}

			return Calc.Do(arg, op, context);
		}

		public UnaryOp Op
		{
			get { return op; }
		}

		/// <summary>
		/// Percent is the only operator written after its operand.
		/// </summary>
		public bool IsPostfix
		{
			get { return op == UnaryOp.Percent; }
		}

		private UnaryOp op;
	}

	internal class MissingParamNode : ExpressionTreeNode
	{
		public MissingParamNode()
		{
		}

		protected override ExpressionTreeNode Create()
		{
			return new MissingParamNode();
		}

		internal override void AcceptVisitor(ExpressionTreeVisitor visitor)
		{
			visitor.VisitMissingParamNode(this);
		}

		/// <summary>
		/// An omitted argument evaluates to null.
		/// </summary>
		public override object Evaluate(EvaluationContext context)
		{
			return null;
		}
	}

	internal class FunctionCallNode : ExpressionTreeNode
	{
		/// <summary>
		/// name is upper-cased with the invariant culture for lookups and comparisons; originalName
		/// keeps the written spelling, which Create reuses.
		/// </summary>
		public FunctionCallNode(string name)
		{
			originalName = name;
			this.name = name.ToUpperInvariant();
		}

		protected override ExpressionTreeNode Create()
		{
			return new FunctionCallNode(originalName);
		}

		internal override void AcceptVisitor(ExpressionTreeVisitor visitor)
		{
			visitor.VisitFunctionCallNode(this);
		}

		/// <summary>
		/// Children go to the context unevaluated with the upper-cased name. For invariant
		/// functions the context enters invariant mode around the call, and the finally block
		/// leaves it even if the call throws.
		/// </summary>
		public override object Evaluate(EvaluationContext context)
		{
			bool invariant = IsInvariant();

			if (invariant)
				context.EnterInvariant();

			try
			{
				return context.InvokeFunction(context, name, Children);
			}
			finally
			{
				if (invariant)
					context.LeaveInvariant();
			}
		}

		public bool IsInvariant()
		{
			return CoreEvaluator.IsInvariant(name);
		}

		public bool IsVolatile()
		{
			return CoreEvaluator.IsVolatile(name);
		}

		public bool IsDynamic()
		{
			return CoreEvaluator.IsDynamic(name);
		}

		public bool IsCustom()
		{
			return CoreEvaluator.IsCustom(name);
		}

		public string OriginalName
		{
			get { return originalName; }
		}

		public string Name
		{
			get { return name; }
		}

		private string originalName;
		private string name;
	}
}
