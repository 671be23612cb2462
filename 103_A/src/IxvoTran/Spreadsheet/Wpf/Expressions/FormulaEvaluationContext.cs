/*
 * Supplies what a formula tree needs while it is evaluated for one cell: the workbook, the current
 * sheet, column and row, the cell's previous calculated value, and a set of references recorded
 * during evaluation. SetCurrentCell must run first, because an empty sheet name falls back to the
 * current worksheet and dynamic references go into the set it creates. Identifiers and functions
 * go first to an RFD core evaluator, then to the workbook's extended evaluator. The Resolve
 * methods turn evaluated nodes into references, single cell values or arrays. The To methods
 * convert those values to typed results and return null on failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
    class FormulaEvaluationContext : IExpressionEvaluatorContext, IFormatProvider, IExpressionEvaluator
    {
        private Workbook workbook;
        private Worksheet worksheet;
        private int column;
        private int row;
        private object oldValue;
        /// <summary>
        /// Recreated by each SetCurrentCell call, so it holds only references collected for the
        /// latest cell.
        /// </summary>
        private HashSet<IxvoTran.Spreadsheet.Wpf.CellRef> dynamicDependencies;
        /// <summary>
        /// Nesting depth of SuspendDependencyTracking calls; references are recorded only while it
        /// is zero.
        /// </summary>
        private int trackingSuspendCount;
        private RFD coreEvaluator;

        public FormulaEvaluationContext(Workbook workbook)
        {
            this.workbook = workbook;
            coreEvaluator = new RFD();
        }

        /// <summary>
        /// Keeps the cell's CalculatedValue as OldValue so it can be read during evaluation.
        /// </summary>
        public void SetCurrentCell(OZB cell)
        {
            worksheet = cell.Worksheet;
            column = cell.Column;
            row = cell.Row;
            oldValue = cell.CalculatedValue;
            dynamicDependencies = new HashSet<IxvoTran.Spreadsheet.Wpf.CellRef>();
        }

        /// <summary>
        /// Used when no cell object is at hand, so OldValue is null here.
        /// </summary>
        public void SetCurrentCell(IxvoTran.Spreadsheet.Wpf.Worksheet worksheet, int column, int row)
        {
            this.worksheet = worksheet;
            this.column = column;
            this.row = row;
            oldValue = null;
            dynamicDependencies = new HashSet<IxvoTran.Spreadsheet.Wpf.CellRef>();
        }

        /// <summary>
        /// Asking for FormulaEvaluationContext returns this context itself, so code given only an
        /// IFormatProvider can reach it. The workbook's locale answers every other type.
        /// </summary>
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(FormulaEvaluationContext))
                return this;

            return workbook.Locale.GetFormat(formatType);
        }

        public bool TryGetCell(IxvoTran.Spreadsheet.Wpf.CellRef reference, out OZB cell)
        {
            return TryGetCell(reference.SheetRef, reference.Left, reference.Top, out cell);
        }

        /// <summary>
        /// Returns false only when the sheet lookup yields null. On true the cell may still be null
        /// for an empty slot, which GetCellValue treats as blank.
        /// </summary>
        public bool TryGetCell(string sheetName, int column, int row, out OZB cell)
        {
            Worksheet sheet = GetWorksheet(sheetName);
            if (sheet == null)
            {
                cell = null;
                return false;
            }

            cell = sheet.CellStorage[column, row];
            return true;
        }

        public object GetCellValue(IxvoTran.Spreadsheet.Wpf.CellRef reference)
        {
            return GetCellValue(reference.SheetRef, reference.Left, reference.Top);
        }

        /// <summary>
        /// The checks run in order: a negative column or row gives Error.CB with a message, and an
        /// unknown sheet gives Error.QB. A missing cell or a null value both give Blank.Instance,
        /// so callers never get null from here.
        /// </summary>
        public object GetCellValue(string sheetName, int column, int row)
        {
            if (column < 0 || row < 0)
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.CB.IQ(OED.K(45653));

            OZB cell;
            if (!TryGetCell(sheetName, column, row, out cell))
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.QB;

            if (cell == null)
                return Blank.Instance;

            object value = cell.Value;
            if (value == null)
                return Blank.Instance;

            return value;
        }

        /// <summary>
        /// The Select is deferred, so cell values are read when the caller enumerates the result,
        /// not during this call.
        /// </summary>
        public object GetRangeValues(IxvoTran.Spreadsheet.Wpf.CellRef reference)
        {
            if (!reference.IsValid)
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.CB.IQ(OED.K(45653));

            Worksheet sheet = GetWorksheet(reference);
            if (sheet == null)
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.CB;

            return sheet.CellStorage.J(reference.Left, reference.Top, reference.Right, reference.Bottom).Select(cell => cell.Value);
        }

        /// <summary>
        /// A reference without a sheet name points to the current worksheet, which is null until
        /// SetCurrentCell has run.
        /// </summary>
        private Worksheet GetWorksheet(IxvoTran.Spreadsheet.Wpf.CellRef reference)
        {
            string sheetName = reference.SheetRef;
            if (string.IsNullOrEmpty(sheetName))
                sheetName = CurrentWorksheet.Name;

            return workbook.Worksheets[sheetName];
        }

        private Worksheet GetWorksheet(string sheetName)
        {
            if (string.IsNullOrEmpty(sheetName))
                sheetName = CurrentWorksheet.Name;

            return workbook.Worksheets[sheetName];
        }

        /// <summary>
        /// The set collapses duplicate references, so each one is recorded once.
        /// </summary>
        public void AddDynamicDependency(IxvoTran.Spreadsheet.Wpf.CellRef reference)
        {
            if (trackingSuspendCount == 0)
                dynamicDependencies.Add(reference);
        }

        /// <summary>
        /// Calls nest: after two suspends and one resume the count is 1 and nothing is recorded.
        /// Each suspend needs a matching resume.
        /// </summary>
        public void SuspendDependencyTracking()
        {
            trackingSuspendCount++;
        }

        public void ResumeDependencyTracking()
        {
            trackingSuspendCount--;
        }

        /// <summary>
        /// A null result means the identifier was not handled. The core evaluator is asked first,
        /// so its names win over any the extended evaluator also knows. An extended result is
        /// passed through KLD.I and counts only if that returns non-null. When neither evaluator
        /// answers, Error.QB carries the identifier in its message.
        /// </summary>
        public object EvaluateIdentifier(Expressions.IExpressionEvaluatorContext context, string identifier)
        {
            object result = coreEvaluator.EvaluateIdentifier(context, identifier);
            if (result != null)
                return result;

            Expressions.IExpressionEvaluator extendedEvaluator = workbook.ExtendedEvaluator;
            if (extendedEvaluator != null)
            {
                result = extendedEvaluator.EvaluateIdentifier(context, identifier);
                if (result != null)
                {
                    result = KLD.I(result);
                    if (result != null)
                        return result;
                }
            }

            return IxvoTran.Spreadsheet.Wpf.Expressions.Error.QB.IQ(OED.K(45682), identifier);
        }

        /// <summary>
        /// Uses the same fallback order as EvaluateIdentifier, with the function name in the final
        /// error message.
        /// </summary>
        public object InvokeFunction(Expressions.IExpressionEvaluatorContext context, string name, IList parameters)
        {
            object result = coreEvaluator.InvokeFunction(context, name, parameters);
            if (result != null)
                return result;

            Expressions.IExpressionEvaluator extendedEvaluator = workbook.ExtendedEvaluator;
            if (extendedEvaluator != null)
            {
                result = extendedEvaluator.InvokeFunction(context, name, parameters);
                if (result != null)
                {
                    result = KLD.I(result);
                    if (result != null)
                        return result;
                }
            }

            return IxvoTran.Spreadsheet.Wpf.Expressions.Error.QB.IQ(OED.K(45731), name);
        }

        public Expressions.IExpressionEvaluator GetCoreEvaluator()
        {
            return coreEvaluator;
        }

        /// <summary>
        /// The enum's integer value selects the error. Returns null when Error.YQ has none for that
        /// value; otherwise returns the result of IQ with the message.
        /// </summary>
        public object GetError(Expressions.ErrorType errorType, string message)
        {
            Error error = IxvoTran.Spreadsheet.Wpf.Expressions.Error.YQ((int)errorType);
            if (error == null)
                return null;

            return error.IQ(message);
        }

        /// <summary>
        /// Tree nodes are evaluated against this context. Values that are not Expressions.Base go
        /// through KLD.I, and Base values are returned unchanged.
        /// </summary>
        public object EvaluateNode(object node)
        {
            if (node is FormulaTreeNode)
                return ((FormulaTreeNode)node).Evaluate(this);

            if (!(node is Expressions.Base))
                return KLD.I(node);

            return node;
        }

        /// <summary>
        /// A reference that is not a single point is passed to PB with the current column and row.
        /// If that returns null, the result is Error.NB with a message. Results that are not
        /// references pass through unchanged.
        /// </summary>
        public object ResolveReference(object node)
        {
            node = EvaluateNode(node);

            if (node is Expressions.Reference)
            {
                IxvoTran.Spreadsheet.Wpf.CellRef reference = ((Expressions.Reference)node).Value;
                if (!reference.IsPoint)
                    reference = reference.PB(CurrentColumn, CurrentRow);

                if (reference == null)
                    return IxvoTran.Spreadsheet.Wpf.Expressions.Error.NB.IQ(OED.K(45786));
                
                return new Expressions.Reference(reference);
            }

            return node;
        }

        /// <summary>
        /// Reads the cell behind a resolved reference, so missing cells become Blank and invalid
        /// positions become errors, as in GetCellValue.
        /// </summary>
        public object ResolveValue(object node)
        {
            object value = ResolveReference(node);
            if (value is Expressions.Reference)
                value = GetCellValue(((Reference)value).Value);

            return value;
        }

        /// <summary>
        /// Unlike ResolveReference, a range is not narrowed here. Every cell in CellRanges
        /// contributes its stored value, nulls included. A missing sheet yields a one-element array
        /// holding Error.CB, and any other result is wrapped in a one-element array.
        /// </summary>
        public object[] ResolveValues(object node)
        {
            node = EvaluateNode(node);

            if (node is Expressions.Reference)
            {
                IxvoTran.Spreadsheet.Wpf.CellRef reference = ((Expressions.Reference)node).Value;
                Worksheet sheet = GetWorksheet(reference);
                if (sheet == null)
                    return new object[] { IxvoTran.Spreadsheet.Wpf.Expressions.Error.CB };

                return ((IEnumerable<IxvoTran.Spreadsheet.Wpf.Cell>)sheet.CellRanges[reference]).Select(cell => cell.CellStorage.Value).ToArray();
            }

            return new object[] { node };
        }

        /// <summary>
        /// Numbers and texts become criteria carrying their value. Null maps to CLD.K, and anything
        /// else maps to CLD.U.
        /// </summary>
        public CLD ToCriteriaValue(object node)
        {
            node = ResolveValue(node);

            if (node is Expressions.Numeric)
                return new CLD(((Expressions.Numeric)node).Value);
            
            if (node is Expressions.Text)
                return new CLD(((Expressions.Text)node).Value);

            if (node == null)
                return CLD.K;

            return CLD.U;
        }

        /// <summary>
        /// Resolves the value first, so references are read as cell values. Returns null when KLD.O
        /// cannot convert the value to T.
        /// </summary>
        public T ConvertTo<T>(object value) where T : Expressions.Base
        {
            T result;
            if (!KLD.O<T>(ResolveValue(value), this, out result))
            {
                return null;
            }

            return result;
        }

        public object ToValue(object value)
        {
            return ResolveValue(value);
        }

        /// <summary>
        /// These typed helpers return null instead of a default when conversion fails. A failure
        /// can therefore be told apart from 0, false or an empty string.
        /// </summary>
        public double? ToDouble(object value)
        {
            Expressions.Number number = ConvertTo<Expressions.Number>(value);
            if (number != null)
                return number.Value;

            return null;
        }

        public string ToString(object value)
        {
            Expressions.Text text = ConvertTo<Expressions.Text>(value);
            if (text != null)
                return text.Value;

            return null;
        }

        public bool? ToBool(object value)
        {
            Expressions.Logical logical = ConvertTo<Expressions.Logical>(value);
            if (logical != null)
                return (bool)logical;

            return null;
        }

        public DateTime? ToDateTime(object value)
        {
            Expressions.Date date = ConvertTo<Expressions.Date>(value);
            if (date != null)
                return (DateTime)date;

            return null;
        }

        public TimeSpan? ToTimeSpan(object value)
        {
            Expressions.Time time = ConvertTo<Expressions.Time>(value);
            if (time != null)
                return (TimeSpan)time;

            return null;
        }

        public Workbook Workbook { get { return workbook; } }
        public Worksheet CurrentWorksheet { get { return worksheet; } }
        public int CurrentColumn { get { return column; } }
        public int CurrentRow { get { return row; } }
        public object OldValue { get { return oldValue; } }
        public CultureInfo Locale { get { return workbook.Locale; } }
        public IEnumerable<IxvoTran.Spreadsheet.Wpf.CellRef> DynamicDependencies { get { return dynamicDependencies; } }
        
        /// <summary>
        /// Iteration limit and precision come straight from the workbook's calculation settings.
        /// </summary>
        public int Finance_MaxIterations { get { return workbook.CalculationMaxIterations; } }
        public double Finance_Precision { get { return workbook.CalculationPrecision; } }
    }
}
