using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class CellImpl
	{
		/// <summary>Initializes a new instance of the <see cref="CellImpl" /> class.</summary>
		/// <param name="worksheet">The worksheet.</param>
		/// <param name="column">The column.</param>
		/// <param name="row">The row.</param>
		public CellImpl(Worksheet worksheet, int column, int row)
		{
			this.worksheet = worksheet;
			this.column = column;
			this.row = row;

			calcChain = false;
			formatError = String.Empty;

			// Two cache slots: index 0 holds text formatted with references relative to the cell's
			// position, index 1 relative to A1. Each slot also remembers the value and locale its
			// text was built from.
			cachedValue = new string[2];
			cachedLocale = new string[2];
			cachedData = new object[2];
		}

		/// <summary>Gets the string representation of this cell's value.</summary>
		/// <param name="useRelativeRefs">
		/// Specifies whether the formula should be formatted relative to its
		/// actual position on the worksheet, or relative to A1.
		/// </param>
		internal string GetText(string locale, bool useRelativeRefs)
		{
			int index = (useRelativeRefs) ? 0 : 1;
			if (cachedValue[index] != null)
			{
				// The value is compared by reference, so assigning a new but equal value object
				// rebuilds the text.
				if (cachedData[index] == Value && cachedLocale[index] == locale)
					return cachedValue[index];
			}

			cachedData[index] = Value;
			cachedLocale[index] = locale;

			// Only expression values set a colour, so any other value leaves FormatColor null.
			FormatColor = null;
			if (Value is Expressions.Base)
			{
				cachedValue[index] = BKV.XQ(Value, locale, Locale, useRelativeRefs);
				FormatColor = BKV.LastColor;
			}
			else if (Value != null)
				cachedValue[index] = Value.ToString();
			else
				cachedValue[index] = String.Empty;

			// A leading apostrophe marks the content as text. It is dropped from the display
			// unless the worksheet is set to show it.
			if (cachedValue[index].StartsWith("'"))
			{
				if (!worksheet.ShowLeadingApostrophes)
					cachedValue[index] = cachedValue[index].Substring(1);
			}

			return cachedValue[index];
		}

		internal void ResetCachedValues()
		{
			cachedValue = new string[2];
			cachedLocale = new string[2];
			cachedData = new object[2];
		}

		internal void ResetValue()
		{
			ResetCachedValues();
		}


		/// <summary>
		/// Shared set returned for cells without a formula, so callers must not modify it.
		/// </summary>
		private static readonly HashSet<CellRef> emptyReferences = new HashSet<CellRef>();

		/// <summary>Gets all cells referenced by this one's formula.</summary>
		public HashSet<CellRef> GetReferences(Workbook workbook)
		{
			if (expression == null)
				return emptyReferences;

			var refs = new HashSet<CellRef>();
			refs.UnionWith(expression.NQ());

			if (dynamicDependencies != null)
				refs.UnionWith(dynamicDependencies);

			// Names with no matching named range in the workbook are skipped.
			foreach (var name in GetNamedRangeReferences())
			{
				NamedRange range = workbook.NamedRanges[name];
				if (range != null)
					refs.Add(range.CellRef);
			}

			return refs;
		}

		/// <summary>
		/// Shared list returned for cells without a formula, so callers must not modify it.
		/// </summary>
		private static readonly List<string> emptyNames = new List<string>();

		/// <summary>Gets a list of named ranges referenced by this cell's formula.</summary>
		/// <returns>Enumeration of named range names.</returns>
		public IList<string> GetNamedRangeReferences()
		{
			if (expression == null)
				return emptyNames;

			return expression.HQ();
		}


		/// <summary>Calculates the cell's value.</summary>
		public void Calculate(EvaluationContext context)
		{
			if (expression == null)
				return;

			object value = expression.Evaluate(context);
			// An Error result keeps its message for ErrorMessage. Any other result clears the
			// previous message.
			if (value is Error)
			{
				Error error = (Error)value;
				formatError = error.Message;
			}
			else
				formatError = string.Empty;

			Value = value;

			// Dynamic dependencies are copied out of the context, and only dynamic formulas keep
			// them. GetReferences adds them to the static references.
			if (IsDynamic)
				dynamicDependencies = new List<CellRef>(context.DynamicDependencies);
			else
				dynamicDependencies = null;

			// After a calculation the cell is no longer stale.
			calcChain = false;
		}

		/// <summary>Changes the worksheet of the references in the cell's formula.</summary>
		/// <param name="oldWorksheet">The old worksheet name.</param>
		/// <param name="newWorksheet">The new worksheet name.</param>
		public void Translate(string oldWorksheet, string newWorksheet)
		{
			if (expression == null)
				return;

			Translate(cell => cell.O(oldWorksheet, newWorksheet));
		}

		/// <summary>Translates all references in the cell's formula.</summary>
		/// <param name="translate">The function applied to each reference.</param>
		public bool Translate(Func<CellRef, CellRef> translate)
		{
			if (expression == null)
				return false;

			bool translated = expression.VQ(translate);

			// The stored data is rebuilt from the translated expression so that the text matches
			// the new references.
			if (translated)
				data = expression.ToString();

			return translated;
		}

		/// <summary>See Cell.Worksheet</summary>
		public Worksheet Worksheet
		{
			get { return worksheet; }
		}

		/// <summary>Gets a reference to the cell.</summary>
		public CellRef CellRef
		{
			// Both column and row are marked absolute.
			get { return new CellRef(new CellIndex(Column, true, Row, true), Worksheet.Name); }
		}

		/// <summary>See Cell.Column</summary>
		public int Column
		{
			get { return column; }
			set { column = value; }
		}

		/// <summary>See Cell.Row</summary>
		public int Row
		{
			get { return row; }
			set { row = value; }
		}

		/// <summary>Gets the data, with any formula in invariant format.</summary>
		public object GetTranslatedData()
		{
			if(expression != null)
				return expression.ToStringInvariant();
			return data;
		}

		/// <summary>See Cell.Data</summary>
		public object Data
		{
			get { return data; }
			set { SetData(value, 0, 0); }
		}

		/// <summary>See Cell.IsEmpty</summary>
		public bool IsEmpty
		{
			get 
			{ 
				return
					data == null &&
					annotation == null &&
					hyperlink == null;
			}
		}
		
		/// <summary>See Cell.SetData</summary>
		public void SetData(object data, int dx, int dy)
		{
			SetData(data, dx, dy, false, false);
		}

		/// <summary>See Cell.SetData</summary>
		public void SetData(object data, int dx, int dy, bool text, bool inv)
		{
			// Earlier formula state is cleared first, so a failed parse never leaves the previous
			// formula in place.
			expression = null;
			parser = null;
			formatError = string.Empty;

			// Only implicit hyperlinks are removed when data changes. Hyperlinks set explicitly
			// survive.
			if (hyperlink != null)
			{
				if (hyperlink.IsImplicit)
					RemoveHyperlink();
			}

			object value = data;
			object result = null;

			if (data != null)
			{
				CultureInfo ci = (inv) ? CultureInfo.InvariantCulture : Locale;

				if (Utilities.IsFormula(data) || ((data is CellImpl) && ((CellImpl)data).expression != null))
				{
					// This data is formula, try to parse it
					// The content passed here could be a built expression tree,
					// a cell reference, or the string representation of an expression tree
					try
					{
						if (data is CellImpl)
							expression = ((CellImpl)data).expression;

						if (expression != null)
						{
							expression = expression.P();

							value = ((CellImpl)data).data;

							// Nonzero offsets shift the copied references. The text is regenerated
							// only if some reference actually changed.
							if (dx != 0 || dy != 0)
							{
								if (expression.VQ((r) => r.Translate(dx, dy)))
									value = expression.ToString();
							}
						}
						else
						{
							parser = new QWV(data.ToString(), ci);
							VWV parse = new VWV(parser);
							ParseTreeNode tree = parse.J();
							if (tree != null)
							{
								expression = new Expression(tree, ci);

								if (dx != 0 || dy != 0)
								{
									if (expression.VQ(r => r.Translate(dx, dy)))
										value = expression.ToString();
								}
							}
							
							// A formula that parses only partially (Done is false) is treated as a
							// failure: the expression is dropped, and the result becomes Error.KQ
							// with a message.
							if (tree == null || !parse.Done)
							{
								parser = null;
								expression = null;
								result = Error.KQ;
								formatError = "Failed to parse formula";
							}
						}
					}
					catch (Exception ex)
					{
						result = Error.KQ;
						formatError = ex.Message;
					}
				}
				else if (data is CellImpl)
				{
					// Copying a cell without a formula takes its raw data, calculated result and
					// error message.
					CellImpl cell = (CellImpl)data;
					value = cell.data;
					result = cell.calculatedValue;
					formatError = cell.formatError;
				}
				else if (data is Expressions.Base)
				{
					// Expression values are stored unchanged.
				}
				// Values that look like predefined data types will be used as such.
				else if (data is string || data is char)
				{
					string str = data.ToString();

					// Strings starting with a single quote (') will always be stored as strings:
					if (text || str.StartsWith("'") || !this.worksheet.EnableTypeInference)
                        value = new Text(str);
					else
						value = UWV.J(str, ci);
				}
				else if (data is DateTime)
					value = new Date((DateTime)data);
				else if (data is TimeSpan)
					value = new Time((TimeSpan)data);
				else if (data is Boolean)
					value = new Logical((bool)data);
				else if (!(data is DBNull) && (data is IConvertible))
				{
					try
					{
						// Other convertible values become numbers. If conversion fails, the raw
						// data is stored unchanged. DBNull is excluded.
						value = new Number(Convert.ToDouble(data, ci));
					}
					catch{}
				}
			}

			this.data = value;
			// The result is null except after a copy or a parse failure, so Value falls back to
			// data until the cell is calculated.
			Value = result;
		}

		/// <summary>See Cell.Value</summary>
		public object Value
		{
			get
			{
				// Raw data is returned when nothing has been calculated or when formula evaluation
				// is off.
				if (calculatedValue == null)
					return data;

				if (!worksheet.EnableFormulaEvaluation)
					return data;

				return calculatedValue;
			}
			set
			{
				calculatedValue = value;
				// The worksheet is not notified while it is loading.
				if (!worksheet.IsLoading)
					worksheet.SU(this);
			}
		}

		internal object CalculatedValue => calculatedValue;

		/// <summary>See Cell.Annotation</summary>
		public Annotation Annotation
		{
			get { return annotation; }
			set
			{
				if (annotation == value)
					return;

				// The old drawing is removed before the new one is added, so only the current
				// annotation is drawn.
				if (annotation != null)
					worksheet.Drawing.U(annotation.CellAnnotation);

				annotation = value;

				if (annotation != null)
					worksheet.Drawing.W(annotation.CellAnnotation);
			}
		}

		/// <summary>See Cell.Hyperlink</summary>
		public Hyperlink Hyperlink
		{
			get { return hyperlink; }
			set
			{
				if (hyperlink == value)
					return;

				hyperlink = value;
			}
		}

		/// <summary>See Cell.SetAnnotation.</summary>
		public void SetAnnotation(string text)
		{
			if (annotation == null)
			{
				// The drawing is created only once. Later calls just update the text.
				CellAnnotation cannotation = worksheet.Drawing.J(text, column, row);
				annotation = new Annotation(cannotation);
				cannotation.Parent = annotation;
			}
			annotation.Text = text;
		}

		/// <summary>See Cell.RemoveAnnotation.</summary>
		public void RemoveAnnotation()
		{
			if (annotation == null)
				return;

			worksheet.Drawing.U(annotation.CellAnnotation);
			annotation = null;
		}

		/// <summary>See Cell.SetHyperlink.</summary>
		public void SetHyperlink(HyperlinkType type, string target, string subTarget)
		{
			if (hyperlink == null)
				hyperlink = new Hyperlink(worksheet, worksheet.Cells[Column, Row]);

			hyperlink.Type = type;
			hyperlink.Target = target;
			hyperlink.SubTarget = subTarget;
		}

		/// <summary>See Cell.SetHyperlink.</summary>
		internal void SetHyperlink(HyperlinkType type, string target, string subTarget, string toolTip)
		{
			if (hyperlink == null)
				hyperlink = new Hyperlink(worksheet, worksheet.Cells[Column, Row], true);

			// The property changes are made between the SQ and QQ calls on the hyperlink.
			hyperlink.SQ();
			hyperlink.Type = type;
			hyperlink.Target = target;
			hyperlink.SubTarget = subTarget;
			hyperlink.ToolTip = toolTip;
			hyperlink.QQ();
		}

		/// <summary>See Cell.RemoveHyperlink.</summary>
		public void RemoveHyperlink()
		{
			if (hyperlink == null)
				return;

			hyperlink = null;
		}

		/// <summary>Gets the formula in string format.</summary>
		/// <returns>Formula string or null.</returns>
		public string Formula
		{
			get
			{
				if (expression == null)
					return Utilities.GetFormula(data);

				return expression.ToString(Locale);
			}
		}

		/// <summary>Gets or sets a local override for the worksheet's locale setting.</summary>
		/// <remarks>
		/// Also see Worksheet.Locale.
		/// </remarks>
		public CultureInfo Locale
		{
			get 
			{
				// A null override falls back to the worksheet's locale.
				if (cellLocale == null)
					return worksheet.Locale;
				return cellLocale;
			}
			set
			{
				if (cellLocale == value)
					return;

				cellLocale = value;
				ResetCachedValues();
				worksheet.SU(this);
			}
		}

		/// <summary>
		/// Gets or sets whether the cached value needs updating.
		/// </summary>
		/// <remarks>
		/// Gets true if the formula value needs recalculation. This can happen in
		/// various circumstances, most common of which is after a dependant cell has 
		/// changed.
		/// </remarks>
		public bool IsStale
		{
			get { return calcChain; }
			set
			{
				// Cells without a formula never become stale.
				if (expression == null)
					return;
				calcChain = value;
			}
		}

		/// <summary>
		/// Gets whether this formula references a volatile function.
		/// </summary>
		/// <remarks>
		/// A volatile function causes recalculation every time the containing
		/// workbook is recalculated, because the result of some such functions
		/// may yield different results for the same inputs at different times.
		/// </remarks>
		public bool IsVolatile
		{
			get
			{
				if (expression == null)
					return false;

				return expression.IsVolatile;
			}
		}

		/// <summary>
		/// Gets whether this formula uses a function that may return different
		/// results for the same inputs at different call sites.
		/// </summary>
		/// <remarks>
		/// A dynamic function causes recalculation every time the cell on which
		/// they're called is recalculated.
		/// The RAND() function provides an example of a dynamic function. 
		/// </remarks>
		public bool IsDynamic
		{
			get
			{
				if (expression == null)
					return false;

				return expression.IsDynamic;
			}
		}

		/// <summary>Gets whether this formula calls a user-defined function.</summary>
		public bool IsCustom
		{
			get
			{
				if (expression == null)
					return false;

				return expression.IsCustom;
			}
		}

		/// <summary>
		/// Gets or sets an arbitrary object associated with the cell.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		public string ErrorMessage
		{
			get
			{
				// Errors are reported only while formula evaluation is enabled.
				if (worksheet.EnableFormulaEvaluation)
					return formatError;
				return string.Empty;
			}
		}

		internal Color? FormatColor { get; private set; }

		private object tag;
		private Worksheet worksheet;
		private int column;
		private int row;
		private QWV parser;
		private Expression expression;
		private List<CellRef> dynamicDependencies;
		private object data;
		private object calculatedValue;
		private bool calcChain;
		private string formatError;
		private CultureInfo cellLocale;
		private Annotation annotation;
		private Hyperlink hyperlink;
		private string[] cachedValue;
		private string[] cachedLocale;
		private object[] cachedData;
	}
}
