using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace A
{
	using IxvoTran.Spreadsheet.Wpf;
	using IxvoTran.Spreadsheet.Wpf.Expressions;
	using Reference = IxvoTran.Spreadsheet.Wpf.Expressions.Reference;
	using Error = IxvoTran.Spreadsheet.Wpf.Expressions.Error;

	// The default expression evaluator context
	// that is used when we evaluate an expression
	// directly on a worksheet.
	class WorksheetEvaluationContext : IExpressionEvaluatorContext, IFormatProvider, IExpressionEvaluator
	{
		// Constructs a new context
		// for the specified workbook.
		public WorksheetEvaluationContext(Workbook workbook)
		{
			this.workbook = workbook; coreEvaluator = new QZZ();
		}

		// Initializes the context
		// for evaluation on worksheet
		// at the specified column and row.
		public void Initialize(
			Worksheet worksheet, int column, int row)
		{
			this.worksheet = worksheet; this.column = column; this.row = row;
			// Each call to Initialize starts a new dependency set, so the context must be
			// initialized again before every top-level evaluation or references collected earlier
			// would carry over into the next cell.
			dependencies = new HashSet<CellRef>();
		}

		// Returns the format object
		// from workbook's locale.
		public object GetFormat(Type formatType)
		{
			// Return this, since we need the context for
			// errors, dates, etc.
			if (formatType == typeof(WorksheetEvaluationContext))
				return this;
			// Other format types go to the workbook locale, so number and date formatting follow
			// the workbook rather than the thread culture.
			return workbook.Locale.GetFormat(formatType);
		}

		// Obtains the worksheet indicated by the ref
		// and returns the data of the cell.
		public bool TryGetCellData(CellRef cellRef, out WPA data)
		{
			return TryGetCellData(cellRef.SheetRef, cellRef.Left, cellRef.Top, out data);
		}

		// Obtains the worksheet indicated by the ref
		// and returns the data of the cell.
		public bool TryGetCellData(
			string sheetRef, int column, int row, out WPA data)
		{
			Worksheet sheet = GetWorksheet(sheetRef);
			if (null == sheet)
			{
				data = null; return false;
			}
			// A sheet that exists but a cell that holds no data still returns true with null data;
			// callers treat that case as blank rather than as a missing sheet.
			data = sheet.CellStorage[column, row]; return true;
		}

		// Obtains the worksheet indicated by the ref
		// and returns the evaluated content of the cell.
		public object GetCellValue(CellRef cellRef)
		{
			return GetCellValue(cellRef.SheetRef, cellRef.Left, cellRef.Top);
		}

		// Obtains the worksheet indicated by the ref
		// and returns the evaluated content of the cell.
		public object GetCellValue(
			string sheetRef, int column, int row)
		{
			// Negative coordinates can result from relative references shifted past the sheet
			// edge; they yield an error value instead of reaching cell storage.
			if (0 > column || 0 > row)
				return Error.GA.MX(ERZ.U(34631));
			WPA data;
			if (!TryGetCellData(sheetRef, column, row, out data))
				return Error.GA;
			if (null == data)
				return Blank.Instance;
			return data.Value;
		}

		// Returns the evaluated objects from
		// the worksheet indicated by this reference.
		public object GetRangeValues(CellRef cellRef)
		{
			if (!cellRef.IsValid)
				return Error.GA.MX(ERZ.U(34631));

			Worksheet sheet = GetWorksheet(cellRef);
			if (null == sheet)
				return Error.GA;

			// The range is returned lazily as a sequence of values, so cells are read only when
			// the caller enumerates it.
			return sheet.CellStorage.K(
				cellRef.Left, cellRef.Top, cellRef.Right, cellRef.Bottom)
				.Select(data => data.Value);
		}

		// Obtains the worksheet indicated by the ref.
		private Worksheet GetWorksheet(CellRef cellRef)
		{
			string name = cellRef.SheetRef;
			// An empty sheet name means the reference is local to the worksheet being evaluated.
			if (string.IsNullOrEmpty(name))
				name = CurrentWorksheet.Name;
			return workbook.Worksheets[name];
		}

		// Obtains the worksheet indicated
		// by the current worksheet or the name.
		private Worksheet GetWorksheet(string name)
		{
			if (string.IsNullOrEmpty(name))
				name = CurrentWorksheet.Name;
			return workbook.Worksheets[name];
		}

		// Adds a reference for a cell dependency.
		// References must be collected only
		// at the top level of evaluation.
		public void AddDependency(CellRef cellRef)
		{
			// Nested evaluations, such as cells reached while evaluating other cells, run with a
			// level above zero; only references seen directly by the top-level formula are
			// recorded. EnterRecursion and LeaveRecursion must be paired or later dependencies are
			// dropped.
			if (0 == recursionLevel)
				dependencies.Add(cellRef);
		}

		// Increases the level of recursion.
		public void EnterRecursion() { recursionLevel++; }

		// Decreases the level of recursion.
		public void LeaveRecursion() { recursionLevel--; }

		// Evaluates the given identifier with the core
		// evaluator, then with the extended evaluator.
		public object EvaluateIdentifier(
			IExpressionEvaluatorContext context,
			string identifier)
		{
			object result =
				coreEvaluator.EvaluateIdentifier(
				context, identifier);
			// A null result from the core evaluator means the identifier is unknown to it, not an
			// error, so lookup falls through to the extended evaluator.
			if (null != result)
				return result;

			var extended = workbook.ExtendedEvaluator;
			if (null != extended)
			{
				result = extended.EvaluateIdentifier(
					context, identifier);
				if (null != result)
				{
					// Results from the extended evaluator are converted to expression values; if
					// conversion yields null the identifier is reported as unknown.
					result = NXZ.K(result);
					if (null != result)
						return result;
				}
			}

			return Error.XA.MX(
				ERZ.U(34660),
				identifier);
		}

		// Invokes the given function with the core
		// evaluator, then with the extended evaluator.
		public object InvokeFunction(
			IExpressionEvaluatorContext context,
			string name, IList parameters)
		{
			object result =
				coreEvaluator.InvokeFunction(
				context, name, parameters);
			// Same fallback order as identifiers: the core function set takes precedence over
			// names supplied by the extended evaluator.
			if (null != result)
				return result;
			var extended = workbook.ExtendedEvaluator;
			if (null != extended)
			{
				result = extended.InvokeFunction(
					context, name, parameters);
				if (null != result)
				{
					result = NXZ.K(result);
					if (null != result)
						return result;
				}
			}

			var error = Error.XA.MX(
				ERZ.U(34709),
				name);
			return error;
		}

		// Returns the default core
		// expression evaluator.
		public IExpressionEvaluator GetCoreEvaluator()
		{
			return coreEvaluator;
		}

		// Constructs a new error object.
		public object GetError(ErrorType errorType,
			string message)
		{
			var error = Error.LX((int) errorType);
			// An error type that maps to no error object yields null rather than an exception.
			if (null == error)
				return null;
			return error.MX(message);
		}

		// If the object is an expression node
		// it returns its evaluated result.
		// Otherwise it returns the object
		// converted to an expression value.
		public object Evaluate(object value)
		{
			if (value is ZZZ)
				return ((ZZZ) value).GA(this);
			// Values that are already expression values pass through unchanged; anything else is
			// converted first.
			if (!(value is Base))
				return NXZ.K(value);
			return value;
		}

		// If the object is a cell reference it
		// returns the resolved cell reference
		// based on the current position, otherwise
		// returns the object as is.
		public object ResolveReference(object value)
		{
			value = Evaluate(value);
			if (value is Reference)
			{
				var cellRef = ((Reference) value).Value;
				// Non-point references are turned into absolute positions relative to the cell
				// being evaluated, so the same formula resolves differently in each cell.
				if (!cellRef.IsPoint)
					cellRef = cellRef.RA(CurrentColumn, CurrentRow);
				// A reference that resolves to nothing becomes an error value instead of a
				// reference.
				if (CellRef.P(cellRef, null))
					return Error.FA.MX(ERZ.U(34764));
				return new Reference(cellRef);
			}
			return value;
		}

		// If the object is a cell reference it
		// returns its value or error if the
		// reference is not valid, or a range is
		// passed where an atomic value is expected.
		// Otherwise it returns the object as is.
		public object EvaluateValue(object value)
		{
			object result = ResolveReference(value);
			// Only references are replaced by cell contents; literals and errors are returned as
			// they are.
			if (result is Reference)
				result = GetCellValue(((Reference) result).Value);
			return result;
		}

		// If the object is a cell reference it
		// returns the values that belong to this
		// reference, otherwise returns an array
		// holding the object as is.
		public object[] EvaluateValues(object value)
		{
			value = Evaluate(value);
			if (value is Reference)
			{
				var cellRef = ((Reference) value).Value;
				var sheet = GetWorksheet(cellRef);
				// The sheet is not checked for null here, unlike GetRangeValues; callers reach
				// this path only inside the try blocks of ExpressionTree, which turn any exception
				// into an error value.
				var range = sheet.CellRanges[cellRef];
				return (from cell in range select cell.CellStorage.Value).ToArray();
			}
			return new object[] { value };
		}

		// Helper method which tries to convert the passed
		// object to a Variant value or returns one.
		public SXZ ToVariant(object value)
		{
			value = EvaluateValue(value);
			if (value is Numeric)
				return new SXZ(((Numeric) value).Value);
			if (value is Text)
				return new SXZ(((Text) value).Value);
			// Null maps to one variant and every other non-numeric, non-text value, including
			// errors and booleans, maps to another.
			if (null == value)
				return SXZ.U;
			return SXZ.I;
		}

		// Helper method which tries to convert the passed
		// object to the target type or returns null.
		public T ConvertTo<T>(object value) where T : Base
		{
			T result;
			// A value that cannot be converted to T gives null, so each To... helper returns null
			// in place of an error.
			if (!NXZ.V<T>(EvaluateValue(value), this, out result))
				return null;
			return result;
		}

		// Returns the value of the specified cell
		// or range, resolving references.
		public object ToValue(object value)
		{
			return EvaluateValue(value);
		}

		// Returns the floating point
		// value of the specified cell,
		// resolving references.
		public double? ToDouble(object value)
		{
			var number = ConvertTo<Number>(value);
			if (Numeric.BX(number, null))
				return number.Value;
			return null;
		}

		// Returns the string value of the specified cell,
		// resolving references.
		public string ToString(object value)
		{
			var text = ConvertTo<Text>(value);
			return null != text ? text.Value : null;
		}

		// Returns the boolean value of the specified cell,
		// resolving references.
		public bool? ToBool(object value)
		{
			var logical = ConvertTo<Logical>(value);
			if (Numeric.BX(logical, null))
				return Logical.EX(logical);
			return null;
		}

		// Returns the date value of the specified cell,
		// resolving references.
		public DateTime? ToDateTime(object value)
		{
			var date = ConvertTo<Date>(value);
			if (Numeric.BX(date, null))
				return Date.TX(date);
			return null;
		}

		// Returns the time value of the specified cell,
		// resolving references.
		public TimeSpan? ToTimeSpan(object value)
		{
			var time = ConvertTo<Time>(value);
			if (Numeric.BX(time, null))
				return Time.TX(time);
			return null;
		}

		// Returns the workbook associated with
		// this execution context.
		public Workbook Workbook { get { return workbook; } }

		// Returns the worksheet in which
		// the expression is being executed.
		public Worksheet CurrentWorksheet { get { return worksheet; } }

		// Returns the column in the worksheet
		// in which the expression should be evaluated.
		public int CurrentColumn { get { return column; } }

		// Returns the row in the worksheet
		// in which the expression should be evaluated.
		public int CurrentRow { get { return row; } }

		// Returns the locale of the workbook.
		public System.Globalization.CultureInfo Locale
		{
			get { return workbook.Locale; }
		}

		// Returns a set of cell references
		// on which the expression depends.
		public IEnumerable<CellRef> DynamicDependencies
		{ get { return dependencies; } }

		// Gets the maximum number of iterations
		// to be performed by finance functions.
		public int Finance_MaxIterations
		{
			get { return workbook.CalculationMaxIterations; }
		}

		// Gets the precision to be used in
		// approximation calculations in finance functions.
		public double Finance_Precision
		{
			get { return workbook.CalculationPrecision; }
		}

		// The workbook used for resolving references.
		Workbook workbook;
		// Worksheet in which the expression is being evaluated.
		Worksheet worksheet;
		// Column and row at which the expression is being evaluated.
		int column, row;
		// Dependency collection.
		HashSet<CellRef> dependencies;
		// Recursion level for resolving.
		int recursionLevel;
		// The core
		// expression evaluator.
		QZZ coreEvaluator;
	}
}
