using System;
using System.Collections.Generic;
using System.Linq;

namespace A {
	using System.Collections;

	using IxvoTran.Spreadsheet.Wpf.Expressions;
	using IxvoTran.Spreadsheet.Wpf;
	using System.Globalization;
	using Expressions = IxvoTran.Spreadsheet.Wpf.Expressions;

	/// <summary>
	/// Per-cell state: the raw input (formula), the evaluated value, the parsed formula, cached
	/// display text, and its annotation and hyperlink.
	/// </summary>
	internal class WorksheetItem {
		#region Construction

		public WorksheetItem(Worksheet worksheet, int column, int row) {
			this.worksheet = worksheet;
			this.column = column;
			this.row = row;

			this.isStale = false;
			this.errorMessage = "";
			cachedText = new string[2];
			cachedReference = new string[2];
			cachedParameters = new object[2];
		}

		#endregion

		/// <summary>
		/// Returns display text, cached in one of two slots picked by addressing mode. The cache
		/// holds only while the value object and the reference string both match the last call.
		/// </summary>
		internal string Get(string reference, bool useRelativeRef) {
			int index = useRelativeRef ? 0 : 1;
			if (cachedText[index] != null) {
				// Reference comparison on the value object, so a new value instance always misses
				// the cache, even if it is equal.
				if (cachedParameters[index] == this.Value) {
					if (cachedReference[index] == reference) {
						return cachedText[index];
					}
				}
			}

			cachedParameters[index] = this.Value;
			cachedReference[index] = reference;

			if (this.Value is Expressions.Base) {
				cachedText[index] = WXZ.QZ (this.Value, reference, Locale, useRelativeRef);
			}
			else if (this.Value != null) {
				cachedText[index] = this.Value.ToString ();
			}
			else {
				cachedText[index] = "";
			}

			// Strips the leading marker that forces text input, so "'123" shows as "123". The
			// marker is also tested in SetData.
			if (cachedText[index].StartsWith (ERZ.U(12168))) {
                cachedText[index] = cachedText[index].Substring(1);
            }

            return cachedText[index];
		}

		/// <summary>
		/// Replaces the arrays rather than clearing them, so both addressing slots miss on the next
		/// Get.
		/// </summary>
		internal void ResetCachedValues() {
			cachedText = new string[2];
			cachedReference = new string[2];
			cachedParameters = new object[2];
		}

		internal void ResetValue() {
			ResetCachedValues();
		}

		#region Incremental Update

		/// <summary>
		/// Resolves the precedent cells and stores the updated expression.
		/// </summary>
		public HashSet<CellRef> AcceptChanges(Workbook context) {
			// A plain value has no precedents. The shared empty set is returned and must not be
			// modified by callers.
			if (parsedFormula == null)
				return emptyPrecedents;

			var references = new HashSet<CellRef>();

			// union the precedent cell refs with the precedent named ranges
			references.UnionWith(parsedFormula.FA());
			// Dynamic references are only known after the last Resolve, so they must be resolved
			// before precedents are collected.
			if (dynamicRefs != null)
				references.UnionWith(dynamicRefs);

			var prec = PrecedentNames();

			foreach (var range in prec) {
				// Names that do not resolve to a named range are skipped silently.
				var namedRange = context.NamedRanges[range];
				if (namedRange != null)
					references.Add(namedRange.CellRef);
			}

			return references;
		}

		/// <summary>
		/// Provides access to the names of the precedent named ranges.
		/// </summary>
		public IList<string> PrecedentNames() {
			if (parsedFormula == null)
				return emptyRefs;
			return parsedFormula.UA();
		}

		/// <summary>
		/// Resolves the formula tokens using the specified formula context.
		/// </summary>
		public void Resolve(IAZ formulaContext) {
			// Only formulas are evaluated. Literal values keep the value set by SetData.
			if (parsedFormula == null)
				return;

			// resolve formula value
			object value = parsedFormula.ZA(formulaContext);
			// An error result is still stored as the value. Its message is kept separately for
			// ErrorMessage.
			if (value is Expressions.Error) {
				Expressions.Error error = (Expressions.Error)value;
				errorMessage = error.Message;
			}
			else {
				errorMessage = "";
			}

			// The value is assigned before dynamicRefs is updated. The setter notifies the
			// worksheet unless it is loading.
			Value = value;

			// remember dynamic precedents
			if (this.IsDynamic) {
				// Copies the context's dependency list, so later reuse of the context does not
				// change this cell's precedents.
				dynamicRefs = new List<CellRef>(formulaContext.DynamicDependencies);
			} else {
				dynamicRefs = null;
			}

			// Clears staleness only after a successful evaluation. An exception in ZA leaves the
			// cell stale.
			isStale = false;
		}
        /// <summary>
        /// Points the parsed formula at the specified named range.
        /// </summary>
        public void Point(string oldName, string newName) {
            if (parsedFormula == null)
                return;

            // Renames one named range inside the formula and rewrites the stored formula text if
            // anything changed.
            Point(cr => cr.FA(oldName, newName));
        }

