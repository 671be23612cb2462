using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace IxvoTran.Spreadsheet.Expressions
{
	/// <summary>
	/// Evaluation state for one formula at a time: the current cell, its worksheet and the
	/// references read while evaluating it. Expression tree nodes evaluate their operands
	/// through it; identifiers and functions go to the core evaluator first, then to the
	/// workbook's extended evaluator.
	/// </summary>
	/// <remarks>
	/// Joined from the WPF spreadsheet's formula evaluation context (103), with the members
	/// 037's tree nodes and core evaluator call.
	/// </remarks>
	public class EvaluationContext : IExpressionEvaluatorContext, IExpressionEvaluator
	{
		private readonly Workbook workbook;
		private readonly CoreEvaluator coreEvaluator;
		private Worksheet worksheet;
		private int column;
		private int row;
		private object oldValue;
		private HashSet<CellRef> dynamicDependencies;
		private int invariantCount;

		/// <summary>
		/// Initializes a context that evaluates formulas of the specified workbook.
		/// </summary>
		public EvaluationContext(Workbook workbook)
		{
			this.workbook = workbook;
			coreEvaluator = new CoreEvaluator();
			dynamicDependencies = new HashSet<CellRef>();
		}

		#region Current cell

		/// <summary>
		/// Makes the specified cell the current one: relative references and implicit
		/// intersections are resolved against it.
		/// </summary>
		public void Prepare(Worksheet worksheet, int column, int row)
		{
			this.worksheet = worksheet;
			this.column = column;
			this.row = row;
			this.oldValue = null;
			dynamicDependencies = new HashSet<CellRef>();
		}

		internal void Prepare(CellStorage cell)
		{
			Prepare(cell.Worksheet, cell.Column, cell.Row);
			// Captured before evaluation, so a formula can read the cell's previous result.
			oldValue = cell.CalculatedValue;
		}

		public Workbook Workbook { get { return workbook; } }
		public Worksheet CurrentWorksheet { get { return worksheet; } }
		public int CurrentColumn { get { return column; } }
		public int CurrentRow { get { return row; } }
		public object OldValue { get { return oldValue; } }
		public CultureInfo Locale { get { return workbook.Locale; } }

		public int Finance_MaxIterations { get { return workbook.CalculationMaxIterations; } }
		public double Finance_Precision { get { return workbook.CalculationPrecision; } }

		/// <summary>
		/// Gets the references a dynamic function (such as INDIRECT or OFFSET) read during the
		/// last evaluation.
		/// </summary>
		internal IEnumerable<CellRef> DynamicDependencies
		{
			get { return dynamicDependencies; }
		}

		internal void AddDynamicDependency(CellRef reference)
		{
			if (invariantCount == 0)
				dynamicDependencies.Add(reference);
		}

		/// <summary>
		/// Marks the start of a function call whose arguments are not dependencies of the cell
		/// (see FunctionCallNode.IsInvariant); must be paired with <see cref="LeaveInvariant"/>.
		/// </summary>
		internal void EnterInvariant()
		{
			invariantCount++;
		}

		internal void LeaveInvariant()
		{
			invariantCount--;
		}

		#endregion

		#region Cells

		/// <summary>
		/// Returns the worksheet with the specified name; an empty name is the current worksheet.
		/// </summary>
		internal Worksheet GetSheet(string sheetName)
		{
			if (string.IsNullOrEmpty(sheetName))
				return worksheet;

			return workbook.Worksheets[sheetName];
		}

		/// <summary>
		/// Finds the storage of the referenced cell; false when its worksheet does not exist.
		/// The storage is null for a cell that was never set.
		/// </summary>
		internal bool TryGetCell(CellRef reference, out CellStorage cell)
		{
			Worksheet sheet = GetSheet(reference.SheetRef);
			if (sheet == null)
			{
				cell = null;
				return false;
			}

			cell = sheet.CellStorage[reference.Left, reference.Top];
			return true;
		}

		/// <summary>
		/// Returns the value of a cell: <see cref="Blank"/> for an empty cell, #REF! for a
		/// missing worksheet or a position off the sheet.
		/// </summary>
		internal object GetCellValue(string sheetName, int column, int row)
		{
			if (column < 0 || row < 0)
				return Error.Ref.WithMessage("The reference is outside the worksheet.");

			Worksheet sheet = GetSheet(sheetName);
			if (sheet == null)
				return Error.Ref.WithMessage("The worksheet '{0}' does not exist.", sheetName);

			CellStorage cell = sheet.CellStorage[column, row];
			if (cell == null)
				return Blank.Instance;

			object value = cell.Value;
			if (value == null)
				return Blank.Instance;

			return TypeConverter.ToBase(value) ?? (object)Blank.Instance;
		}

		/// <summary>
		/// Returns the value of a single cell, or the values of the cells of a range row by row.
		/// </summary>
		internal object GetCellsValue(CellRef reference)
		{
			if (reference.IsPoint)
				return GetCellValue(reference.SheetRef, reference.Left, reference.Top);

			if (GetSheet(reference.SheetRef) == null)
				return Error.Ref.WithMessage("The worksheet '{0}' does not exist.", reference.SheetRef);

			var values = new List<object>();
			for (int r = reference.Top; r <= reference.Bottom; r++)
				for (int c = reference.Left; c <= reference.Right; c++)
					values.Add(GetCellValue(reference.SheetRef, c, r));
			return values;
		}

		#endregion

		#region Operand evaluation

		/// <summary>
		/// Evaluates an operand: a tree node is evaluated, other values are converted to
		/// expression values. A reference result stays a reference.
		/// </summary>
		internal object Evaluate(object operand)
		{
			var node = operand as ExpressionTreeNode;
			if (node != null)
				return node.Evaluate(this);

			if (operand == null || operand is Base)
				return operand;

			return TypeConverter.ToBase(operand);
		}

		/// <summary>
		/// Evaluates an operand and reduces a range reference to the one cell that lies in the
		/// current cell's row or column (implicit intersection); #VALUE! when there is none.
		/// </summary>
		internal object EvaluateToScalar(object operand)
		{
			object value = Evaluate(operand);
			var reference = value as Reference;
			if (reference == null || reference.Value.IsPoint)
				return value;

			CellRef point = reference.Value.Intersect(column, row);
			if (point == null)
				return Error.Value.WithMessage("The range does not intersect the row or column of the formula.");

			return new Reference(point);
		}

		/// <summary>
		/// Evaluates an operand to a single value: a reference gives the value of its cell (see
		/// <see cref="EvaluateToScalar"/>), a matrix its first element.
		/// </summary>
		internal object EvaluateToScalarValue(object operand)
		{
			object value = EvaluateToScalar(operand);

			var reference = value as Reference;
			if (reference != null)
				return GetCellValue(reference.Value.SheetRef, reference.Value.Left, reference.Value.Top);

			var matrix = value as Matrix;
			if (matrix != null)
				return matrix.Columns > 0 && matrix.Rows > 0 ? matrix.Value[0, 0] : (object)Error.Value;

			return value;
		}

		/// <summary>
		/// Evaluates an operand of a matrix operation: a range reference gives the matrix of its
		/// values, a single cell its value.
		/// </summary>
		internal object EvaluateToMatrixValue(object operand)
		{
			object value = Evaluate(operand);

			var reference = value as Reference;
			if (reference == null)
				return value;

			CellRef cellRef = reference.Value;
			if (cellRef.IsPoint)
				return GetCellValue(cellRef.SheetRef, cellRef.Left, cellRef.Top);

			if (GetSheet(cellRef.SheetRef) == null)
				return Error.Ref.WithMessage("The worksheet '{0}' does not exist.", cellRef.SheetRef);

			var values = new Base[cellRef.Width, cellRef.Height];
			for (int c = 0; c < cellRef.Width; c++)
				for (int r = 0; r < cellRef.Height; r++)
					values[c, r] = (Base)GetCellValue(cellRef.SheetRef, cellRef.Left + c, cellRef.Top + r);
			return new Matrix(values);
		}

		/// <summary>
		/// Evaluates an operand to a matrix (see <see cref="EvaluateToMatrixValue"/>).
		/// </summary>
		internal object EvaluateMatrix(object operand)
		{
			return EvaluateToMatrixValue(operand);
		}

		/// <summary>
		/// Evaluates an operand to a single value of the specified type; null when it cannot be
		/// converted.
		/// </summary>
		internal T EvaluateToType<T>(object operand) where T : Base
		{
			object value = EvaluateToScalarValue(operand);
			T result;
			if (value is T)
				return (T)value;
			if (TypeConverter.TryConvert<T>(value, this, out result))
				return result;
			return null;
		}

		/// <summary>
		/// Evaluates the criterion operand of a conditional function (COUNTIF, SUMIF, ...).
		/// </summary>
		internal Criterion EvaluateToCriterion(object operand)
		{
			object value = EvaluateToScalarValue(operand);

			if (value is Numeric)
				return new Criterion(((Numeric)value).Value);
			if (value is Logical)
				return (bool)(Logical)value ? Criterion.True : Criterion.False;
			if (value is Text)
				return new Criterion(((Text)value).Value);
			return Criterion.Empty;
		}

		#endregion

		#region IExpressionEvaluatorContext

		public object GetFormat(Type formatType)
		{
			// Lets callers holding only an IFormatProvider get back this context; other formats
			// come from the workbook locale.
			if (formatType == typeof(EvaluationContext))
				return this;

			return Locale.GetFormat(formatType);
		}

		public IExpressionEvaluator GetCoreEvaluator()
		{
			return coreEvaluator;
		}

		public object GetError(ErrorType errorType, string message)
		{
			Error error = Error.FromCode((int)errorType);
			if (error == null)
				return null;

			return error.WithMessage(message);
		}

		/// <summary>
		/// Resolves an operand to a value: a reference gives its cell's value (see
		/// <see cref="EvaluateToScalarValue"/>).
		/// </summary>
		public object ToValue(object value)
		{
			return EvaluateToScalarValue(value);
		}

		/// <summary>
		/// Resolves an operand to the list of its values: all cells of a referenced range or all
		/// elements of a matrix or sequence, or the single value.
		/// </summary>
		internal object[] ToValues(object value)
		{
			value = Evaluate(value);

			var reference = value as Reference;
			if (reference != null)
			{
				object values = GetCellsValue(reference.Value);
				if (values is IEnumerable)
					return ((IEnumerable)values).Cast<object>().ToArray();
				return new object[] { values };
			}

			var matrix = value as Matrix;
			if (matrix != null)
			{
				var result = new List<object>();
				for (int r = 0; r < matrix.Rows; r++)
					for (int c = 0; c < matrix.Columns; c++)
						result.Add(matrix.Value[c, r]);
				return result.ToArray();
			}

			var sequence = value as Sequence;
			if (sequence != null)
				return sequence.Value.Cast<object>().ToArray();

			return new object[] { value };
		}

		public double? ToDouble(object value)
		{
			Number number;
			return TypeConverter.TryConvert<Number>(ToValue(value), this, out number) ? number.Value : (double?)null;
		}

		public string ToString(object value)
		{
			Text text;
			return TypeConverter.TryConvert<Text>(ToValue(value), this, out text) ? text.Value : null;
		}

		public bool? ToBool(object value)
		{
			Logical logical;
			return TypeConverter.TryConvert<Logical>(ToValue(value), this, out logical) ? (bool)logical : (bool?)null;
		}

		public DateTime? ToDateTime(object value)
		{
			Date date;
			return TypeConverter.TryConvert<Date>(ToValue(value), this, out date) ? (DateTime)date : (DateTime?)null;
		}

		public TimeSpan? ToTimeSpan(object value)
		{
			Time time;
			return TypeConverter.TryConvert<Time>(ToValue(value), this, out time) ? (TimeSpan)time : (TimeSpan?)null;
		}

		#endregion

		#region IExpressionEvaluator

		/// <summary>
		/// Evaluates an identifier: the core evaluator (constants, errors, named ranges) first,
		/// then the workbook's extended evaluator; #NAME? when neither knows it.
		/// </summary>
		public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
		{
			object result = coreEvaluator.EvaluateIdentifier(context, identifier);
			if (result != null)
				return result;

			IExpressionEvaluator extended = workbook.ExtendedEvaluator;
			if (extended != null)
			{
				result = extended.EvaluateIdentifier(context, identifier);
				if (result != null)
					return TypeConverter.ToBase(result) ?? (object)Error.Name;
			}

			return Error.Name.WithMessage("Unknown name '{0}'.", identifier);
		}

		/// <summary>
		/// Calls a function: the built-in functions first, then the workbook's extended
		/// evaluator; #NAME? when neither has it.
		/// </summary>
		public object InvokeFunction(IExpressionEvaluatorContext context, string name, IList parameters)
		{
			object result = coreEvaluator.InvokeFunction(context, name, parameters);
			if (result != null)
				return result;

			IExpressionEvaluator extended = workbook.ExtendedEvaluator;
			if (extended != null)
			{
				result = extended.InvokeFunction(context, name, parameters);
				if (result != null)
					return TypeConverter.ToBase(result) ?? (object)Error.Name;
			}

			return Error.Name.WithMessage("Unknown function '{0}'.", name);
		}

		#endregion
	}
}
