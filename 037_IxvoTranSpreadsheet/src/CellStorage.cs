/*
 * Holds one worksheet cell: its raw data, an optional parsed formula expression, the value that
 * expression last produced, an annotation, a hyperlink, and cached formatted text. SetData turns
 * incoming input into stored data: formula text is lexed and parsed into an Expression, another
 * CellStorage is cloned or copied, text is type-inferred, and primitive values are wrapped in
 * expression value types. Evaluate runs the expression and stores the result through the Value
 * setter, which raises the worksheet's cell-updated event unless the sheet is loading.
 * GetDependencies combines the expression's static references, the dynamic references captured by
 * the last Evaluate, and the cells of any named ranges the formula uses. Because of this, dynamic
 * dependencies are only known once Evaluate has run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using IxvoTran.Spreadsheet.Expressions;
using Drawing = System.Drawing;

namespace IxvoTran.Spreadsheet
{
	internal class CellStorage
	{
		private object tag;
		private Drawing::Color? formatColor;
		/// <summary>
		/// Every instance returns these same objects when it has no formula, so a caller that
		/// modified one would change the result for every such cell.
		/// </summary>
		private static readonly HashSet<CellRef> EmptyHashSet = new HashSet<CellRef>();
		private static readonly List<string> EmptyIdentifierList = new List<string>();

		private Worksheet worksheet;
		private int column;
		private int row;

		// Formula
		private Lexer lexer;
		private Expression expression;
		/// <summary>
		/// Holds the references a dynamic expression touched during its last Evaluate; it is null
		/// for non-dynamic formulas.
		/// </summary>
		private List<CellRef> dynamicDependentCells;

		// Data and value
		private object data;
		/// <summary>
		/// This is the calculated result. When it is null, the Value getter falls back to data.
		/// </summary>
		private object value;

		private bool isStale;
		private string errorMessage;
		private System.Globalization.CultureInfo locale;


		// Content

		private Annotation annotation;
		private Hyperlink hyperlink;


		// Cached results

		private string[] toStringResult;
		/// <summary>
		/// Slot 0 is the display cache and slot 1 the edit cache. Each slot holds the format string
		/// its cached text was built with.
		/// </summary>
		private string[] toStringEditResult;

		/// <summary>
		/// Holds the Value object each cached text was built from. The cache compares it by
		/// reference.
		/// </summary>
		private object[] toStringResultValue;


		public CellStorage(Worksheet worksheet, int column, int row)
		{
			this.worksheet = worksheet;
			this.column = column;
			this.row = row;

			this.isStale = false;
			this.errorMessage = "";

			toStringResult = new string [2];
			toStringEditResult = new string[2];
			toStringResultValue = new object[2];
		}

		internal string GetFormattedValue(string format, bool forEdit)
		{
			int cache = forEdit ? 1 : 0;

			// A cache hit needs the very same Value object (== on object is a reference test) and
			// the same format string. A re-evaluation that returns a new but equal object
			// therefore reformats.
			if (toStringResult[cache] != null)
				if (toStringResultValue[cache] == Value && toStringEditResult[cache] == format)
					return toStringResult[cache];

			toStringResultValue[cache] = Value;
			toStringEditResult[cache] = format;

			// extract dynamic format color
			this.FormatColor = null;

			if (Value is IxvoTran.Spreadsheet.Expressions.Base)
			{
				toStringResult[cache] = FormatHelper.Format(Value, format, Locale, forEdit);
				// LastColor is read immediately after Format so that it belongs to this call.
				this.FormatColor = FormatHelper.LastColor;
			}
			else if (Value != null)
			{
				toStringResult[cache] = Value.ToString();
			}
			else
			{
				toStringResult[cache] = "";
			}

			// With apostrophes hidden, "'123" is cached and returned as "123". The stripped text
			// is what gets cached.
			if (toStringResult[cache].StartsWith("'") && !this.worksheet.ShowLeadingApostrophes)
				toStringResult[cache] = toStringResult[cache].Substring(1);

			return toStringResult[cache];
		}

		internal void ResetCachedValues()
		{
			toStringResult = new string[2];
			toStringEditResult = new string[2];
			toStringResultValue = new object[2];
		}

		internal void ResetValue()
		{
			this.ResetCachedValues();
		}

		/// <summary>
		/// Identifiers that match no named range in the workbook are skipped silently.
		/// </summary>
		public HashSet<CellRef> GetDependencies(Workbook workbook)
		{
			if (expression == null)
				return EmptyHashSet;

			var c = new HashSet<CellRef>();
			c.UnionWith(expression.GetDependencies());
			if (this.dynamicDependentCells != null)
				c.UnionWith(dynamicDependentCells);

			// Add dependencies on named ranges
			foreach (var range in GetIdentifiers())
			{
				var namedRange = workbook.NamedRanges[range];
				if (namedRange != null)
					c.Add(namedRange.CellRef);
			}

			return c;
		}

		public IList<string> GetIdentifiers()
		{
			if (expression == null)
				return EmptyIdentifierList;

			return expression.GetIdentifiers();
		}

		public void Evaluate(EvaluationContext context)
		{
			if (this.expression == null)
				return;

			object result = expression.Evaluate(context);

			if (result is Error)
			{
				// An error result still becomes the cell's Value. Its message is also kept, so
				// ErrorMessage can report it.
				var error = (Error)result;
				this.errorMessage = error.Message;
			}
			else
				this.errorMessage = "";

			this.Value = result;

			if (this.IsDynamic)
				this.dynamicDependentCells = new List<CellRef>(context.DynamicDependencies);
			else
				this.dynamicDependentCells = null;

			this.isStale = false;
		}

		public void RefactorSheet(string oldName, string newName)
		{
			if (this.expression == null)
				return;

			RefactorReferences(cellRef => cellRef.RefactorSheet(oldName, newName));
		}

		public bool RefactorReferences(System.Func<CellRef, CellRef> func)
		{
			if (this.expression == null)
				return false;

			// The formula text is regenerated only when some reference actually changed, which
			// keeps Data in step with the expression. The return value reports whether that
			// happened.
			if (expression.RefactorReferences(func))
			{
				data = expression.ToString();
				return true;
			}

			return false;
		}

		public Worksheet Worksheet => worksheet;

		public CellRef CellRef
		{
			get
			{
				// Both column and row are marked absolute and tagged with the sheet name. A new
				// reference is built on every read.
				return new CellRef(new CellIndex(this.Column, true, this.Row, true), this.Worksheet.Name);
			}
		}

		public int Column
		{
			get { return column; }
			set { column = value; }
		}

		public int Row
		{
			get { return row; }
			set { row = value; }
		}

		public object GetInvariantData()
		{
			// A formula comes back as culture-invariant text, so it can be stored or compared
			// independently of the cell's locale.
			if (expression != null)
				return expression.ToStringInvariant();

			return data;
		}

		public object Data
		{
			get { return data; }
			set
			{
				// Same as SetData with zero offset, with parsing enabled and the cell's own
				// locale.
				SetData(value, 0, 0);
			}
		}

		public bool IsEmpty
		{
			// The calculated value is ignored here; a cell with only an annotation or a hyperlink
			// is still not empty.
			get { return this.data == null && this.annotation == null && this.hyperlink == null; }
		}

		public void SetData(object value, int dcolumn, int drow)
		{
			SetData(value, dcolumn, drow, false, false);
		}

		public void SetData(object value, int dcolumn, int drow, bool dontParse, bool isCultureInvariant)
		{
			// Any previous formula and error are dropped before the new input is classified, so a
			// failed parse leaves no stale expression behind.
			this.lexer = null;
			this.expression = null;
			this.errorMessage = "";

			// Remove a hyperlink from fornula
			if (Hyperlink != null && Hyperlink.IsImplicit)
				RemoveHyperlink();

			// Parse
			var newData = value;
			var newValue = (object)null;

			if (value != null)
			{
				// Invariant culture is chosen when the input comes from culture-neutral storage;
				// otherwise the cell's Locale (or the worksheet's) decides decimal separators and
				// similar details.
				var culture = isCultureInvariant ? CultureInfo.InvariantCulture : this.Locale;

				// Formula or plain data
				if (Utilities.IsFormula(value) ||
					((value is CellStorage) &&
					((CellStorage)value).expression != null))
				{
					try
					{
						if (value is CellStorage)
							this.expression = ((CellStorage)value).expression;

						// Copying from another formula cell clones its expression and takes its
						// formula text. References are shifted by Translate(dcolumn, drow) only
						// when an offset is non-zero, and the text is rebuilt if any reference
						// changed.
						if (expression != null)
						{
							this.expression = expression.Clone();
							newData = ((CellStorage)value).data;

							if (dcolumn != 0 || drow != 0)
							{
								if (expression.RefactorReferences(c => c.Translate(dcolumn, drow)))
									newData = expression.ToString();
							}
						}
						else
						{
							this.lexer = new Lexer(value.ToString(), culture);
							var parser = new Parser(lexer);
							var root = parser.Parse();

							if (root != null)
							{
								this.expression = new Expression(root, culture);

								if (dcolumn != 0 || drow != 0)
								{
									if (expression.RefactorReferences(c => c.Translate(dcolumn, drow)))
										newData = expression.ToString();
								}
							}

							// Input with tokens left unparsed is rejected as well as input that
							// yields no tree. The cell then holds the original text as data and a
							// general error as value.
							if (root == null || !parser.Done)
							{
								lexer = null;
								expression = null;

								newValue = Error.General;
								this.errorMessage = "Invalid formula.";
							}
						}
					}
					catch (Exception ex)
					{
						newValue = Error.General;
						this.errorMessage = ex.Message;
					}
				}
				// Copy the other value
				else if (value is CellStorage)
				{
					// A non-formula source gives its data, its calculated value and its error
					// message to this cell.
					var source = (CellStorage)value;

					newData = source.data;
					newValue = source.value;
					this.errorMessage = source.errorMessage;
				}
				// Parse data
				else if (!(value is IxvoTran.Spreadsheet.Expressions.Base))
				{
					if (value is string || value is char)
					{
						var text = value.ToString();

						// Text starting with an apostrophe, text passed with dontParse, and text
						// on a sheet without type inference are all stored as Text with the
						// apostrophe kept. Any other text is passed to ValueParser for the
						// culture.
						if (dontParse || text.StartsWith("'") || !this.worksheet.EnableTypeInference)
							newData = new IxvoTran.Spreadsheet.Expressions.Text(text);
						else
							newData = IxvoTran.Spreadsheet.Expressions.ValueParser.Parse(text, culture);
					}
					else if (value is DateTime)
					{
						newData = new IxvoTran.Spreadsheet.Expressions.Date((DateTime)value);
					}
					else if (value is TimeSpan)
					{
						newData = new IxvoTran.Spreadsheet.Expressions.Time((TimeSpan)value);
					}
					else if (value is bool)
					{
						newData = new IxvoTran.Spreadsheet.Expressions.Logical((bool)value);
					}
					else if (!(value is System.DBNull) && value is IConvertible)
					{
						// If the conversion to double throws, the exception is swallowed and
						// newData keeps the original unwrapped value.
						try
						{
							// General number
							newData = new IxvoTran.Spreadsheet.Expressions.Number(((IConvertible)value).ToDouble(culture));
						}
						catch { }
					}
				}
			}

			// Assign
			this.data = newData;
			// Value is assigned last so that the single update event sees the final data. For
			// plain data newValue is null, so Value then reads back the data.
			this.Value = newValue;
		}

		public object Value
		{
			get
			{
				if (value == null)
					return this.data;

				// With evaluation disabled the raw data is shown even when a result exists, in the
				// same way ErrorMessage is blanked.
				if (!this.worksheet.EnableFormulaEvaluation)
					return this.data;

				return value;
			}
			set
			{
				this.value = value;

				// No event is raised while the worksheet is loading.
				if (!this.worksheet.IsLoading)
					this.worksheet.RaiseCellUpdated(this);
			}
		}

		/// <summary>
		/// Returns the stored result with no fallback to data, so it is null for plain cells.
		/// </summary>
		internal object CalculatedValue => value;

		public Annotation Annotation
		{
			get { return annotation; }
			set
			{
				if (annotation == value)
					return;

				// The old annotation's drawing object is taken off the sheet before the new one is
				// attached, so each cell contributes at most one annotation drawing.
				if (annotation != null)
					this.worksheet.Drawing.Remove(annotation.CellAnnotation);

				annotation = value;

				if (annotation != null)
					this.worksheet.Drawing.Add(annotation.CellAnnotation);
			}
		}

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

		public void SetAnnotation(string value)
		{
			if (annotation == null)
			{
				// The drawing object is created at this cell's column and row, then linked back to
				// its wrapper through Parent.
				var a = this.worksheet.Drawing.AddCellAnnotation(value,
					this.column, this.row);

				annotation = new Annotation(a);
				a.Parent = annotation;
			}

			this.annotation.Text = value;
		}

		public void RemoveAnnotation()
		{
			if (this.annotation == null)
				return;

			this.worksheet.Drawing.Remove(this.annotation.CellAnnotation);
			this.annotation = null;
		}

		public void SetHyperlink(HyperlinkType type, string target, string subTarget)
		{
			if (hyperlink == null)
				hyperlink = new Hyperlink(worksheet, worksheet.Cells[this.Column, this.Row]);

			hyperlink.Type = type;
			hyperlink.Target = target;
			hyperlink.SubTarget = subTarget;
		}

		internal void SetHyperlinkInternal(HyperlinkType type, string target, string subTarget, string toolTip)
		{
			if (hyperlink == null)
				hyperlink = new Hyperlink(worksheet, worksheet.Cells[this.Column, this.Row], true);

			hyperlink.BeginSuppressEvents();

			hyperlink.Type = type;
			hyperlink.Target = target;
			hyperlink.SubTarget = subTarget;
			hyperlink.ToolTip = toolTip;

			hyperlink.EndSuppressEvents();
		}

		public void RemoveHyperlink()
		{
			if (this.hyperlink == null)
				return;

			hyperlink = null;
		}

		public string Formula
		{
			get
			{
				if (expression != null)
					return expression.ToString(this.Locale);

				// Without a parsed expression, the formula text comes from the raw data via
				// Utilities.GetFormula.
				return Utilities.GetFormula(data);
			}
		}

		public System.Globalization.CultureInfo Locale
		{
			get
			{
				// A cell with no locale of its own follows the worksheet's locale.
				if (this.locale == null)
					return this.worksheet.Locale;

				return this.locale;
			}
			set
			{
				if (locale == value)
					return;

				locale = value;
				// Cached text depends on the locale, so it is discarded. Unlike the Value setter,
				// the event here is raised even while the sheet is loading.
				ResetCachedValues();

				this.worksheet.RaiseCellUpdated(this);
			}
		}

		public bool IsStale
		{
			get { return this.isStale; }
			set
			{
				// Cells without a formula are never marked stale.
				if (this.expression == null)
					return;

				this.isStale = value;
			}
		}

		public bool IsVolatile
		{
			get
			{
				if (expression == null)
					return false;

				return expression.IsVolatile;
			}
		}

		public bool IsDynamic
		{
			get
			{
				if (expression == null)
					return false;

				return expression.IsDynamic;
			}
		}

		public bool IsCustom
		{
			get
			{
				if (expression == null)
					return false;

				return expression.IsCustom;
			}
		}

		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		public string ErrorMessage
		{
			get
			{
				if (!worksheet.EnableFormulaEvaluation)
					return string.Empty;

				return this.errorMessage;
			}
		}

		/// <summary>
		/// Set only by GetFormattedValue, and it reflects the most recent call in either display or
		/// edit mode.
		/// </summary>
		internal Drawing::Color? FormatColor
		{
			get { return formatColor; }
			private set { formatColor = value; }
		}
	}
}