		/// <summary>
		/// Redirects cell references in the parsed formula using the specified predicate.
		/// </summary>
		public bool Point(Func<CellRef, CellRef> redirectReference) {
			// Returns true only when at least one reference changed. Only then is the raw formula
			// text regenerated from the parsed form.
			if (parsedFormula == null)
				return false;

			// if any changes
			if (parsedFormula.OA(redirectReference)) {
				// update formula
				formula = parsedFormula.ToString();

				return true;
			}
			return false;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Provides access to the containing worksheet.
		/// </summary>
		public Worksheet Worksheet {
			get { return worksheet; }
		}

		/// <summary>
		/// Provides access to the cell reference of this worksheet item.
		/// </summary>
		public CellRef CellRef { 
			// Both the column and the row are marked absolute in the returned reference.
			get { return new CellRef (new CellIndex (Column, true, Row, true), Worksheet.Name); }
		}

		/// <summary>
		/// Provides access to the column of this worksheet item.
		/// </summary>
		public int Column {
			get { return column; }
			set { column = value; }
		}

		/// <summary>
		/// Provides access to the row of this worksheet item.
		/// </summary>
		public int Row {
			get { return row; }
			set { row = value; }
		}

		/// <summary>
		/// Provides access to the formula value of this worksheet item.
		/// </summary>
		public object GetFormula() {
			if (parsedFormula != null)
				return parsedFormula.AA();
			return formula;
		}

		/// <summary>
		/// Provides access to the data value of this worksheet item.
		/// </summary>
		public object Data {
			get { return formula; }
			// Assigning Data is SetData with no row/column offset, so references are not shifted.
			set { this.SetData(value, 0, 0); }
		}

		/// <summary>
		/// Returns true if this worksheet item is empty.
		/// </summary>
		public bool IsEmpty {
			get {
				// Counts as empty only when it has no input, no annotation and no hyperlink. An
				// evaluated value alone does not matter.
				return formula == null && cellAnnot == null && hyperlink == null;
			}
		}

		/// <summary>
		/// Assigns a new data value to this worksheet item.
		/// </summary>
		public void SetData(object data, int row, int col) {
			this.SetData(data, row, col, false, false);
		}

		/// <summary>
		/// Assigns a new data value to this worksheet item.
		/// </summary>
		public void SetData(object data, int row, int col, bool bypassTypeInference, bool useInvariantCultureToParseDatatypes) {
			// reset old parsed data
			scannedFormula = null;
			// Clears parsed state first, so a failed parse below never leaves the previous formula
			// in place.
			parsedFormula = null;

			errorMessage = "";

			// Implicit hyperlinks are tied to the old content and are dropped on every new input.
			// Explicit ones survive.
			if (hyperlink != null && hyperlink.IsImplicit) {
				this.RemoveHyperlink();
			}

			object reference = data;
			object value = null;

			// parse new raw data
			if (data != null) {
				// Parsing uses the invariant culture when requested, for example for serialized
				// data. Otherwise it uses the cell's locale.
				var cultureInfo = useInvariantCultureToParseDatatypes ? CultureInfo.InvariantCulture : this.Locale;

				// if data is a parsable reference or expression
				if (UUZ.W (data) || data is WorksheetItem && ((WorksheetItem)data).parsedFormula != null) {
					// try to parse it
					try {
						// if data is a WorksheetItem instance, take its parsed formula
						if (data is WorksheetItem) {
							parsedFormula = ((WorksheetItem)data).parsedFormula;
						}

						// if a parsed formula was taken, copy it
						if (parsedFormula != null) {
							// Copies the source's parsed formula so that shifting references does
							// not change the source cell.
							parsedFormula = parsedFormula.K ();
							reference = ((WorksheetItem)data).formula;

							// if copy, paste
							if (row != 0 || col != 0) {
								// compute new formula
								if (parsedFormula.OA (cellRef => {
										return cellRef.GA (row, col);
									})) {
									// update reference
									reference = parsedFormula.ToString ();
								}
							}
						}
						// otherwise parse specified string as a formula
						else {
							// scan input string as series of tokens ...
							scannedFormula = new GXZ (data.ToString (), cultureInfo);
							// if copy, paste
							if (row != 0 || col != 0) {
								// compute new formula
								scannedFormula = scannedFormula.IA ((UXZ token) => {
									// translate relative refs
									var text = token.Text;
									// Only tokens of reference type are shifted. Other tokens keep
									// their text unchanged.
									if (token.Type == RXZ.XA)
										text = CellIndex.W (text, row, col);
									return new UXZ (text, token.Type);
								});

								// recreate input
								reference = scannedFormula.ToString ();
							}

							// ... and parse them
							var parser = new OXZ (scannedFormula);
							var expr = parser.J ();

							if (expr != null) {
								parsedFormula = new SAZ (expr, (IFormatProvider)cultureInfo);
							}

							// if parsing failed stop here
							if (expr == null || !parser.Done) {
								scannedFormula = null;
								parsedFormula = null;

								value = Expressions.Error.OA;
								errorMessage = ERZ.U (13226);
							}
						}
					}
					// if parsing threw an exception
					catch (Exception e) {
						value = Expressions.Error.OA;
						errorMessage = e.Message;
					}
				}
				// early check for already parsed item
				else if (data is WorksheetItem) {
					// Copies a non-formula item as is: raw input, evaluated value and error
					// message, with no re-parsing.
					var item = (WorksheetItem)data;
					reference = item.formula;
					value = item.value;
					errorMessage = item.errorMessage;
				}
				// if data is already parsed to an expression
				else if (data is Expressions.Base) {
					// assign it as is
				}
				// if raw data is a string or a character
				else if (data is string || data is char) {
					string str = data.ToString ();

					// Input that starts with the text marker, or a request to skip inference, or
					// inference disabled on the sheet, stores the input as literal text.
					if (bypassTypeInference || str.StartsWith (ERZ.U(12168)) || !this.worksheet.EnableTypeInference) {
						reference = new Text (str);
					}
					// inference numerical and date/time data
					else {
						reference = DXZ.U (str, cultureInfo);
					}
				}
				// if raw data is a date
				else if (data is DateTime) {
					reference = new Date ((DateTime)data);
				}
				// if raw data is a time interval
				else if (data is TimeSpan) {
					reference = new Time ((TimeSpan)data);
				}
				// if raw data is a boolean
				else if (data is bool) {
					reference = new Logical ((bool)data);
				}
				// if raw data is a DBNull (i.e. the value is empty)
				else if (data is DBNull) {
					// assign a null value as is
				}
				// if raw data is some other convertible type
				else if (data is IConvertible) {
					// If conversion to double throws, the original object stays as the raw input.
					try {
						// convert it to double
						reference = new Number (((IConvertible)data).ToDouble (cultureInfo));
					}
					// keeping the raw data on failure
					catch { }
				}
			}

			// The formula is set before Value, because the Value setter triggers a worksheet
			// update that reads this item.
			this.formula = reference;
			this.Value = value;
        }

		/// <summary>
		/// Provides access to the raw value of this worksheet item.
		/// </summary>
		public object Value {
			// Falls back to the raw input when nothing has been evaluated or evaluation is
			// disabled on the sheet.
			get { return (value == null || !this.worksheet.EnableFormulaEvaluation) ? formula : value; }
			set {
				this.value = value;

				if (!this.worksheet.IsLoading)
					this.worksheet.HC (this);
			}
		}

		/// <summary>
		/// Provides access to the cell annotation of this worksheet item.
		/// </summary>
		public Annotation Annotation {
			get { return cellAnnot; }
			set { 
				// Identity check, so reassigning the same annotation does not remove its drawing
				// and add it again.
				if ((object)cellAnnot == (object)value)
					return;

				// remove existing annotation
				if (cellAnnot != null) {
					worksheet.Drawing.AA(cellAnnot.CellAnnotation);
				}

				// and add new one
				this.cellAnnot = value;
                if (this.cellAnnot != null) {
                    worksheet.Drawing.QA(cellAnnot.CellAnnotation);
                }
			}
		}

		/// <summary>
		/// Provides access to the hyperlink of this worksheet item.
		/// </summary>
		public Hyperlink Hyperlink {
			get { return this.hyperlink; }
			set
			{
				if((object)hyperlink == (object)value)
					return;
				this.hyperlink = value;
			}
		}

		/// <summary>
		/// Adds annotation with the specified text to this worksheet item.
		/// </summary>
		public void AddAnnotation(string text) {
			if (cellAnnot == null) {
				// The drawing is created once per cell. Later calls only update its text.
				var annot = worksheet.Drawing.K (text, column, row);
				cellAnnot = new Annotation (annot);
				annot.Parent = this.cellAnnot;
			}

			cellAnnot.Text = text;
		}

		/// <summary>
		/// Removes any annotation from this worksheet item.
		/// </summary>
		public void RemoveAnnotation() {
			if (cellAnnot == null)
				return;

			worksheet.Drawing.AA (cellAnnot.CellAnnotation);
			cellAnnot = null;
		}

		/// <summary>
		/// Adds hyperlink with the specified type, target and subtarget to this worksheet item.
		/// </summary>
		public void AddHyperlink(HyperlinkType type, string target, string subtarget) {
			if (this.hyperlink == null) {
				this.hyperlink = new Hyperlink (this.worksheet, this.worksheet.Cells [this.Column, this.Row]);
			}

			hyperlink.Type = type;
			hyperlink.Target = target;
			hyperlink.SubTarget = subtarget;
		}

		/// <summary>
		/// Adds hyperlink with the specified type, target, subtarget and tool tip to this worksheet item.
		/// </summary>
		internal void AddHyperlink(HyperlinkType type, string target, string subtarget, string toolTip) {
			if (this.hyperlink == null)
			{
				this.hyperlink = new Hyperlink(this.worksheet, this.worksheet.Cells[this.Column, this.Row], true);
			}

            // The tool tip overload brackets the updates with QA and AA, and creates the hyperlink
            // with the extra flag.
            hyperlink.QA();

			hyperlink.Type = type;
			hyperlink.Target = target;
			hyperlink.SubTarget = subtarget;
			hyperlink.ToolTip = toolTip;
            hyperlink.AA();
        }

		/// <summary>
		/// Removes any hyperlink from this worksheet item.
		/// </summary>
		public void RemoveHyperlink() {
			if (hyperlink == null)
				return;

			hyperlink = null;
		}

        /// <summary>
		/// Provides access to the source formula of this worksheet item.
		/// </summary>
		public string Formula {
			get { 
				// Without a parsed formula, the raw input is formatted directly. Otherwise the
				// text is regenerated using the cell's locale.
				if (parsedFormula == null)
					return UUZ.P (formula);
				return parsedFormula.QA (Locale);
			}
		}

		/// <summary>
		/// Provides access to the culture information used by this worksheet item.
		/// </summary>
		public CultureInfo Locale {
			// A null culture means the cell inherits the worksheet locale.
			get { return (cultureInfo == null) ? worksheet.Locale : cultureInfo; }
			set {
				if ((object)cultureInfo == (object)value)
					return;

				// assign
				this.cultureInfo = value;
				ResetCachedValues ();

				// and recalculate
				this.worksheet.HC (this);
			}
		}

		/// <summary>
		/// Provides access to the staleness information of this worksheet item.
		/// </summary>
		public bool IsStale {
			get { 
				return isStale;
			}
			set { 
				// only formulas can become stale
				if (parsedFormula == null)
					return;
                // Setting is ignored for non-formula cells, so they never report stale.
                isStale = value; 
            }
		}

		/// <summary>
		/// Gets a value indicating whether this worksheet item is volatile.
		/// </summary>
		public bool IsVolatile {
			get { return (parsedFormula == null) ? false : parsedFormula.IsVolatile; }
		}

		/// <summary>
		/// Gets a value indicating whether this worksheet item is dynamic.
		/// </summary>
		public bool IsDynamic {
			get { return (parsedFormula == null) ? false : parsedFormula.IsDynamic; }
		}

		/// <summary>
		/// Gets a value indicating whether this worksheet item involves a user-defined
		/// function.
		/// </summary>
		public bool IsCustom {
			get { return (parsedFormula == null) ? false : parsedFormula.IsCustom; }
		}

		/// <summary>
		/// Provides access to user tag
		/// </summary>
		public object Tag {
			get { return userTag; }
			set { userTag = value; }
		}

		public string ErrorMessage
		{
			get {
				// Errors are hidden while formula evaluation is disabled, matching Value, which
				// returns the raw input then.
				return worksheet.EnableFormulaEvaluation
					? this.errorMessage
					: string.Empty;
			}
		}

		#endregion

		#region Fields

		// parent worksheet and containing position
		Worksheet worksheet;
		int column, row;

		object formula, value;
		GXZ scannedFormula;
		SAZ parsedFormula;
		// note: optimization using two caches depending on addressing
		// only applies to the text value of this worksheet item
		string[] cachedText, cachedReference;
		object[] cachedParameters;
        string errorMessage;

        Annotation cellAnnot;
		Hyperlink hyperlink;

		// transient attributes
        List<CellRef> dynamicRefs;
        static readonly HashSet<CellRef> emptyPrecedents = new HashSet<CellRef>();
        static readonly List<string> emptyRefs = new List<string>();
        bool isStale;
		CultureInfo cultureInfo;

		// user tag
		object userTag;

		#endregion
	}

}
