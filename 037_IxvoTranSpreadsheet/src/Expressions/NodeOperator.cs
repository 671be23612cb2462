using System;

namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// Detrmines the available binary operators.
    /// </summary>
    internal class BinaryOpNode : ExpressionTreeNode
    {
        private BinaryOp op;

        public BinaryOpNode(BinaryOp op)
        {
            this.op = op;
        }

        /// <summary>
        /// Creates a new instance of BinaryOpNode.
        /// </summary>
        protected override ExpressionTreeNode Create()
        {
            return new BinaryOpNode(this.op);
        }

        /// <summary>
        /// Gets the operator this node represents.
        /// </summary>
        public BinaryOp Op
        {
            get { return this.op; }
        }

        /// <summary>
        /// Allows the visitor to perform an operation on this node without having to determine its exact type.
        /// </summary>
        internal override void AcceptVisitor(ExpressionTreeVisitor visitor)
        {
            visitor.VisitBinaryOpNode(this);
        }

        /// <summary>
        /// Evaluates the operation using the values from the left and right operands.
        /// </summary>
        public override object Evaluate(EvaluationContext context)
        {
            // Both operands are reduced to scalars before the operator is applied, so ranges here
            // never reach Calc.Do as matrices.
            object a = context.EvaluateToScalarValue(this.Children[0]);
            object b = context.EvaluateToScalarValue(this.Children[1]);
            try
            {
                return Calc.Do(a, b, this.op, context);
            }
            catch (OverflowException)
            {
                // Arithmetic overflow surfaces as #NUM! instead of an exception.
                return Error.Num.WithMessage(Strings.NumberTooBig);
            }
        }

        /// <summary>
        /// Evaluates the expression represented by this node, as if it was a matrix formula.
        /// </summary>
        public override object EvaluateAsMatrix(EvaluationContext context)
        {
            // In matrix mode the operands may stay matrices, and CalcMatrix broadcasts between
            // them.
            object a = context.EvaluateToMatrixValue(this.Children[0]);
            object b = context.EvaluateToMatrixValue(this.Children[1]);
            try
            {
                return CalcMatrix(a, b, this.op, context);
            }
            catch (OverflowException)
            {
                return Error.Num.WithMessage(Strings.NumberTooBig);
            }
        }

        /// <summary>
        /// Applies the operator element-wise to the specified values, as if they were matrices.
        /// </summary>
        /// <param name="a">The left operand of the operator.</param>
        /// <param name="b">The right operand of the operator.</param>
        /// <param name="op">Determines which operator to apply to the operands.</param>
        /// <param name="context">Environment for the evaluation.</param>
        private static object CalcMatrix(object a, object b, BinaryOp op, EvaluationContext context)
        {
            if (a is Matrix)
            {
                Matrix ma = (Matrix)a;
                if (b is Matrix)
                {
                    Matrix mb = (Matrix)b;

                    // Applies the operator element-by-element and allows mismatched
                    // left and right side dimensions. The result's dimensions is the 
                    // maximum of the left and right sides.

                    int width = Math.Max(ma.Columns, mb.Columns);
                    // The result size is the larger of each dimension. A 1x3 combined with a 2x3
                    // gives 2x3, with the single column repeated.
                    int height = Math.Max(ma.Rows, mb.Rows);

                    Base[,] result = new Base[width, height];

                    for (int x = 0; x < width; x++)
                    {
                        for (int y = 0; y < height; y++)
                        {
                            Base v1 = GetMatrixItem(ma, x, y);
                            Base v2 = GetMatrixItem(mb, x, y);

                            if (v1 != null && v2 != null)
                            {
                                // The cast assumes Calc.Do always returns a Base for Base
                                // operands; any other result throws InvalidCastException.
                                result[x, y] = (Base)Calc.Do(v1, v2, op, context);
                            }
                            else
                            {
                                // A cell that exists in neither operand, and cannot be broadcast,
                                // becomes #N/A.
                                result[x, y] = Error.NA;
                            }
                        }
                    }

                    return new Matrix(result);
                }
                else
                {
                    int width = ma.Columns;
                    int height = ma.Rows;

                    Base[,] av = ma.Value;
                    Base[,] result = new Base[width, height];

                    for (int x = 0; x < width; x++)
                    {
                        for (int y = 0; y < height; y++)
                        {
                            // A scalar right operand is applied to every element, keeping the left
                            // matrix's size.
                            result[x, y] = (Base)Calc.Do(av[x, y], b, op, context);
                        }
                    }

                    return new Matrix(result);
                }
            }
            else if (b is Matrix)
            {
                Matrix mb = (Matrix)b;

                int width = mb.Columns;
                int height = mb.Rows;

                Base[,] bv = mb.Value;
                Base[,] result = new Base[width, height];
                for (int x = 0; x < width; x++)
                {
                    for (int y = 0; y < height; y++)
                    {
                        // A scalar left operand is applied to every element, keeping the right
                        // matrix's size, and operand order is preserved.
                        result[x, y] = (Base)Calc.Do(a, bv[x, y], op, context);
                    }
                }

                return new Matrix(result);
            }
            else
            {
                return Calc.Do(a, b, op, context);
            }
        }

        /// <summary>
        /// Gets an element from an intersection, mismatched along one of its dimensions.
        /// </summary>
        /// <param name="a">The intersection.</param>
        /// <param name="x">X coordinate of the element to get.</param>
        /// <param name="y">Y coordinate of the element to get.</param>
        /// <returns>Element at the specified coordinates, or null if the coordinates are 
        /// incompatible with both of the intersection's dimensions.</returns>
        private static Base GetMatrixItem(Matrix a, int x, int y)
        {
            // A dimension of length 1 is stretched to any index along it; a longer dimension that
            // is too short returns null.
            if (x >= a.Columns)
            {
                if (a.Columns == 1) x = 0;
                else return null;
            }

            if (y >= a.Rows)
            {
                if (a.Rows == 1) y = 0;
                else return null;
            }

            return a.Value[x, y];
        }
    }

    /// <summary>
    /// Detrmines the available unary operators.
    /// </summary>
    internal class UnaryOpNode : ExpressionTreeNode
    {
        private UnaryOp op;

        public UnaryOpNode(UnaryOp op)
        {
            this.op = op;
        }

        /// <summary>
        /// Creates a new instance of UnaryOpNode.
        /// </summary>
        protected override ExpressionTreeNode Create()
        {
            return new UnaryOpNode(this.op);
        }

        /// <summary>
        /// Gets the operator this node represents.
        /// </summary>
        public UnaryOp Op
        {
            get { return this.op; }
        }

        /// <summary>
        /// Gets whether this is a postfix operation.
        /// </summary>
        public bool IsPostfix
        {
            // Only percent is written after its operand; printers rely on this to place the
            // symbol.
            get { return this.op == UnaryOp.Percent; }
        }

        /// <summary>
        /// Allows the visitor to perform an operation on this node without having to determine its exact type.
        /// </summary>
        internal override void AcceptVisitor(ExpressionTreeVisitor visitor)
        {
            visitor.VisitUnaryOpNode(this);
        }

        /// <summary>
        /// Evaluates the operation using the value of the operand.
        /// </summary>
        public override object Evaluate(EvaluationContext context)
        {
            object a = context.EvaluateToScalarValue(this.Children[0]);

            try
            {
                return Calc.Do(a, this.op, context);
            }
            catch (OverflowException)
            {
                return Error.Num.WithMessage(Strings.NumberTooBig);
            }
        }

        /// <summary>
        /// Evaluates the expression represented by this node, as if it was a matrix formula.
        /// </summary>
        public override object EvaluateAsMatrix(EvaluationContext context)
        {
            object a = context.EvaluateToMatrixValue(this.Children[0]);

            try
            {
                // The unary operator is applied to each element, and the matrix shape stays the
                // same.
                return CalcMatrix(a, this.op, context);
            }
            catch (OverflowException)
            {
                return Error.Num.WithMessage(Strings.NumberTooBig);
            }
        }

		/// <summary>
		/// Applies the operator element-wise to the specified values, as if they were matrices.
		/// </summary>
		/// <param name="a">The operand of the operator.</param>
		/// <param name="op">Determines which operator to apply to the operand.</param>
		/// <param name="context">Environment for the evaluation.</param>
		private static object CalcMatrix(object a, UnaryOp op, EvaluationContext context)
		{
			if (a is Matrix)
			{
				Matrix ma = (Matrix)a;

				int width = ma.Columns;
				int height = ma.Rows;

				Base[,] av = ma.Value;
				Base[,] result = new Base[width, height];

				for (int x = 0; x < width; x++)
				{
					for (int y = 0; y < height; y++)
					{
						result[x, y] = (Base)Calc.Do(av[x, y], op, context);
					}
				}

				return new Matrix(result);
			}
			else
			{
				return Calc.Do(a, op, context);
			}
		}
	}
}
