/*
 * Holds the state one formula evaluation needs and answers the callbacks that evaluation nodes
 * make. Begin fixes the current sheet, column and row and starts a fresh dependency set, so it
 * must run before any evaluation that reads a reference with no sheet name or reports a
 * dependency. Nodes evaluate through EvaluateNode and the To* conversions, which resolve
 * references to cells through the workbook's sheets. Identifiers and functions are tried on the
 * core evaluator first and then on the workbook's extended evaluator, and format lookups fall back
 * to the workbook's locale.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace A
{
    internal class FormulaEvaluationContext : IxvoTran.Spreadsheet.Wpf.Expressions.IExpressionEvaluatorContext, IFormatProvider, IxvoTran.Spreadsheet.Wpf.Expressions.IExpressionEvaluator
    {
        private IxvoTran.Spreadsheet.Wpf.Workbook workbook;
        private IxvoTran.Spreadsheet.Wpf.Worksheet worksheet;
        private int column, row;
        /// <summary>
        /// Set only by Begin(CPV); the other Begin overload leaves the previous value in place.
        /// </summary>
        private object oldValue;
        private HashSet<IxvoTran.Spreadsheet.Wpf.CellRef> dynamicDependencies;
        /// <summary>
        /// Depth of nested BeginDynamic calls; dependencies are recorded only at depth 0.
        /// </summary>
        private int evaluationMode;
        private XKV coreEvaluator;

        public FormulaEvaluationContext(IxvoTran.Spreadsheet.Wpf.Workbook document)
        {
            this.workbook = document;
            this.coreEvaluator = new XKV();
        }

        #region Evaluation

        public void Begin(CPV cell)
        {
            this.worksheet = cell.Worksheet;
            this.column = cell.Column;
            this.row = cell.Row;
            this.oldValue = cell.CalculatedValue;
            // A new set for each evaluation keeps one cell's dependencies out of the next.
            this.dynamicDependencies = new HashSet<IxvoTran.Spreadsheet.Wpf.CellRef>();
        }

        public void Begin(IxvoTran.Spreadsheet.Wpf.Worksheet worksheet, int column, int row)
        {
            this.worksheet = worksheet;
            this.column = column;
            this.row = row;
            this.dynamicDependencies = new HashSet<IxvoTran.Spreadsheet.Wpf.CellRef>();
        }

        public object GetFormat(Type formatType)
        {
            // Asking for this type returns the context itself, so code holding only an
            // IFormatProvider can reach it. Other types go to the workbook's CultureInfo, which
            // answers number and date format requests.
            if (formatType == typeof(FormulaEvaluationContext))
                return this;

            return workbook.Locale.GetFormat(formatType);
        }

        #endregion

        #region Cells

        public bool GetCell(IxvoTran.Spreadsheet.Wpf.CellRef cellRef, out CPV cell)
        {
            return GetCell(cellRef.SheetRef, cellRef.Left, cellRef.Top, out cell);
        }

        /// <summary>
        /// Returns false only when the sheet is not found. With true, cell may still be null, a
        /// case GetValue treats as blank.
        /// </summary>
        public bool GetCell(string sheetRef, int x, int y, out CPV cell)
        {
            IxvoTran.Spreadsheet.Wpf.Worksheet worksheet = FindWorksheet(sheetRef);
            if (worksheet == null)
            {
                cell = null;
                return false;
            }

            cell = worksheet.CellStorage[x, y];
            return true;
        }

        public object GetValue(IxvoTran.Spreadsheet.Wpf.CellRef cellRef)
        {
            return GetValue(cellRef.SheetRef, cellRef.Left, cellRef.Top);
        }

        public object GetValue(string sheetRef, int x, int y)
        {
            // The checks run in order: negative coordinates give an error, a missing sheet gives
            // Error.CF, and a null cell or null value gives Blank.Instance, so callers never
            // receive null.
            if (x < 0 || y < 0)
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.LF.TC(VWV.V(45610));

            CPV cell;
            if (!GetCell(sheetRef, x, y, out cell))
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.CF;

            if (cell == null)
                return Blank.Instance;

            object value = cell.Value;
            if (value == null)
                return Blank.Instance;

            return value;
        }

        public object GetValues(IxvoTran.Spreadsheet.Wpf.CellRef cellRef)
        {
            if (!cellRef.IsValid)
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.LF.TC(VWV.V(45610));

            IxvoTran.Spreadsheet.Wpf.Worksheet worksheet = FindWorksheet(cellRef);
            if (worksheet == null)
                return IxvoTran.Spreadsheet.Wpf.Expressions.Error.LF;

            // Select is deferred, so cell values are read when the caller enumerates the result,
            // not here.
            return worksheet.CellStorage.W(
                cellRef.Left, cellRef.Top, cellRef.Right, cellRef.Bottom).Select<CPV, object>(
                    cell => cell.Value);
        }

        private IxvoTran.Spreadsheet.Wpf.Worksheet FindWorksheet(IxvoTran.Spreadsheet.Wpf.CellRef cellRef)
        {
            string sheetRef = cellRef.SheetRef;
            // An empty sheet name means the sheet being evaluated, which needs Begin to have set
            // it.
            if (string.IsNullOrEmpty(sheetRef))
                sheetRef = CurrentWorksheet.Name;

            return workbook.Worksheets[sheetRef];
        }

        private IxvoTran.Spreadsheet.Wpf.Worksheet FindWorksheet(string sheetRef)
        {
            if (string.IsNullOrEmpty(sheetRef))
                sheetRef = CurrentWorksheet.Name;

            return workbook.Worksheets[sheetRef];
        }

        public void ReportDependency(IxvoTran.Spreadsheet.Wpf.CellRef cellRef)
        {
            // References are not recorded inside BeginDynamic/EndDynamic pairs. For example, after
            // two BeginDynamic calls and one EndDynamic the mode is 1 and reports are still
            // dropped, so the calls must be paired.
            if (evaluationMode == 0)
                dynamicDependencies.Add(cellRef);
        }

        public void BeginDynamic()
        {
            evaluationMode++;
        }

        public void EndDynamic()
        {
            evaluationMode--;
        }

        public object EvaluateIdentifier(IxvoTran.Spreadsheet.Wpf.Expressions.IExpressionEvaluatorContext context, string identifier)
        {
            // A null result means the evaluator did not handle the name. A result from the
            // extended evaluator is converted by NIV.U, and a null after that conversion falls
            // through to the error value carrying the identifier.
            object result = coreEvaluator.EvaluateIdentifier(context, identifier);
            if (result != null)
                return result;

            var extendedEvaluator = this.workbook.ExtendedEvaluator;
            if (extendedEvaluator != null)
            {
                result = extendedEvaluator.EvaluateIdentifier(context, identifier);
                if (result != null)
                {
                    result = NIV.U(result);
                    if (result != null)
                        return result;
                }
            }

            return IxvoTran.Spreadsheet.Wpf.Expressions.Error.CF.TC(VWV.V(45639), identifier);
        }

        public object InvokeFunction(IxvoTran.Spreadsheet.Wpf.Expressions.IExpressionEvaluatorContext context, string name, IList parameters)
        {
            // Uses the same lookup order as EvaluateIdentifier, with the function name in the
            // final error.
            object returnValue = coreEvaluator.InvokeFunction(context, name, parameters);
            if (returnValue != null)
                return returnValue;

            var extendedEvaluator = this.workbook.ExtendedEvaluator;
            if (extendedEvaluator != null)
            {
                returnValue = extendedEvaluator.InvokeFunction(context, name, parameters);
                if (returnValue != null)
                {
                    returnValue = NIV.U(returnValue);
                    if (returnValue != null) 
                        return returnValue;
                }
            }

            return IxvoTran.Spreadsheet.Wpf.Expressions.Error.CF.TC(VWV.V(45688), name);
        }

        public IExpressionEvaluator GetCoreEvaluator()
        {
            return coreEvaluator;
        }

        public object GetError(IxvoTran.Spreadsheet.Wpf.Expressions.ErrorType errorType, string message)
        {
            // The error type's numeric code selects the error, and a code with no match yields
            // null.
            var evaluator = IxvoTran.Spreadsheet.Wpf.Expressions.Error.NC((int)errorType);
            if (evaluator == null)
                return null;

            return evaluator.TC(message);
        }

        #endregion

        #region Conversions

        public object EvaluateNode(object node)
        {
            // Tree nodes are evaluated, Base values pass through, and any other object is
            // converted by NIV.U.
            if (node is OKV)
                return ((OKV)node).LF(this);

            if (!(node is Base))
                return NIV.U(node);

            return node;
        }

        public object ToReferenceOrValue(object node)
        {
            node = EvaluateNode(node);
            if (node is Reference)
            {
                IxvoTran.Spreadsheet.Wpf.CellRef cellRef = ((Reference)node).Value;
                // A reference that is not a single point is passed through GF with the current
                // column and row. If the result satisfies CellRef.W against null, an error is
                // returned instead.
                if (!cellRef.IsPoint)
                    cellRef = cellRef.GF(CurrentColumn, CurrentRow);
            
                if (IxvoTran.Spreadsheet.Wpf.CellRef.W(cellRef, null))
                    return IxvoTran.Spreadsheet.Wpf.Expressions.Error.HF.TC(VWV.V(45743));

                return new Reference(cellRef);
            }

            return node;
        }

        public object ToValueAll(object node)
        {
            object result = ToReferenceOrValue(node);
            // A reference resolves to the cell at its Left and Top through GetValue, so empty
            // cells come back as Blank.Instance.
            if (result is Reference)
                result = GetValue(((Reference)result).Value);

            return result;
        }

        public object[] ToArray(object node)
        {
            node = EvaluateNode(node);
            if (node is Reference)
            {
                // A reference expands to every cell of its range on its sheet, read through
                // CellStorage; any other value becomes a one-element array.
                IxvoTran.Spreadsheet.Wpf.CellRef cellRef = ((Reference)node).Value;
                // Assumes the sheet exists; FindWorksheet returning null would throw here, and
                // FormulaExpression.EvaluateArray turns that into an error value.
                return FindWorksheet(cellRef)
                            .CellRanges[cellRef]
                            .Select<IxvoTran.Spreadsheet.Wpf.Cell, object>(cell => cell.CellStorage.Value)
                            .ToArray();
            }

            return new object[] { node };
        }

        public BIV ToConverter(object node)
        {
            // References are resolved first. Numbers and text become converters over their values,
            // null gives BIV.V, and any other value gives BIV.K.
            node = ToValueAll(node);
            if (node is Numeric)
                return new BIV(((Numeric)node).Value);

            if (node is Text)
                return new BIV(((Text)node).Value);

            if (node == null)
                return BIV.V;

            return BIV.K;
        }

        public T ToValueOrNull<T>(object node) where T : Base
        {
            T converted;
            // Returns null when NIV.I cannot convert the resolved value to T, and the typed
            // getters below rely on this to return null.
            if (!NIV.I<T>(ToValueAll(node), this, out converted))
                return null;

            return converted;
        }

        public object ToValue(object value)
        {
            return ToValueAll(value);
        }

        public string ToString(object value)
        {
            Text val = ToValueOrNull<Text>(value);
            if (val != null)
                return val.Value;

            return null;
        }

        public bool? ToBool(object value)
        {
            Logical val = ToValueOrNull<Logical>(value);
            if (Numeric.EC(val, null))
                return Logical.RC(val);

            return null;
        }

        public DateTime? ToDateTime(object value)
        {
            Date val = ToValueOrNull<Date>(value);
            if (Numeric.EC(val, null))
                return Date.JC(val);

            return null;
        }

        public TimeSpan? ToTimeSpan(object value)
        {
            Time val = ToValueOrNull<Time>(value);
            if (Numeric.EC(val, null))
                return Time.JC(val);

            return null;
        }

        public double? ToDouble(object value)
        {
            Number val = ToValueOrNull<Number>(value);
            if (Numeric.EC(val, null))
                return val.Value;

            return null;
        }

        #endregion

        #region Add-ons

        public IxvoTran.Spreadsheet.Wpf.Workbook Workbook
        {
            get { return workbook; }
        }

        public IxvoTran.Spreadsheet.Wpf.Worksheet CurrentWorksheet
        {
            get { return worksheet; }
        }

        public int CurrentColumn
        {
            get { return column; }
        }

        public int CurrentRow
        {
            get { return row; }
        }

        public object OldValue
        {
            get { return oldValue; }
        }

        public CultureInfo Locale
        {
            get { return workbook.Locale; }
        }

        public IEnumerable<IxvoTran.Spreadsheet.Wpf.CellRef> DynamicDependencies
        {
            // Null until the first Begin call.
            get { return dynamicDependencies; }
        }

        public int Finance_MaxIterations
        {
            // The iteration limit and precision come straight from the workbook's calculation
            // settings.
            get { return workbook.CalculationMaxIterations; }
        }

        public double Finance_Precision
        {
            get { return workbook.CalculationPrecision; }
        }

        #endregion
    }
}
