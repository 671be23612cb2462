/*
 * Holds the validation settings for a cell range and checks text typed into a cell against them.
 * Validation stores the settings. Its First and Second strings are parsed into either an
 * expression or a literal value, using the worksheet's locale, or the invariant culture when there
 * is no worksheet. Validator.Validate evaluates the typed text in a context placed at the target
 * cell. By validation type, it then compares a number, the formatted text, list membership or the
 * formatted text's length with the bounds. Before evaluation, bound expressions are shifted by the
 * cell's offset from OriginColumn/OriginRow. GetValidationList gathers list entries from an array,
 * a named range or comma-separated text. VisualElement hosts one DrawingVisual that callers draw
 * into through RenderOpen.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf {
	/// <summary>Defines content validation constraints for a range of cells.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Validation : IValidation {
	
		/// <summary>
		/// Defaults to AllValues, which accepts any non-blank input and is one of the values
		/// IsDefault requires.
		/// </summary>
		ValidationType  type = ValidationType.AllValues;
	
		ComparisonOperator  operator_ = ComparisonOperator.Between;
	
		bool  allowBlankCells = true;
	
		/// <summary>
		/// showInputMessage and sortListEntries start false; IsDefault expects exactly these four
		/// defaults.
		/// </summary>
		bool  showError = true,
					showInputMessage,
					showDropdownList = true,
					sortListEntries;
	
		ValidationErrorAction  errorAction = ValidationErrorAction.Stop;
	
		string  titleError,
					messageError,
					titleInput,
					messageInput;
	
		/// <summary>
		/// -1 marks "no origin" on that axis, so CreateTranslatedExpression applies no shift there.
		/// </summary>
		int  originColumn = -1,
					originRow = -1;
	
		/// <summary>
		/// Null for DefaultValidation; every locale-dependent member then falls back to
		/// CultureInfo.InvariantCulture.
		/// </summary>
		Worksheet  worksheet;
	
		/// <summary>
		/// Reset does not touch this object's fields; it delegates to this style.
		/// </summary>
		IStyle  parentStyle;
	
/// <summary>Describes the default validation as defined in Excel.</summary>
		public static Validation  DefaultValidation = new Validation(null, Style.DefaultStyle);
	
	
			/// <summary>
			/// Repeats the field initializers through the properties, so a fresh instance satisfies
			/// IsDefault.
			/// </summary>
			public Validation (Worksheet worksheet, IStyle parentStyle) {
				this.worksheet = worksheet;
				this.parentStyle = parentStyle;
	
				AllowBlankCells = true;
				ShowError = true;
				ShowDropdownList = true;
				OriginColumn = -1;
				OriginRow = -1;
			}
	
			/// <summary>
			/// With a null prototype this yields the defaults. Otherwise every setting is copied
			/// through the public properties.
			/// </summary>
			public Validation (Worksheet worksheet, IStyle parentStyle, IValidation prototype) :
			this(worksheet, parentStyle) {
				if(prototype != null) {
					this.Type = prototype.Type;
					this.Operator = prototype.Operator;
					// The chained constructor has already stored the worksheet, so the prototype's
					// First text, rendered in its own locale, is reparsed here in this worksheet's
					// locale.
					this.First = prototype.First;
					this.Second = prototype.Second;
					this.AllowBlankCells = prototype.AllowBlankCells;
					this.ShowError = prototype.ShowError;
					this.ShowInputMessage = prototype.ShowInputMessage;
					this.ShowDropdownList = prototype.ShowDropdownList;
					this.SortListEntries = prototype.SortListEntries;
					this.ErrorAction = prototype.ErrorAction;
					this.ErrorTitle = prototype.ErrorTitle;
					this.ErrorMessage = prototype.ErrorMessage;
					this.InputTitle = prototype.InputTitle;
					this.InputMessage = prototype.InputMessage;
					this.OriginColumn = prototype.OriginColumn;
					this.OriginRow = prototype.OriginRow;
				}
			}
	
			/// <summary>
			/// Uses only Type, Operator and the rendered First text. All three are also compared in
			/// Equals, so equal instances get equal hashes.
			/// </summary>
			public override int GetHashCode(){
				// The shift keeps equal enum codes from cancelling out. For example, with
				// int-backed codes 1 and 1, a plain XOR would give 0, while 1 ^ (1 << 4) gives 17.
				int hash = Type.GetHashCode() ^ (Operator.GetHashCode() << 4);
				string firstText = First;
				if(firstText != null)
					hash ^= firstText.GetHashCode();
				return hash;
			}
	
			public override bool Equals(object obj){
				// Null and any non-Validation object, including another IValidation
				// implementation, compare unequal.
				if(!(obj is Validation)) return false;
				return this.Equals((Validation)obj);
			}
	
			public bool Equals(Validation other){
				// First and Second are compared as rendered text, not as parsed values. The same
				// expression shown under two different worksheet locales can therefore compare
				// unequal.
				if(other == null) return false;
	
				if(
						this.Type != other.Type ||
						this.Operator != other.Operator ||
						this.First != other.First ||
						this.Second != other.Second ||
						this.AllowBlankCells != other.AllowBlankCells ||
						this.ShowError != other.ShowError ||
						this.ShowInputMessage != other.ShowInputMessage ||
						this.ShowDropdownList != other.ShowDropdownList ||
						this.SortListEntries != other.SortListEntries ||
						this.ErrorAction != other.ErrorAction ||
						this.ErrorTitle != other.ErrorTitle ||
						this.ErrorMessage != other.ErrorMessage ||
						this.InputTitle != other.InputTitle ||
						this.InputMessage != other.InputMessage ||
						this.OriginColumn != other.OriginColumn ||
						this.OriginRow != other.OriginRow ){
					return false;
				}
	
				return true;
			}
	
			/// <summary>
			/// Clears validation on the owning style; this instance keeps its current values.
			/// </summary>
			public void Reset(){
				parentStyle.ResetValidation();
			}
	
			/// <summary>
			/// Message fields are read directly, but First and Second go through their getters.
			/// These return null only when neither an expression nor a literal was produced and the
			/// raw text is null.
			/// </summary>
			public bool IsDefault(){
				return this.Type == ValidationType.AllValues &&
						this.Operator == ComparisonOperator.Between &&
						this.First == null &&
						this.Second == null &&
						this.AllowBlankCells == true &&
						this.ShowError == true &&
						this.ShowInputMessage == false &&
						this.ShowDropdownList == true &&
						this.SortListEntries == false &&
						this.ErrorAction == ValidationErrorAction.Stop &&
						this.titleError == null &&
						this.messageError == null &&
						this.titleInput == null &&
						this.messageInput == null &&
						this.originColumn == -1 &&
						this.originRow == -1;
			}
	
			/// <summary>Gets the worksheet on which the validation is defined.</summary>
			public Worksheet Worksheet { get{ return worksheet; } }
	
			/// <summary>Gets or sets the validation's type of check.</summary>
			public ValidationType Type {
				get{ return type; }
				set{ type = value; }
			}
	
			/// <summary>Gets or sets the comparison operator used in validation.</summary>
			public ComparisonOperator Operator {
				get{ return operator_; }
				set{ operator_ = value; }
			}
	
			/// <summary>
			/// Raw text as last assigned; returned only when neither firstExp nor firstValue is
			/// set.
			/// </summary>
			string  first;
	
			/// <summary>
			/// Parsed form when the text is an expression. Validator evaluates it, shifted to the
			/// target cell.
			/// </summary>
			Expression  firstExp;
	
			/// <summary>
			/// Literal parsed from the text when it is not an expression.
			/// </summary>
			Base  firstValue;
	
			/// <summary>Gets or sets the first value or expression used in validation.
			/// Uses the worksheet's locale.</summary>
			public string First {
				// Prefers the expression, then the literal, then the raw text. The result is
				// re-rendered and can differ from the assigned text, for example in its decimal
				// separator under another locale.
				get{
					if(firstExp != null)
						return firstExp.ToString(worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture);
					if(firstValue != null)
						return firstValue.ToString(null, worksheet != null ? worksheet.Locale :CultureInfo.InvariantCulture);
					return first;
				}
				set{
					// firstValue is reassigned only when no expression results. Every reader
					// checks firstExp first, so an earlier literal is ignored while an expression
					// is held.
					first = value;
					firstExp = Utilities.CreateExpression(value, worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture);
					if(firstExp == null)
						firstValue = ValueParser.Parse(value, worksheet != null ? worksheet.Locale :CultureInfo.InvariantCulture);
				}
			}
	
			/// <summary>Gets or sets the first value or expression using InvariantCulture.</summary>
			public string FirstInvariant {
				// Same precedence as First, but rendered with the invariant culture whatever the
				// worksheet's locale.
				get{
					if(firstExp != null){
						return firstExp.ToStringInvariant();
					}
					if(firstValue != null){
						return firstValue.ToString(null, CultureInfo.InvariantCulture);
					}
					return first;
				}
				set{
					first = value;
					// Uses the CreateExpression overload without a locale, paired with
					// invariant-culture literal parsing below.
					firstExp = Utilities.CreateExpression(value);
					if(firstExp == null)
						firstValue = ValueParser.Parse(value, CultureInfo.InvariantCulture);
				}
			}
	
			/// <summary>
			/// Read by Validator when FirstExpression is null.
			/// </summary>
			internal Base  FirstValue { get{ return firstValue; } }
	
			/// <summary>Gets the expression used in case First is an
			/// expression.</summary>
			public Expression  FirstExpression { get{ return firstExp; } }
	
			/// <summary>
			/// Second mirrors First: raw text, parsed expression and parsed literal.
			/// </summary>
			string  second;
	
			Expression  secondExp;
	
			Base  secondValue;
	
			/// <summary>Gets or sets the second value or expression used in validation.
			/// Uses the worksheet's locale.</summary>
			public string Second {
				// Same precedence as the First getter: expression, then literal, then raw text.
				get{
					if(secondExp != null)
						return secondExp.ToString(worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture);
					if(secondValue != null)
						return secondValue.ToString(null, worksheet != null ? worksheet.Locale :CultureInfo.InvariantCulture);
					return second;
				}
				set{
					second = value;
					// As with First, secondValue is replaced only when the text does not parse as
					// an expression.
					secondExp = Utilities.CreateExpression(value, worksheet != null ? worksheet.Locale :CultureInfo.InvariantCulture);
					if(secondExp == null)
						secondValue = ValueParser.Parse(value, worksheet != null ? worksheet.Locale :CultureInfo.InvariantCulture);
				}
			}
	
			/// <summary>Gets or sets the second value or expression using InvariantCulture</summary>
			public string SecondInvariant {
				// Invariant-culture rendering, as in FirstInvariant.
				get{
					if(secondExp != null){
						return secondExp.ToStringInvariant();
					}
					if(secondValue != null){
						return secondValue.ToString(null, CultureInfo.InvariantCulture);
					}
					return second;
				}
				set{
					second = value;
					secondExp = Utilities.CreateExpression(value);
					if(secondExp == null)
						secondValue = ValueParser.Parse(value, CultureInfo.InvariantCulture);
				}
			}
	
			/// <summary>
			/// Read by Validator when SecondExpression is null.
			/// </summary>
			internal Base  SecondValue { get{ return secondValue; } }
	
			/// <summary>Gets the expression used in case Second is an expression.</summary>
			public Expression  SecondExpression { get{ return secondExp; } }
	
			/// <summary>Gets or sets whether blank cells are valid. Default value is true.</summary>
			public bool AllowBlankCells {
				get{ return allowBlankCells; }
				set{ allowBlankCells = value; }
			}
	
			/// <summary>Gets or sets whether an error message box appears when an
			/// invalid value is entered.</summary>
			public bool ShowError {
				get{ return showError; }
				set{ showError = value; }
			}
	
			/// <summary>Gets or sets whether validation details are shown as
			/// a balloon tip in a ToolTip.</summary>
			public bool ShowInputMessage {
				get{ return showInputMessage; }
				set{ showInputMessage = value; }
			}
	
			/// <summary>Gets or sets whether the list of valid values appears with
			/// a drop-down arrow next to the cell.</summary>
			public bool ShowDropdownList {
				get{ return showDropdownList; }
				set{ showDropdownList = value; }
			}
	
			/// <summary>Gets or sets whether elements appearing in the drop-down list
			/// will be ordered.</summary>
			public bool SortListEntries {
				get{ return sortListEntries; }
				set{ sortListEntries = value; }
			}
	
			/// <summary>Gets or sets the action taken when an invalid value is entered
			/// in the cell.</summary>
			public ValidationErrorAction ErrorAction {
				get{ return errorAction; }
				set{ errorAction = value; }
			}
	
			/// <summary>Gets or sets the title of the error message, which appears
			/// in the title bar of the error message dialog box.</summary>
			public string ErrorTitle {
				get{ return titleError; }
				set{ titleError = value; }
			}
	
			/// <summary>Gets or sets the message appearing in the error message dialog box.</summary>
			public string ErrorMessage {
				get{ return messageError; }
				set{ messageError = value; }
			}
	
			/// <summary>Gets or sets the title of the input message, which appears
			/// in the input message tool tip.</summary>
			public string InputTitle {
				get{ return titleInput; }
				set{ titleInput = value; }
			}
	
			/// <summary>Gets or sets the input message, which is displayed in
			/// the input message tool tip.</summary>
			public string InputMessage {
				get{ return messageInput; }
				set{ messageInput = value; }
			}
	
			/// <summary>Gets or sets the column to which the validated range
			/// belongs.</summary>
			public int OriginColumn {
				// Together with OriginRow, this is the cell that the bound expressions' relative
				// references were written for.
				get{ return originColumn; }
				set{ originColumn = value; }
			}
	
			/// <summary>Gets or sets the row to which the validated range belongs.</summary>
			public int OriginRow {
				get{ return originRow; }
				set{ originRow = value; }
			}
	
	}
	
	/// <summary>
	/// Stateless helpers that apply a validation to a cell and build its drop-down entries.
	/// </summary>
	static class Validator
	{
		public static bool Validate( IValidation validation, Workbook workbook, Cell cell, string data ){
			// The cast requires the concrete Validation type; any other IValidation throws
			// InvalidCastException here.
			Validation validation2 = (Validation)validation;
	
			// Checked before any parsing, so null or empty input is decided by AllowBlankCells
			// alone.
			if(string.IsNullOrEmpty(data))
				return validation.AllowBlankCells;
	
			// The typed data is parsed with the workbook's locale, while First and Second were
			// parsed with the worksheet's locale.
			CultureInfo locale = workbook.Locale;
	
			// Prepared at the target cell so relative references in the data and the bounds
			// evaluate from there.
			EvaluationContext ctx = new EvaluationContext(workbook);
			ctx.Prepare(cell.Worksheet, cell.Column, cell.Row);
	
			switch(validation.Type){
				case ValidationType.AllValues:
					return true;
	
				case ValidationType.WholeNumber:
				case ValidationType.Decimal:
				case ValidationType.Date:
				case ValidationType.Time:
					{
						Base value;
	
						// Input that parses as an expression is evaluated; any other input is
						// parsed as a literal. No clone is needed because the expression is
						// freshly created.
						Expression dataExpression = CreateTranslatedExpression(data, validation, cell, locale);
						if(dataExpression != null)
							value = (Base)dataExpression.Evaluate(ctx);
						else
							value = ValueParser.Parse(data, locale);
	
						// Text such as "abc" fails here. Date and Time inputs pass only when they
						// parse or evaluate to a Numeric.
						if(!(value is Numeric))
							return false;
	
						double number = ((Numeric)value).Value;
	
						// Truncation is toward zero. For example, 2.5 gives |2.5 - 2| = 0.5 and
						// -2.5 gives |-2.5 - (-2)| = 0.5, so both fail, while 3.0 passes.
						if(validation.Type == ValidationType.WholeNumber &&
							Math.Abs(number - Math.Truncate(number)) > NumberUtilities.Epsilon)
							return false;
	
						Base first = null;
	
						Expression firstExpression = CreateTranslatedExpression(validation2.FirstExpression, validation, cell);
						if(firstExpression != null)
							first = (Base)firstExpression.Evaluate(ctx);
						else
							first = validation2.FirstValue;
	
						// A bound that is not numeric becomes null, and CompareNumbers decides how
						// a missing bound is handled.
						double? firstNumber = null;
						if(first is Numeric)
							firstNumber = ((Numeric)first).Value;
	
						Base second = null;
	
						Expression secondExpression = CreateTranslatedExpression(validation2.SecondExpression, validation, cell);
						if(secondExpression != null)
							second = (Base)secondExpression.Evaluate(ctx);
						else
							second = validation2.SecondValue;
	
						double? secondNumber = null;
						if(second is Numeric)
							secondNumber = ((Numeric)second).Value;
	
						return Comparison.CompareNumbers(number,
							validation.Operator, firstNumber, secondNumber);
					}
	
				// Formats the input with the cell's number format, then compares that text with
				// First only; Second is not used.
				case ValidationType.Text:
					{
						Base value;
	
						Expression dataExpression = CreateTranslatedExpression(data, validation, cell, locale);
						if(dataExpression != null)
							value = (Base)dataExpression.Evaluate(ctx);
						else
							value = ValueParser.Parse(data, locale);
	
						string format = cell.GetStyle().Format;
						string text = FormatHelper.Format(value, format, locale);
	
						Base first = null;
	
						Expression firstExpression = CreateTranslatedExpression(validation2.FirstExpression, validation, cell);
						if(firstExpression != null)
							first = (Base)firstExpression.Evaluate(ctx);
						else
							first = validation2.FirstValue;
	
						// A null bound becomes the empty string; any other bound must implement
						// IConvertible or the cast throws.
						string firstText = first != null ? ((IConvertible)first).ToString(locale) : string.Empty;
						return Comparison.CompareTexts(locale,
									text, validation.Operator, firstText);
					}
	
				// The formatted input must equal one of the list entries. List.Contains uses
				// default string equality, which is case-sensitive.
				case ValidationType.List:
					{
						Base value;
	
						Expression dataExpression = CreateTranslatedExpression(data, validation, cell, locale);
						if(dataExpression != null)
							value = (Base)dataExpression.Evaluate(ctx);
						else
							value = ValueParser.Parse(data, locale);
	
						string format = cell.GetStyle().Format;
						string text = FormatHelper.Format(value, format, locale);
	
						// Reuses the context already prepared at the cell.
						List<string>	values = GetValidationList(validation, workbook, cell, ctx);
						return values.Contains(text);
	
					}
	
				// Compares the character count of the formatted input, numerically, with the
				// bounds; "hello" counts as 5.
				case ValidationType.TextLength:
					{
						Base value;
	
						Expression dataExpression = CreateTranslatedExpression(data, validation, cell, locale);
						if(dataExpression != null)
							value = (Base)dataExpression.Evaluate(ctx);
						else
							value = ValueParser.Parse(data, locale);
	
						string format = cell.GetStyle().Format;
						// The length is measured after formatting, so the cell's format can change
						// the result.
						string text = FormatHelper.Format(value, format, locale);;
	
						Base first = null;
	
						Expression firstExpression = CreateTranslatedExpression(validation2.FirstExpression, validation, cell);
						if(firstExpression != null)
							first = (Base)firstExpression.Evaluate(ctx);
						else
							first = validation2.FirstValue;
	
						double? firstNumber = null;
						if(first is Numeric)
							firstNumber = ((Numeric)first).Value;
	
						Base second = null;
	
						Expression secondExpression = CreateTranslatedExpression(validation2.SecondExpression, validation, cell);
						if(secondExpression != null)
							second = (Base)secondExpression.Evaluate(ctx);
						else
							second = validation2.SecondValue;
	
						double? secondNumber = null;
						if(second is Numeric)
							secondNumber = ((Numeric)second).Value;
	
						return Comparison.CompareNumbers(
							text.Length, validation.Operator,
							firstNumber, secondNumber);
					}
	
				// Any type not handled above is rejected.
				default:
					break;
			}
			return false;
		}
	
		/// <summary>
		/// Returns an empty list for non-List validations. Otherwise it passes a null context, so a
		/// new one is built at the cell.
		/// </summary>
		public static List<string> GetValidationList(
			IValidation validation, Workbook workbook, Cell cell){
				if(validation.Type != ValidationType.List){
					return new List<string>();
				}
	
				return GetValidationList(validation, workbook, cell, null);
		}
	
		static List<string> GetValidationList(
			IValidation validation, Workbook workbook, Cell cell, EvaluationContext ctx
			){
			// Each entry pairs its text with a numeric sort key. An entry equal to one already
			// collected, by Pair equality, is skipped.
			List<Pair<string, double>>	items = new List<Pair<string, double>>();
	
			if(ctx == null){
				ctx = new EvaluationContext(workbook);
				ctx.Prepare(cell.Worksheet, cell.Column, cell.Row);
			}
	
			Validation	val = (Validation)validation;
	
			// An expression is evaluated to an array, for example from a cell range; otherwise the
			// stored literal is used as the list source.
			object list = null;
			Expression firstExpression = CreateTranslatedExpression(val.FirstExpression, validation, cell);
			if(firstExpression != null)
				list = firstExpression.EvaluateToArray(ctx);
			else
				list = val.FirstValue;
	
			// Each array element is rendered in the invariant culture. Elements must implement
			// IConvertible.
			if(list is Array){
				foreach(object val_ in (Array)list){
					string	source = ((IConvertible)val_).ToString(CultureInfo.InvariantCulture);
	
					double	number;
	
					// Text that is not a number gets key 0: "apple" gives 0, while "10" gives 10.
					if(!double.TryParse(source, NumberStyles.Any, CultureInfo.InvariantCulture, out number)){
						number = 0.0;
					}
	
					Pair<string, double>	itemData = new Pair<string, double>(source, number);
	
					if(!items.Contains(itemData)) items.Add(itemData);
				}
			}else if(list != null &&
				IsNameOfRange(workbook, list)
				){
				// The range cells are read from the worksheet the name refers to; a name whose
				// worksheet no longer stands gives no entries.
				NamedRange	nameRange = workbook.NamedRanges.Where(
					name => list.ToString().Equals(name.Name)).First();
				// Looks up the sheet by the name stored on the named range.
				Worksheet	rangeSheet = workbook.Worksheets[nameRange.WorksheetName];
	
				if(rangeSheet != null){
					foreach(CellStorage	cellStorage in rangeSheet.CellStorage.GetRange(
						nameRange.CellRef.Left, nameRange.CellRef.Top,
						nameRange.CellRef.Right, nameRange.CellRef.Bottom
						)){
	
						// Empty cells add no entry.
						if(cellStorage.Data != null){
							string	source = ((IConvertible)cellStorage.Data).ToString(CultureInfo.InvariantCulture);;
	
							double	number;
	
							if(!double.TryParse(source, NumberStyles.Any, CultureInfo.InvariantCulture, out number)){
								number = 0.0;
							}
	
							Pair<string, double>	itemData = new Pair<string, double>(source, number);
	
							if(!items.Contains(itemData)) items.Add(itemData);
						}
					}
				}
			}else if(list != null){
				// For "b,a,,c", RemoveEmptyEntries yields "b", "a" and "c". Spaces are kept, so "
				// a" is a different entry from "a".
				string[] elements = ((IConvertible)list).ToString(CultureInfo.InvariantCulture).Split(new char[]{ ',' }, StringSplitOptions.RemoveEmptyEntries);
	
				foreach( string val_ in elements ){
					double	number;
	
					if(!double.TryParse(val_, NumberStyles.Any, CultureInfo.InvariantCulture, out number)){
						number = 0.0;
					}
	
					Pair<string, double>	itemData = new Pair<string, double>(val_, number);
	
					if(!items.Contains(itemData)) items.Add(itemData);
				}
			}
	
			// Sorts by numeric key first, then by case-sensitive invariant text. For example,
			// "10", "2", "apple" and "banana" sort to apple, banana, 2, 10, because the text
			// entries share key 0.
			if(validation.SortListEntries){
				items.Sort( delegate(Pair<string, double> p, Pair<string, double> q){
					return p.Second == q.Second ?
							string.Compare(p.First, q.First, false, CultureInfo.InvariantCulture) :
							p.Second.CompareTo(q.Second);
				});
			}
	
			// Only the text is returned; the numeric keys served ordering alone.
			return items.Select( p => p.First ).ToList();
		}
	
		/// <summary>
		/// Clones by default because RefactorReferences changes the expression in place, and the
		/// stored FirstExpression or SecondExpression must stay unshifted.
		/// </summary>
		static Expression CreateTranslatedExpression(Expression inExpression, IValidation validation, Cell cell){
			return CreateTranslatedExpression(inExpression, validation, cell, true);
		}
	
		static Expression CreateTranslatedExpression(Expression inExpression, IValidation validation, Cell cell, bool cloneFirst){
			if(inExpression == null)
				return null;
	
			int columnTranslate = 0, 
				rowTranslate = 0;
	
			// For a cell in column 5 with OriginColumn 2, columnTranslate is 3, and each reference
			// goes through Translate(3, 0) when the row offset is zero.
			if(validation.OriginColumn != -1){
				columnTranslate = cell.Column - validation.OriginColumn;
			}
			if(validation.OriginRow != -1){
				rowTranslate = cell.Row - validation.OriginRow;
			}
	
			// With no offset, the input instance is returned unchanged and uncloned, so callers
			// only evaluate it.
			if(columnTranslate != 0 || rowTranslate != 0){
				if(cloneFirst)
					inExpression = inExpression.Clone();
				inExpression.RefactorReferences(
					(CellRef cellRef) => {
						return cellRef.Translate(columnTranslate, rowTranslate);
					});
			}
			return inExpression;
		}
	
		/// <summary>
		/// The data expression is new on each call, so it may be shifted in place without cloning.
		/// </summary>
		static Expression CreateTranslatedExpression(string data, IValidation validation, Cell cell, CultureInfo locale){
			return CreateTranslatedExpression(
				Utilities.CreateExpression(data, locale),
				validation, cell, false 
				);
		}
	
		/// <summary>
		/// The match is exact and case-sensitive against value.ToString().
		/// </summary>
		static bool IsNameOfRange(Workbook workbook, object value){
			foreach(NamedRange	nameRange in workbook.NamedRanges){
				if(nameRange.Name.Equals(value.ToString()))
					return true;
			}
			return false;
		}
	
	}
	
	/// <summary>
	/// A framework element whose only visual child is one DrawingVisual, drawn from outside through
	/// RenderOpen.
	/// </summary>
	class VisualElement : System.Windows.FrameworkElement
	{
		private VisualCollection visuals;
		private DrawingVisual visual;
	
		public VisualElement()
			: base()
		{
			// Creating the collection with this element as parent makes added visuals children of
			// this element in the visual tree.
			visuals = new VisualCollection(this);
			visual = new DrawingVisual();
			visuals.Add(visual);
		}
	
		public DrawingContext RenderOpen()
		{
			// Replaces the visual's content; what is drawn appears once the returned
			// DrawingContext is closed.
			return visual.RenderOpen();
		}
	
		protected override Visual GetVisualChild(int index)
		{
			// Only index 0 is valid, since exactly one visual is ever added.
			if (index < 0 || index >= visuals.Count)
				throw new ArgumentOutOfRangeException();
	
			return visuals[index];
		}
	
		protected override int VisualChildrenCount
		{
			get
			{
				return visuals.Count;
			}
		}
	}
}
